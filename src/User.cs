/*
 * Holds a user id and converts it into a string-to-object dictionary with the single key "uid".
 */
using System.Collections.Generic;


public class User {

    public string uid;

    public User() {
    }

    public User(string l_uid) {
        this.uid = l_uid;
    }

    public Dictionary<string, object> ToDictionary() {
        Dictionary<string,object> resuser = new Dictionary<string, object>();
        resuser ["uid"] = uid;
        return resuser;
    }
}

/*
 * Runs the first-launch language screen. Awake prepares Firebase, then either goes straight to
 * loading when a language was chosen on an earlier launch or records an install timestamp. Tapping
 * stores that choice, reports the current language to Firebase and Unity Analytics, and starts
 * loading. Loading shows an animation and fades the screen to black in Update. After half a second
 * it loads the menu or the storyboard scene, depending on a saved flag.
 */
using UnityEngine;
using Firebase;
using Firebase.Analytics;
using System.Text;
using System;
using System.Collections.Generic;
using Firebase.Database;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;



public class LangScreen : MonoBehaviour {
    Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;

    DatabaseReference mDatabaseRef;

    void writeNewUserEditor(string uid_e) {
        bool t_editor = true;
        string msg = "other";

        if (t_editor) {
            msg = "android";
        }

        // Push creates a new unique child key, so every call adds a separate entry. The single
        // multi-path update stores the current UTC time at analitycs/app_installs/<msg>/<key>.
        string key = mDatabaseRef.Child("analitycs").Push().Key;
        Dictionary<string, object> childUpdates = new Dictionary<string, object>();
        childUpdates["/analitycs/app_installs/" + msg + "/" + key] = DateTime.UtcNow.ToString();
        mDatabaseRef.UpdateChildrenAsync(childUpdates);
    }

    bool inited;

    void InitializeFirebase() {
        mDatabaseRef = FirebaseDatabase.DefaultInstance.RootReference;
        inited = true;
    }

    void Awake() {
        dependencyStatus = FirebaseApp.CheckDependencies();
        if (dependencyStatus != DependencyStatus.Available) {
            // The continuation runs after the dependency fix finishes, so Firebase may only become
            // ready after Awake has moved on.
            FirebaseApp.FixDependenciesAsync().ContinueWith(task => {
                dependencyStatus = FirebaseApp.CheckDependencies();
                if (dependencyStatus == DependencyStatus.Available) {
                    InitializeFirebase();
                } else {
                    Debug.LogError(
                      "Could not resolve all Firebase dependencies: " + dependencyStatus);
                }
            });
        } else {
            InitializeFirebase();
        }

        // A stored 1 means a language was already picked. cfade starts at 1 so the screen is
        // already black while the next scene loads.
        int langSelected = PlayerPrefs.GetInt("_langselected",0);
		if (langSelected ==1) {
			cfade = 1f;
			nextScene();
		} else {
	        // inited is true here only if Firebase initialized before this line. Otherwise no
	        // install entry is written.
	        if (inited) {
	                writeNewUserEditor(getRandID(60));
	        }
		}
    }

    /// <summary>
    /// Builds a string of length characters, each drawn uniformly from the 62 letters and digits.
    /// The int form of Random.Range excludes its upper bound, so every index stays inside chars.
    /// </summary>
    string getRandID(int length) {
        string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
        char [] arr = new char[length];
        for (int i=0;i<arr.Length;i++) {
            arr[i] = chars[UnityEngine.Random.Range(0,chars.Length)];
        }
        return new string(arr);
    }

    void nextScene() {
        SetLoading();
    }

    void OnMouseDown() {
        // Saving the flag before loading makes Awake skip this screen on later launches.
        PlayerPrefs.SetInt("_langselected",1);

        SetLoading();

        FirebaseAnalytics.LogEvent(
            FirebaseAnalytics.EventSelectContent,
            new Parameter(
                FirebaseAnalytics.ParameterItemId, "testParam"),
            new Parameter(
                FirebaseAnalytics.ParameterItemName, "testdata"));

		// The event name embeds the stored language code, e.g. "startlngsel_en" when no language
		// was saved.
		FirebaseAnalytics.LogEvent("startlngsel_"+PlayerPrefs.GetString("_lang","en"),"no","no");
        UnityEngine.Analytics.Analytics.CustomEvent("languageSelected", new Dictionary<string, object>
         {
             { "scene", "startLanguage" },
             { "language", PlayerPrefs.GetString("_lang","en") }
         });
    }

    public GameObject loadinganim;
    void SetLoading() {
		doupd = true;
        loadinganim.SetActive(true);
        StartCoroutine(loadAfterDelay());
    }

    public IEnumerator loadAfterDelay() {
        yield return new WaitForSeconds(0.5f);
        // A stored _storyboard of 1 loads the menu; any other value, including the default 0,
        // loads the storyboard scene.
        if (PlayerPrefs.GetInt("_storyboard",0)==1) {
        Debug.Log("menu");
        SceneManager.LoadScene("menu");
    } else {
        Debug.Log("story");
        SceneManager.LoadScene("storyboard");
    }
    }

	public Image fader;
	float cfade;
	float refvel;
	bool doupd;
	void Update() {
		if (doupd) {
			// Targeting 1.2 instead of 1 lets alpha pass full opacity after a finite time rather
			// than only approaching it. A 0.2 s smooth time makes the fade take roughly half a
			// second.
			cfade = Mathf.SmoothDamp(cfade,1.2f,ref refvel,0.2f);
			fader.color = new Color(0f,0f,0f,cfade);
		}
	}
}

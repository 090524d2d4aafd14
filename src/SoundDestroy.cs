/*
 * Creates the menu music object once and names it menumusic so later Find checks see it; it is
 * kept across scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundDestroy : MonoBehaviour {
	public static bool initialized = false;
	public bool isSet;
	public GameObject menumusic;
	
	void Awake () {
		
	if(!GameObject.Find("menumusic")){
	GameObject go=GameObject.Instantiate(menumusic);
	go.name="menumusic";
	GameObject.DontDestroyOnLoad(go);
	}
		
	}

}

/*
 * Keeps progress and volume settings in PlayerPrefs: Level defaults to 1, and Sound and Sfx
 * default to 1 and are clamped to 0–1 on write, so 1.3 is stored as 1.
 */
using UnityEngine;

public class StorageManager : MonoBehaviour {
	public static int Level {
		get { return PlayerPrefs.GetInt("Level", 1); }
		set { PlayerPrefs.SetInt("Level", value); }
	}
	public static float Sound {
		get { return PlayerPrefs.GetFloat("Sound", 1f); }
		set {
			if(value<0f) {
				value = 0f;
			}
			if(value>1f) {
				value = 1f;
			}
			PlayerPrefs.SetFloat("Sound", value);
		}
	}
	public static float Sfx {
		get { return PlayerPrefs.GetFloat("Sfx", 1f); }
		set {
			if(value<0f) {
				value = 0f;
			}
			if(value>1f) {
				value = 1f;
			}
			PlayerPrefs.SetFloat("Sfx", value);
		}
	}

}

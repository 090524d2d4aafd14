/*
 * Keeps a static list of the setVolumeScript objects present when fillUpAll runs and applies a
 * volume to those with soundBool set, or to the rest. Start loads the saved values, and the set
 * calls need fillUpAll to have run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class setVolumeManager : MonoBehaviour {
	static List<setVolumeScript> allSetVolumeScript;

	public static void fillUpAll() {
		allSetVolumeScript = new List<setVolumeScript>();
		foreach(setVolumeScript script in FindObjectsOfType<setVolumeScript>()) {
			allSetVolumeScript.Add(script);
		}
	}

	public static void setAllSound(float sVolume) {
		foreach(setVolumeScript svs in allSetVolumeScript) {
			if(svs.soundBool) {
				svs.setVolume(sVolume);
			}
		}
	}
	public static void setAllSfx(float sVolume) {
		foreach(setVolumeScript svs in allSetVolumeScript) {
			if(!svs.soundBool) {
				svs.setVolume(sVolume);
			}
		}
	}

	void Start () {
		fillUpAll();
		setAllSound(StorageManager.Sound);
		setAllSfx(StorageManager.Sfx);
	}

}

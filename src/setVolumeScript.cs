/*
 * Scales the AudioSource's Awake-time volume by a 0–1 factor, so 0.5 halves it.
 */
using UnityEngine;

public class setVolumeScript : MonoBehaviour {
	
	public bool soundBool;
	AudioSource aS;
	float defaultVolume;

	void Awake () {
		aS = GetComponent<AudioSource>();
		defaultVolume = aS.volume;
	}

	public void setVolume(float v) {
		aS.volume = defaultVolume * v;
	}

}

/*
 * Opens a gallery level when its frame is tapped. The index comes from the object's name level_N
 * and is accepted only when it is at most StorageManager.Level - 1, which matches the frames
 * LevelManager leaves unlocked. An accepted tap is reported as level N+1. screenSwitch then
 * scrolls the orbit to the frame, zooms the camera onto it and passes the index to
 * ScreenFader.ScreenDark.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Firebase.Analytics;

public class LevelStart : MonoBehaviour {

	public	CamZoomEffect cze;
	public OrbitController oc;
	private Vector3 savedMousePos;
	private bool click;
	private float timestamp;

	void OnMouseDown() {
		savedMousePos = Input.mousePosition;
		timestamp = Time.realtimeSinceStartup;
		click = true;
	}

	void OnMouseUp() {
		// A release more than 5% of the screen width from the press counts as a drag, not a tap.
		if (((Input.mousePosition - savedMousePos).magnitude>Screen.width*0.05f)) {
			click = false;
		}
		if (!click) {
			return;
		}

		int levelno = int.Parse(this.transform.name.Replace("level_",string.Empty));
		if (levelno>(StorageManager.Level-1)) {
			Debug.Log("dont open!");
		} else {
			Debug.Log("open!");
			// Analytics numbers levels from 1, so level_0 is reported as levelstarted_1.
			FirebaseAnalytics.LogEvent("levelstarted_"+(levelno+1).ToString(),"no","no");
			Debug.Log(UnityEngine.Analytics.Analytics.CustomEvent("levelstarted", new Dictionary<string, object>
			{
				{ "levelNo", levelno+1 }
			}));

			Debug.Log(Application.persistentDataPath);

			StartCoroutine(screenSwitch(levelno));
		}

		Debug.Log(levelno+" clicked");
	}

	IEnumerator screenSwitch(int selectedLevel) {
		float scrollDistance = oc.ScrollToTargetLevel(selectedLevel);
		Debug.Log(scrollDistance);
		// The wait is 0.05 s plus five times the value ScrollToTargetLevel returns, so the zoom
		// starts after the scroll. For example, 0.1 gives 0.55 s.
		yield return new WaitForSeconds(0.05f+scrollDistance*5f);
		cze.SetTarget(this.transform);
		yield return new WaitForSeconds(0.3f);
		FindObjectOfType<ScreenFader>().ScreenDark(1f,selectedLevel);
		yield return null;
	}
}

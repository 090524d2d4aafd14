/*
 * Gallery button whose tap action depends on its own name. "continue" scrolls to the next level,
 * "gallery_menu" loads the menu scene, and any other name toggles panel and the OrbitController.
 * With getTimestamp set, every release also reports the seconds counted since the component began
 * updating.
 */
using UnityEngine;
using System.Collections.Generic;
using Firebase.Analytics;

public class MouseClick : MonoBehaviour {

	public GameObject panel;
	public OrbitController oc;
	private float timestamp;
	private Vector2 savedMouse;
	public bool getTimestamp;
	private float eventtimer;
	public string eventname = string.Empty;

	void Update() {
		if (getTimestamp) {
			// Unscaled time keeps counting while Time.timeScale is 0.
			eventtimer+=Time.unscaledDeltaTime;
		}
	}
	public void OnMouseDown() {
		savedMouse = Input.mousePosition;
		timestamp = Time.realtimeSinceStartup;
	}

	public  void OnMouseUp() {
		if (getTimestamp) {
			// This report runs before the drag check, so drags are reported too. For example, 12.4
			// s rounds to the event name eventname_12.
			FirebaseAnalytics.LogEvent(eventname+"_"+Mathf.Round(eventtimer).ToString(),"no","no");
			UnityEngine.Analytics.Analytics.CustomEvent(eventname, new Dictionary<string, object>
     		 {
      	       { "time", Mathf.Round(eventtimer).ToString() }
      	   });
			Debug.Log(eventname+"_"+Mathf.Round(eventtimer).ToString());
		}
		if (Vector2.Distance(savedMouse,Input.mousePosition)> (Screen.width * 0.05f)) {
			return;
		}
		Debug.Log(" hide ");
		if (this.transform.name.Equals("continue")) {
			oc.ScrollToNextLevel();
			return;
		}
		if (this.transform.name.Equals("gallery_menu")) {
			Debug.Log("Exit to menu");
			UnityEngine.SceneManagement.SceneManager.LoadScene("menu");
			return;
		}
		if (panel!=null) {
			panel.SetActive(!panel.activeSelf);
		}
		// oc flips on every tap that reaches this line, in step with the panel toggle.
		oc.enabled = !oc.enabled;
	}
}

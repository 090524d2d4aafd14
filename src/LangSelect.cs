/*
 * Arrow button for the language picker. A press and release within 5% of the screen width steps
 * the LanguageControl backwards or forwards, depending on dir.
 */
using UnityEngine;

public class LangSelect : MonoBehaviour {
	public LanguageControl lc;
	public enum direction{left,right};
	public direction dir;

	private float timestamp;
	private Vector2 savedMouse;
	public void OnMouseDown() {
		savedMouse = Input.mousePosition;
		timestamp = Time.realtimeSinceStartup;
	}

	public  void OnMouseUp() {
		if (Vector2.Distance(savedMouse,Input.mousePosition)> (Screen.width * 0.05f)) {
			return;
		}
		switch(dir) {
			case direction.left:
				lc.SetPrev();
			break;
			case direction.right:
				lc.SetNext();
			break;
		}
	}
}

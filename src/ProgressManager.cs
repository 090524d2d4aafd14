/*
 * Shows a localized progress line and toggles a group of labels by OrbitController.track. The
 * percentage is (Level - 1) / 49 * 100 rounded, so Level 25 shows 49. It is formatted into the
 * localized string in Awake and again whenever UniMulti raises LanguageChanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressManager : MonoBehaviour {

	public GameObject progresstext;
	public GameObject treepoint;
	public GameObject textpoint_left;
	public GameObject textpoint_right;
	public GameObject origParent;
	public GameObject newParent;

	public TextMesh progresstextmesh;

	void Awake(){
		FindObjectOfType<UniMulti> ().LanguageChanged += LangChanged;
		progresstextmesh.text = string.Format(FindObjectOfType<UniMulti> ().getString("is4u8hmejtpt1m4gg588gt561jbhtwyr"),Mathf.Round ((StorageManager.Level-1) / 49f*100f));
	}
	void LangChanged ()
	{
		progresstextmesh.text = string.Format(FindObjectOfType<UniMulti> ().getString("is4u8hmejtpt1m4gg588gt561jbhtwyr"),Mathf.Round ((StorageManager.Level-1) / 49f*100f));
		Debug.Log ("evt fired");
	}
	/// <summary>
	/// Above 0.1 the labels show and below it they hide. At 0.15 or more textpoint_left moves under
	/// newParent at local height 4.15, and below that it moves back under origParent at 2.
	/// newParent copies origParent's rotation each frame.
	/// </summary>
	void Update(){

		newParent.transform.rotation = origParent.transform.rotation;

		if (OrbitController.track>=0.1f) {
			progresstext.SetActive (true);
			treepoint.SetActive (true);
			textpoint_left.SetActive (true);
			textpoint_right.SetActive (true);
		}
		if (OrbitController.track>=0.15f) {
			textpoint_left.transform.parent = newParent.transform;
			Vector3 tv3 = textpoint_left.transform.localPosition;
			tv3.y = 4.15f;
			textpoint_left.transform.localPosition = tv3;
		}
		if (OrbitController.track<0.15f) {
			textpoint_left.transform.parent = origParent.transform;
			Vector3 tv3 = textpoint_left.transform.localPosition;
			tv3.y = 2f;
			textpoint_left.transform.localPosition = tv3;
		}
		if (OrbitController.track<0.1f) {
			progresstext.SetActive (false);
			treepoint.SetActive (false);
			textpoint_left.SetActive (false);
			textpoint_right.SetActive (false);
		}
	}
}

/*
 * Shows how many grass-tagged objects have disappeared since Start. Start takes the current count
 * as the total, SetProgress writes cleared/total and a target x scale, and Update eases the fill's
 * scale toward it. With 10 at start and 4 left it shows 6/10 and a scale of 0.6.
 */
using UnityEngine;


public class ProgressBar : MonoBehaviour {

	public Transform fill;
	public TextMesh fillText;
	int maxVal;

	public static ProgressBar instance;
	// Use this for initialization
	void Start () {
		maxVal = GameObject.FindGameObjectsWithTag ("grass").Length;
		instance = this;
		SetProgress ();
		
	}
	public void SetProgress(){
		int curVal = maxVal - GameObject.FindGameObjectsWithTag ("grass").Length;
		fillText.text = curVal + "/" + maxVal;
		v3 = fill.localScale;
		v3.x = Mathf.Min (1, (float)curVal / maxVal);
	}
	
	// Update is called once per frame
	Vector3 v3;
	Vector3 refvel;
	void Update () {
		fill.localScale = Vector3.SmoothDamp (fill.localScale, v3,ref refvel,0.25f);
	}
}

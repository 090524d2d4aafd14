/*
 * Blinks a CanvasGroup: alpha eases toward targetAlpha, and unless locked the target flips every
 * 1.3 seconds. It fades out over 0.7 and back in over 0.2.
 */
using UnityEngine;

public class TextFader : MonoBehaviour {
	public float targetAlpha = 1f;
	public float fadeTime = 0.1f;
	private float alpha = 1f;
	private CanvasGroup cg;
	float refAlpha;
	public bool locked=false;
	void Start () {
	cg = GetComponent<CanvasGroup> ();
	}
	float reftimer;
	void Update () {
	cg.alpha=Mathf.SmoothDamp(cg.alpha,targetAlpha,ref refAlpha,fadeTime);
	if(!locked){
	reftimer+=Time.deltaTime;
	if(reftimer>1.3f){
		fadeTime=targetAlpha>0.5f?0.7f:0.2f;
		targetAlpha=targetAlpha>0.5f?0f:1f;
		reftimer=0f;
		}
	}
	}
}

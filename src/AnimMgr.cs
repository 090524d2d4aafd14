/*
 * Drives a pulsing marker: Anim places it at a world point, snaps it to origScale and restarts its
 * fade, and Update then moves, grows and fades it every frame. Outside field mode it sits 3 units
 * from the main camera on the line to the point, growing toward targetScale while alpha damps
 * toward targetAlpha. In field mode it sits 0.1 units in front of the point, fades in toward 0.6
 * alpha, darkens after 0.1 s and fades out after 1 s. A secondary AnimMgr, if set, restarts with
 * the same point.
 */
using UnityEngine;

public class AnimMgr : MonoBehaviour {

	private float alphaRef = 0.0f;
	private float colorRef = 0.0f;
	private Vector3 scaleRef = Vector3.zero;
	
	public Vector3 origScale = new Vector3(0.02f, 0.02f, 0.02f);
	public Vector3 targetScale = new Vector3(0.12f, 0.12f, 0.12f);
	
	private float origAlpha = 1.0f;
	
	public float targetAlpha = 0.0f;
	
	private float colorDamp = 1.0f;
	private float targetColor = 1.0f;
	
	public float speedSize = 0.1f;
	public float speedColor = 0.5f;
	
	private MeshRenderer mr;

	public AnimMgr secondary;
	
	void Awake(){
	
		mr = gameObject.transform.GetComponent<MeshRenderer>();
		// Starting past 1 s keeps a field marker aimed at zero alpha until Anim first resets the
		// timer.
		timer = 2.0f;
	}

	public bool isField;
	
	private Vector3 v3;
	private float timer = 0.0f;
	
	public void Anim(Vector3 v3_l){
		timer = 0.0f;
		alphaRef = 0.0f;
		scaleRef = Vector3.zero;
		v3 = v3_l;
	
		transform.localScale = origScale;
		if(!isField)
		mr.material.color = new Color(1f, 1f, 1f, origAlpha);
		else{
			mr.material.color = new Color(1f, 1f, 1f, 0f);
			targetAlpha = 0.6f;
			colorDamp = 1f;
			targetColor = 1f;
		}
		if(secondary){
			secondary.Anim(v3_l);
		}

	}

	void Update () {

		if(!isField){
			Vector3 lookat = v3-Camera.main.transform.position;
			transform.position = Camera.main.transform.position + lookat.normalized*3f;

		}else{
			Vector3 lookat = v3-Camera.main.transform.position;
			transform.position = v3-lookat.normalized*0.1f;

		}
		if(!isField){
			
			transform.localScale = Vector3.SmoothDamp(transform.localScale, targetScale, ref scaleRef, speedSize);
			
			mr.material.color = new Color(colorDamp,colorDamp,colorDamp, Mathf.SmoothDamp(mr.material.color.a, targetAlpha, ref alphaRef, speedColor));
		}else{
			timer+= Time.deltaTime;
			transform.localScale = Vector3.SmoothDamp(transform.localScale, targetScale, ref scaleRef, speedSize);
			colorDamp = Mathf.SmoothDamp(colorDamp, targetColor, ref colorRef, 0.3f);
			mr.material.color = new Color(colorDamp,colorDamp,colorDamp, Mathf.SmoothDamp(mr.material.color.a, targetAlpha, ref alphaRef, speedColor));
			if(timer >= 0.1f)targetColor = 0.0f;	
			if(timer >= 1.0f){targetColor = 0.0f;targetAlpha = 0.0f;}
		}
	}
}

/*
 * Once SetTarget is called, narrows the camera's field of view toward 11 over about 0.3 s and
 * fades the overlay image toward targetFxAlpha over about 0.4 s. The first animated frame records
 * the camera's starting rotation, using a zero vector to mean not yet recorded.
 */
using UnityEngine;
using UnityEngine.UI;
public class CamZoomEffect : MonoBehaviour {

	public Camera cam;
	public float origFov = 43.6f;
	public float zoomedFov = 80f;
	public float targetFov = 80f;
	public bool doAnim = false;

	public Image fxImage;
	public float zoomedFxAlpha = 1f;
	public float targetFxAlpha = 1f;
	public float origFxAlpha = 0f;

	public Transform frameToLook;
	
	private Vector3 refvel3;
	
	private Vector3 camOrigRot = Vector3.zero;
	
	private Vector3 camRot;
	
	private float refvel = 0.0f;
	private float refvel2 = 0.0f;
	


	public void SetTarget(Transform trns){
		targetFov = 11f;
		frameToLook = trns;
		doAnim = true;
		
	}
	
	void Update () {
		if(doAnim){
		if(camOrigRot == Vector3.zero){
		camOrigRot = cam.transform.eulerAngles;
		camRot = camOrigRot;
		Debug.Log("set");
		}
		cam.fieldOfView = Mathf.SmoothDamp(cam.fieldOfView, targetFov, ref refvel, 0.3f);
		fxImage.color = new Color(1f,1f,1f, Mathf.SmoothDamp(fxImage.color.a, targetFxAlpha, ref refvel2, 0.4f));
		}
	}
}

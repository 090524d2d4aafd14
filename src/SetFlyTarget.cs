/*
 * Eases position and scale toward what SetTarget gives and stays idle until a target exists.
 * Unscaled deltaTime keeps a real-time pace, also while timeScale is 0.
 */
using UnityEngine;

public class SetFlyTarget : MonoBehaviour {
    public Transform targetPos;
    Vector3 refPos;
    Vector3 refScale;
	private Vector3 targetScale;
	public void SetTarget(Transform point,Vector3 toScale){
		targetPos=point;
		targetScale=toScale;
	}
	void OnEnable(){
		
	}
	void Update () {
        if (targetPos) {
            transform.position = Vector3.SmoothDamp(transform.position, targetPos.position, ref refPos, 0.3f, 1000f, Time.unscaledDeltaTime);
            transform.localScale = Vector3.SmoothDamp(transform.localScale, targetScale, ref refScale, 0.3f, 1000f, Time.unscaledDeltaTime);
        }
	}
}

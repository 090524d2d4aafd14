/*
 * Moves a transform between an original pose and a target pose with smooth damping on unscaled
 * time, so it also animates while time is paused. Show and Hide set the goal and phase (1 shown, 0
 * hidden), which RateModule reads. Awake snaps to the original pose in phase 0.
 */
using UnityEngine;

public class ScriptAnimator : MonoBehaviour
{

	public Vector3 originalPos, originalRot;
	public Vector3 targetPos, targetRot;
	Vector3 currentPos, currentRot;
	public Vector3 actPos, actRot;
	public int phase;

	bool doupd;
	Vector3 vel1 = Vector3.zero;
	Vector3 vel2 = Vector3.zero;
	void Awake ()
	{
		Hide ();
		currentPos = transform.localPosition = originalPos;
		currentRot = transform.localEulerAngles = originalRot;
	}

	public void Toggle(){
		if(phase == 0){
			Show ();
		}else{
			Hide ();
		}
	}

	public void Show ()
	{
		actPos = targetPos;
		actRot = targetRot;
		phase = 1;
	}

	public void Hide ()
	{
		actPos = originalPos;
		actRot = originalRot;
		phase = 0;
	}

	void Update ()
	{
		// Position settles in about 0.3 s and rotation in about 0.5 s, with rotation damped per
		// Euler component.
		currentPos = Vector3.SmoothDamp (currentPos, actPos,ref vel1, 0.3f,1000,Time.unscaledDeltaTime);
		currentRot = Vector3.SmoothDamp (currentRot, actRot,ref vel2, 0.5f,1000,Time.unscaledDeltaTime);

		transform.localPosition = currentPos;
		transform.localEulerAngles = currentRot;
	}
}

/*
 * Eases the object's local rotation toward targetRotation after Activate and tints taggableObj
 * through ColorFader. Activate captures the current angles, adds and initializes a ColorFader when
 * one is missing, sets a blue tint and starts the afterstop timer. afterstopsec later the motion
 * stops and the object is retagged grass, which ProgressBar and PathController count. The tint
 * then moves to light grey.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class RotationItem : MonoBehaviour
{

	public Vector3 originalRotation;
	public Vector3 targetRotation;
	public GameObject taggableObj;
	Vector3 currentRotation;

	bool move;

	Vector3 refvel = Vector3.zero;

	public float speed = 0.5f;
	public float afterstopsec = 2f;
 
	IEnumerator afterstop ()
	{
		yield return new WaitForSeconds (afterstopsec);
		move = false;
		if (taggableObj)
		{
			// reset tag
			taggableObj.tag = "grass";

			if (!taggableObj.transform.GetComponent<ColorFader>())
			{
				ColorFader cf = taggableObj.transform.gameObject.AddComponent<ColorFader> ();
				cf.init ();
				cf.targetColor = new Vector3 (0.9f, 0.9f, 0.9f);
			}
			else {
				ColorFader cf = taggableObj.transform.gameObject.GetComponent<ColorFader> ();
				cf.targetColor = new Vector3 (0.9f, 0.9f, 0.9f);

			}
			
		}
	}

	void Update ()
	{
		if (!move)
			return;
		// Euler angles are damped per component over about speed seconds.
		currentRotation = Vector3.SmoothDamp (currentRotation, targetRotation, ref refvel, speed);
		transform.localEulerAngles = currentRotation;
	}

	public void Activate(){

		currentRotation = transform.localEulerAngles;
		if (taggableObj)
		{
			if (!taggableObj.transform.GetComponent<ColorFader>())
			{
				ColorFader cf = taggableObj.transform.gameObject.AddComponent<ColorFader> ();
				cf.init ();
				cf.targetColor = new Vector3 (0.5f, 0.5f, 0.9f);
			}
			else {
				ColorFader cf = taggableObj.transform.gameObject.GetComponent<ColorFader> ();
				cf.targetColor = new Vector3 (0.5f, 0.5f, 0.9f);

			}
		}
		move = true;
		StartCoroutine (afterstop());
	}


}

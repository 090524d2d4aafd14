/*
 * Shows a 0–1 value as a knob position between 0.12 and 0.894. setFloatValue truncates to whole
 * percent, so 0.505 gives 50 and a target of 0.12 + 50 × 0.00774 = 0.507. FixedUpdate then closes
 * a tenth of the remaining gap each tick, spinning the knob, until within 0.01.
 */
using UnityEngine;

public class screwScript : MonoBehaviour {
	int currentValue;
	int targetValue;

	float minPos = 0.12f;
	float maxPos = 0.894f;

	float percentPos;

	public GameObject moveGO;

	float currentPos;
	float targetPos;

	float helperFloat;

	void Awake() {
		percentPos = (maxPos - minPos) / 100f;

		currentValue = 0;
		currentPos = minPos;
		targetValue = currentValue;
		targetPos = currentPos;

		moveGO.transform.localPosition = new Vector3(currentPos,0f,0f);
	}

	void FixedUpdate() {
		
		if(Mathf.Abs(currentPos - targetPos) > 0.01f) {
			
			helperFloat = (targetPos - currentPos) / 10f;
			currentPos += helperFloat;
			
			moveGO.transform.localPosition = new Vector3(currentPos,0f,0f);

			moveGO.transform.Rotate(new Vector3(-helperFloat*1500,0,0));

		}
	}

	public void setFloatValue(float v) {
		targetValue = (int)(v * 100);

		targetPos = minPos + percentPos*targetValue;
	}

	public float getFloatValue() {
		return targetValue / 100f;
	}
}

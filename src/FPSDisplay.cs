/*
 * Declares a deltaTime field, while Awake and Update do no work.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour {
	private float deltaTime;

	void Awake(){
	}

	void Update(){
	}
}

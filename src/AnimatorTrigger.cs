/*
 * An empty component: its Start and Update do nothing.
 */
using UnityEngine;

public class AnimatorTrigger : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}

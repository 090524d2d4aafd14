/*
 * Sets y between 5.4 and 11 from OrbitController.track/0.2, which Lerp clamps; a track of 0.1
 * gives 8.2.
 */
using UnityEngine;

public class TrackSlider : MonoBehaviour {
	void Start () {
	}
	void Update () {
		transform.position=Vector3.Lerp(new Vector3(transform.position.x,5.4f,transform.position.z),new Vector3(transform.position.x,11f,transform.position.z),OrbitController.track/0.2f);
	}
}

/*
 * Walks the character along the path PathController hands over on release. The first point is the
 * tile it stands on; each frame it asks thirdController to move toward the next point on the
 * ground plane and takes the point after it once that one is reached, stopping the motor at the
 * last. SlideOne lets IceItem carry the character over the point it was heading for.
 */
using UnityEngine;

public class Pathwalker : MonoBehaviour {

	public bool isMoving;
	public float reachDistance = 0.1f;

	private Vector3[] points = new Vector3[0];
	private int nextPoint;
	private thirdController motor;

	void Awake() {
		motor = GetComponent<thirdController>();
	}

	public void SetPath(Vector3[] pts) {
		points = pts;
		nextPoint = 1;
		isMoving = points.Length > 1;
	}

	// The ice pushes the character on along step, so the point it was heading for is dropped.
	public void SlideOne(Vector3 step) {
		if (!isMoving) {
			return;
		}
		nextPoint++;
		if (nextPoint >= points.Length) {
			isMoving = false;
		}
	}

	void Update() {
		if (!isMoving) {
			return;
		}
		Vector3 toPoint = points[nextPoint] - transform.position;
		toPoint.y = 0f;
		if (toPoint.magnitude < reachDistance) {
			nextPoint++;
			if (nextPoint >= points.Length) {
				isMoving = false;
				motor.Move(Vector3.zero, false, false);
				return;
			}
			toPoint = points[nextPoint] - transform.position;
			toPoint.y = 0f;
		}
		motor.Move(toPoint.normalized, false, false);
	}
}

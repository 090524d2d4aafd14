/*
 * The menu's camera rig. While enabled, a sideways drag moves the target track, which track eases
 * toward, kept between 0 and the last level's value. A scroll to a level moves track at a steady
 * scrollSpeed a second and ends on the level's value, unless a drag takes over. The rig turns
 * about the world Y axis in proportion to track, so the frames around it pass before the camera.
 * xVelocity and yVelocity are the drag's speeds in screens per second, easing back to 0 after
 * release. Level n sits at firstLevelTrack + n * levelStep.
 */
using UnityEngine;

public class OrbitController : MonoBehaviour {

	public static float track;
	public static float xVelocity;
	public static float yVelocity;

	public float firstLevelTrack = 0.2f;
	public float levelStep = 0.02f;
	public int lastLevel = 49;
	public float trackPerScreen = 0.5f;
	public float degreesPerTrack = 360f;
	public float smoothTime = 0.3f;
	public float velocityDamp = 0.2f;
	public float scrollSpeed = 0.2f;

	private float targetTrack;
	private float trackVel;
	private bool scrolling;
	private float xVel;
	private float yVel;
	private Vector3 lastMouse;
	private Quaternion startRotation;

	void Awake() {
		startRotation = transform.rotation;
		targetTrack = track;
	}

	float LevelTrack(int level) {
		return firstLevelTrack + level * levelStep;
	}

	public float ScrollToTargetLevel(int level) {
		targetTrack = Mathf.Clamp(LevelTrack(level), 0f, LevelTrack(lastLevel));
		scrolling = true;
		trackVel = 0f;
		return Mathf.Abs(targetTrack - track);
	}

	public float ScrollToNextLevel() {
		return ScrollToTargetLevel(StorageManager.Level - 1);
	}

	void Update() {
		if (Input.GetMouseButtonDown(0)) {
			lastMouse = Input.mousePosition;
		}
		if (Input.GetMouseButton(0) && Time.unscaledDeltaTime > 0f) {
			Vector3 delta = Input.mousePosition - lastMouse;
			lastMouse = Input.mousePosition;
			xVelocity = delta.x / Screen.width / Time.unscaledDeltaTime;
			yVelocity = delta.y / Screen.height / Time.unscaledDeltaTime;
			if (delta.x != 0f) scrolling = false;
			targetTrack = Mathf.Clamp(targetTrack - delta.x / Screen.width * trackPerScreen, 0f, LevelTrack(lastLevel));
		} else {
			xVelocity = Mathf.SmoothDamp(xVelocity, 0f, ref xVel, velocityDamp);
			yVelocity = Mathf.SmoothDamp(yVelocity, 0f, ref yVel, velocityDamp);
		}
		if (scrolling) {
			track = Mathf.MoveTowards(track, targetTrack, scrollSpeed * Time.deltaTime);
		} else {
			track = Mathf.SmoothDamp(track, targetTrack, ref trackVel, smoothTime);
		}
		transform.rotation = Quaternion.AngleAxis(track * degreesPerTrack, Vector3.up) * startRotation;
	}
}

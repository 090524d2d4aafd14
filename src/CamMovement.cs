/*
 * Makes the camera follow the character from a fixed height and offset, plus an offset the player
 * builds by dragging. For the first waitingTime seconds the camanim Animator keeps control; after
 * that it is switched off once and the position smooth-damps toward the target, faster (0.5 s)
 * while the button is held than after release (1 s).
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class CamMovement : MonoBehaviour {
	public Transform character;
	public float xOffset = 0.0f;
	public float zOffset = 0.0f;

	public Transform followable;
	float timer = 0;
	public float waitingTime = 2.0f;
	public Animator camanim;
	private Vector3 savedPos;
	public static CamMovement instance;

	public TextMesh credsTexter;

	void Start () {
		instance = this;

		// Needs a scene name of "level_" plus an integer, or int.Parse throws; level_49 and later
		// show the credits text.
		int level = int.Parse(SceneManager.GetActiveScene().name.Replace("level_", string.Empty));
		if(level >= 49){
			credsTexter.text = UnityEngine.Object.FindObjectOfType<UniMulti>().getString("[credits]");
		}
	}
	public Vector3 refVel = Vector3.zero;
	private bool update = true;
	public Vector3 mouseDelta = Vector3.zero;

	float movespeed = 1.0f;

	public bool dragEnabled = true;
	void Update () {
		if(Input.GetMouseButtonDown(0)){
			savedPos = Input.mousePosition;
			movespeed = 0.5f;
		}
		if(dragEnabled && Input.GetMouseButton(0)){
			Vector3 diff = (Input.mousePosition-savedPos);
			diff.z = diff.y;
			diff.y = 0f;
			// Screen-up motion becomes depth, the drag is turned 43.21 degrees about Y, then
			// scaled to viewport fractions, of which only x and y are used.
			diff = Quaternion.Euler(0f, 43.21f, 0f)*diff;
			diff.y = diff.z; diff.z = 22.9f;
			savedPos = Input.mousePosition;
			Vector3 v3 = Camera.main.ScreenToViewportPoint(diff);
			mouseDelta.x += v3.x*-4f;
			mouseDelta.z += v3.y*-4f;
		}
		if(Input.GetMouseButtonUp(0)){
			movespeed = 1f;
		}
		if(timer >= waitingTime){
			if(update){
				camanim.enabled = false;
				update = false;
			}
		
			transform.position = Vector3.SmoothDamp(transform.position, character.position+new Vector3(xOffset, 24.03f,zOffset)+mouseDelta, ref refVel, movespeed);
		}
		timer+= Time.deltaTime;
	}
}

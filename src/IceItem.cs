/*
 * Freezes a moving object in place for a while and keeps pushing it along its last step. While
 * idle, FixedUpdate records each step's displacement in deltaPos. Activate turns off the
 * pathwalker, passes it that displacement and switches to moving mode. After afterstopsec of fixed
 * steps, walking resumes and the animator speed goes back to 1.
 */
using UnityEngine;
using System.Collections;

public class IceItem : MonoBehaviour {

	public float speed = 0.5f;
	public float afterstopsec = 2f;
	private bool move;
	private float timer;
	private Vector3 storedPos;
	private Vector3 deltaPos;

	public Pathwalker pathwalker;
	// Use this for initialization
	void Start () {
		storedPos = transform.position;
	}

	IEnumerator afterstop() {
		yield return new WaitForSeconds(afterstopsec);
		pathwalker.enabled = true;
		GetComponent<Animator>().speed = 1f;
		move = false;
	}

	private Vector3 longRefDelta;
	private int cter = 0;
	void FixedUpdate () {
		if (!move) {
			// storedPos holds last step's position, so deltaPos is the negative of the most recent
			// movement.
			deltaPos = storedPos - transform.position;
			cter++;
			if (cter == 5) {
				cter = 0;
				longRefDelta = transform.position;
			}
		} else {
			timer+= Time.fixedDeltaTime;
			if (timer>=afterstopsec) {
				pathwalker.enabled = true;
				GetComponent<Animator>().speed = 1f;
				move = false;
			}
			// Subtracting the negated step keeps motion in the original direction: a step of +0.1
			// on x gives deltaPos -0.1, and with speed 0.5 each fixed step adds 0.05 on x.
			transform.position -= deltaPos*speed;
		}

		storedPos = transform.position;
	}

	public void Activate() {
		move = true;
		pathwalker.enabled = false;
		pathwalker.SlideOne(deltaPos);
		GetComponent<Animator>().SetTrigger((Random.Range(0,2)==0?"ice":"ice2"));
		GetComponent<thirdController>().Move(Vector3.zero,false,false);
		timer = 0f;
	}
}

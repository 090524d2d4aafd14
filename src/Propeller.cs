/*
 * Spins this object about its local X axis at a speed easing toward target. Activate starts one
 * pass that moves m_object from pos1 to pos2 along curve ac over time seconds, with target at 360
 * during the pass and 10 afterwards.
 */
using UnityEngine;

public class Propeller : MonoBehaviour {
	public AnimationCurve ac;

	public Vector3 pos1 = new Vector3(-4, 0f, 0f);
	public Vector3 pos2 = new Vector3(4, 0f, 0f);

	public float time = 1f;
	public GameObject m_object;
	float vel;

	public float speed = 10f;
	public float target = 10f;
	float timer;

	public bool update;

	public void Activate() {
		timer = 0;
		update = true;
	}

	void Update() {
		// lerp

		if(update) {
			target = 360;

			timer += Time.deltaTime / time;
			if(timer>=1) {
				timer = 1;
				update = false;
				target = 10f;
			}
			if(m_object) {
				m_object.transform.localPosition = Vector3.Lerp(pos1,pos2,ac.Evaluate(timer));
			}
		}

		speed = Mathf.SmoothDamp(speed,target,ref vel,2.5f);

		transform.Rotate(Time.deltaTime * speed,0f,0f);

	}
}

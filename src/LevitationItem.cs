/*
 * Moves an object's local height toward targetY when activated. Activate tints taggableObj
 * blue-ish through ColorFader and starts the motion. After afterstopsec, a coroutine stops the
 * motion, retags taggableObj as grass and fades it to light grey. With StopIfHit set, hitting an
 * object tagged akadaly destroys that object and stops the motion early.
 */
using UnityEngine;
using System.Collections;

public class LevitationItem : MonoBehaviour {

	public float targetY;
	public float speed = 0.5f;
	public float afterstopsec = 2f;
	private float refvel;
	private bool move;
	public bool StopIfHit;
	public GameObject taggableObj;

	IEnumerator afterstop() {
		yield return new WaitForSeconds(afterstopsec);
		move = false;
		if (taggableObj!=null) {
			taggableObj.tag = "grass";
			// ColorFader is added and initialized only the first time; later calls just retarget
			// the existing one.
			if (taggableObj.transform.GetComponent<ColorFader>()==null) {
				ColorFader cf = taggableObj.transform.gameObject.AddComponent<ColorFader>();
				cf.init();
				cf.targetColor = new Vector3(0.9f,0.9f,0.9f);
			} else {
				ColorFader cf = taggableObj.transform.gameObject.GetComponent<ColorFader>();
				cf.targetColor = new Vector3(0.9f,0.9f,0.9f);
			}
		}
	}

	// Update is called once per frame
	void Update () {
		if (!move) {
			return;
		}
		Vector3 v = transform.localPosition;
		// speed is SmoothDamp's smooth time, so a larger value makes the rise slower.
		v.y = Mathf.SmoothDamp(v.y,targetY,ref refvel,speed);
		transform.localPosition = v;
	}

	void OnCollisionEnter(Collision coll) {
		Debug.Log("lolo");
		if (StopIfHit && coll.transform.tag.Equals("akadaly")) {
			GameObject.Destroy(coll.gameObject);
			move = false;
		}
	}

	public void Activate() {
		if (taggableObj!=null) {
			if (taggableObj.transform.GetComponent<ColorFader>()==null) {
				ColorFader cf = taggableObj.transform.gameObject.AddComponent<ColorFader>();
				cf.init();
				cf.targetColor = new Vector3(0.5f,0.5f,0.9f);
			} else {
				ColorFader cf = taggableObj.transform.gameObject.GetComponent<ColorFader>();
				cf.targetColor = new Vector3(0.5f,0.5f,0.9f);
			}
		}
		move = true;
		// The coroutine still runs if a collision stopped the motion early, so the retag and grey
		// fade happen either way.
		StartCoroutine(afterstop());
	}
}

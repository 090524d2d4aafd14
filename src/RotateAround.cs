/*
 * Spins an enabled object about its y axis at degspersec, in a direction chosen at random in
 * Start, where Random.Range(0, 2) gives 0 or 1. A disabled one is instead shrunk by 0.3 on each
 * axis and its first child's colour is darkened by 0.3. An enabled one hides its second child.
 */
using UnityEngine;

public class RotateAround : MonoBehaviour {

	public bool isEnabled;
	int dir;
	public float degspersec=45;
	// Use this for initialization
	void Start () {
		dir = Random.Range (0, 2);
		if (!isEnabled) {
			transform.localScale -= new Vector3 (0.3f, 0.3f, 0.3f);
			if (transform.GetChild (0).GetComponent<MeshRenderer> ().material.HasProperty ("_Color")){
				transform.GetChild (0).GetComponent<MeshRenderer> ().material.color -= new Color (0.3f, 0.3f, 0.3f,0);
			}

		}
		if (isEnabled) {
			transform.GetChild (1).gameObject.SetActive (false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (isEnabled) {
			transform.Rotate (0, Time.deltaTime * (dir == 0 ? degspersec : -degspersec), 0);
		}

	}
}

using UnityEngine;

public class RollRotate : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(0,Time.deltaTime*60,Time.deltaTime*30);
	}
}

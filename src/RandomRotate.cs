using UnityEngine;

public class RandomRotate : MonoBehaviour {
	public Vector3 randomRot;
	// Use this for initialization
	void Start () {
		randomRot = new Vector3(Random.Range(-360,360),Random.Range(-360,360),Random.Range(-360,360));

	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(randomRot*(Time.unscaledDeltaTime * 0.5f));
	}
}

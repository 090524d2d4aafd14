using UnityEngine;

public class PathMarker : MonoBehaviour
{
	public Transform obj;
	Vector3 origScale;
	// Use this for initialization
	void OnEnable ()
	{
		origScale = transform.localScale;
	}

	// Update is called once per frame
	void Update ()
	{
		float a = Vector3.Distance (obj.position, transform.position);
		transform.localScale = origScale * Mathf.Min (1, a);
		if (transform.localScale.x <= 0.03f)
			Destroy (this.gameObject);
	}
}

/*
 * Each frame tints every child mesh dark grey with alpha falling from 1 to 0 over one second, then
 * destroys the whole object.
 */
using UnityEngine;

public class AutoFadeout : MonoBehaviour {
	
	float timerfout;

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		MeshRenderer[] mrs = gameObject.GetComponentsInChildren<MeshRenderer>();
		foreach (var _mr in mrs){
			
			_mr.material.SetColor("_Color", new Color(0.15f,0.15f,0.15f, Mathf.Lerp(1.0f, 0f, timerfout)));
		}
		
		timerfout+= Time.deltaTime;
		if(timerfout >= 1.0f){
			timerfout = 0;	
			Destroy(gameObject);
		}
	}
}

/*
 * Each frame tints every child mesh dark grey with alpha rising from 0 over half a second, then
 * removes only this component.
 */
using UnityEngine;

public class AutoFadein : MonoBehaviour {

	float timerfout;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		MeshRenderer[] mrs = gameObject.GetComponentsInChildren<MeshRenderer>();
		foreach (var _mr in mrs){
			
			_mr.material.SetColor("_Color", new Color(0.15f,0.15f,0.15f, Mathf.Lerp(0f, 1.3f, timerfout/0.5f)));
			
		}

		timerfout+= Time.deltaTime;
		if(timerfout/0.5f >= 1.0f){
			timerfout = 0;	
			Destroy(this);
		}
	}
}

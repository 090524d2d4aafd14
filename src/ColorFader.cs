/*
 * Eases a mesh's material color toward a target that never drops below 0.8 per channel. init must
 * run first to copy the material's color into the original, target and current values; setorig
 * later restores the original as target.
 */
using UnityEngine;

public class ColorFader : MonoBehaviour {

	private Vector3 refvel;
	public Vector3 origColor;
	public Vector3 targetColor;
	public Vector3 currentColor;

	public void setorig(){
		targetColor = origColor;
	}
	public void init () {
		if(GetComponent<MeshRenderer>()){
			Color c = GetComponent<MeshRenderer>().material.color;
			targetColor = currentColor = origColor = colorToVector3(c);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// A target of (0.5, 0.9, 1) is raised to (0.8, 0.9, 1).
		targetColor = new Vector3(Mathf.Max(0.8f, targetColor.x), 
		                          Mathf.Max(0.8f, targetColor.y), 
		                          Mathf.Max(0.8f, targetColor.z));
		                          
		currentColor = Vector3.SmoothDamp(currentColor, targetColor, ref refvel, 0.6f);
		if(GetComponent<MeshRenderer>())GetComponent<MeshRenderer>().material.color = vector3ToColor(currentColor);
	}
	private Vector3 colorToVector3(Color c){
			return new Vector3(c.r, c.g, c.b);
	}
	private Color vector3ToColor(Vector3 v){
			return new Color(v.x, v.y, v.z, 1f);
	}
}

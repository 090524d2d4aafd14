/*
 * Shows the skinned mesh and both circle objects when landed is called.
 */
using UnityEngine;

public class AnimOverride : MonoBehaviour {

	public SkinnedMeshRenderer smr;
	public GameObject circle1;
	public GameObject circle2;
	
	public void landed(){
		smr.enabled=true;
		circle1.SetActive(true);
		circle2.SetActive(true);
	}
}

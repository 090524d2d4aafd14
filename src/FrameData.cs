/*
 * Holds two mesh renderer references, levelMaterial and lockMaterial, with no behaviour.
 */
using UnityEngine;

public class FrameData : MonoBehaviour {

	public MeshRenderer levelMaterial;
	public MeshRenderer lockMaterial;
	
}

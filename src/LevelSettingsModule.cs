/*
 * Applies per-level setup on Awake. It puts the chosen season's texture on the shared background
 * material and moves the character, its tree and the endpoint-tagged object to this level's marker
 * transforms.
 */
using UnityEngine;

public class LevelSettingsModule : MonoBehaviour {

	public enum Background{Summer,Winter,Spring,Fall};
	public Texture [] backgrounds;
	public Material bgMaterial;
	public Background selectedBackground;

	public Transform treePos;
	public Transform charPos;
	public Transform pointPos;

	// Use this for initialization
	void Awake () {
		// Enum order maps to backgrounds slots 0–3, so the array needs four textures in Summer,
		// Winter, Spring, Fall order.
		switch (selectedBackground) {
			case Background.Summer:
				bgMaterial.mainTexture = backgrounds[0];
			break;
			case Background.Winter:
				bgMaterial.mainTexture = backgrounds[1];
			break;
			case Background.Spring:
				bgMaterial.mainTexture = backgrounds[2];
			break;
			case Background.Fall:
				bgMaterial.mainTexture = backgrounds[3];
			break;
		}
		MukiController mc =FindObjectOfType<MukiController> ();
		Transform muki = mc.transform;
		Vector3 vv = muki.position;
		// Only x and z come from charPos, so the character keeps its height. It then steps one
		// unit back along charPos's forward direction and takes only its yaw.
		vv.x = charPos.position.x;
		vv.z = charPos.position.z;
		vv -= charPos.forward;
		muki.position = vv;
		vv = muki.eulerAngles;
		vv.y = charPos.eulerAngles.y;
		muki.eulerAngles = vv;

		mc.tree.transform.position = treePos.position;
		Transform t = GameObject.FindGameObjectWithTag("endpoint").transform;
		t.position = pointPos.position;
	}
	

}

/*
 * On the main camera: when post effects are on, the camera renders into cameraRenderTexture, made
 * at the screen's size, which IOSPostEffectsFinalBlit copies through cameraBlitMat.
 */
using UnityEngine;

public class IOSPostEffects : MonoBehaviour {

	public bool UseIOSPostEffects;
	public RenderTexture cameraRenderTexture;
	public Material cameraBlitMat;

	void Awake() {
		if (!UseIOSPostEffects) {
			return;
		}
		cameraRenderTexture = new RenderTexture(Screen.width, Screen.height, 24);
		GetComponent<Camera>().targetTexture = cameraRenderTexture;
	}
}

/*
 * Finds the IOSPostEffects component on the main camera, or else on an object named "Main Camera",
 * and when it is enabled blits its camera texture with material pass 3 before each render.
 */
using UnityEngine;

public class IOSPostEffectsFinalBlit : MonoBehaviour {
	private IOSPostEffects iOSPostEffects;
	void Start(){
			Camera mcam = Camera.main;
			if (mcam) {
				this.iOSPostEffects = mcam.GetComponent<IOSPostEffects>();

			} else {
				this.iOSPostEffects = GameObject.Find("Main Camera").GetComponent<IOSPostEffects>();
			}
		}
	void OnPreRender(){
			if(this.iOSPostEffects.UseIOSPostEffects){
				// A null destination sends the blit to the screen.
				Graphics.Blit(this.iOSPostEffects.cameraRenderTexture,null, this.iOSPostEffects.cameraBlitMat,3);
			}
	}
}

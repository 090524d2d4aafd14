/*
 * Counts a press and release on this object as a tap only if the pointer moved at most 5 pixels
 * and was held at most 0.2 seconds, so drags and long presses are ignored. A tap darkens the
 * screen through ScreenFader, destroys audioobj and loads scenename after 1.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class StoryClick : MonoBehaviour {
	public string scenename="storyboard";
	public Transform loadingtfs;
	public GameObject audioobj;
	bool click;
	private Vector3 savedMousePos;
	float timestamp;
	void OnMouseDown(){
  	savedMousePos = Input.mousePosition;
  	timestamp=Time.realtimeSinceStartup;
    	click=true;
    }
    void OnMouseUp(){
    if((Input.mousePosition-savedMousePos).magnitude>5f){click=false;}
    	if(Time.realtimeSinceStartup-timestamp>0.2f)click=false;
    	if(!click)return;
    	startit();
    }
    IEnumerator startstory() {
		yield return new WaitForSeconds(1.5f);
        // Sets directRun so SplashController does not send the story scene to the menu.
        if(scenename.Equals ("storyboard")) {
		SplashController.directRun=true;
		}
		UnityEngine.SceneManagement.SceneManager.LoadScene(scenename);
    	
    }
   private void startit(){
   	ScreenFader sf =FindObjectOfType<ScreenFader>();
            sf.targetmovein.z = 2.4f;
            sf.ScreenDark (1f, -1);
       	  StartCoroutine(startstory());
   	 Destroy(audioobj);
   	 SoundDestroy.initialized=false;
   }
}

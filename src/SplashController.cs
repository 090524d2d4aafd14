/*
 * Shows the story only on the first run unless directRun is set. The _storyboard preference sends
 * later runs straight to menu, and storygo is activated once, after Unity's splash screen ends.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashController : MonoBehaviour {
	public GameObject storygo;
	public static bool directRun=false;
	void Awake () {
		if(directRun)return;
		int firstrun = PlayerPrefs.GetInt ("_storyboard", 0);
		if(firstrun==1){
			SceneManager.LoadScene("menu");
		}else{
			PlayerPrefs.SetInt ("_storyboard", 1);
		}

	}
	bool loaded;
	void Update(){
		if(!loaded && !Application.isShowingSplashScreen){
		storygo.SetActive(true);
			loaded=true;
		}
	}
}

/*
 * Handles credits buttons: OpenUrl logs which button was pressed, chosen by the clicked field, to
 * Firebase and Unity Analytics, then opens the given URL; ExitToMenu loads the menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Credits : MonoBehaviour {

	public enum clicktype{fb, tw, ws};
	public clicktype clicked;
	
	public void OpenUrl(string url){
	
		switch(clicked){
			case clicktype.fb:
			// Logs the event with one parameter whose name and value are both "no".
			Firebase.Analytics.FirebaseAnalytics.LogEvent("creditsbtn_fb", "no", "no");
				// Every button sends the same buttonClick event; its name entry tells them apart.
				UnityEngine.Analytics.Analytics.CustomEvent("buttonClick", new System.Collections.Generic.Dictionary<string, object>
		        {
		            { "scene", "credits" },
		            { "name", "facebook" }
		        });
			break;
			case clicktype.tw:
			Firebase.Analytics.FirebaseAnalytics.LogEvent("creditsbtn_tw", "no", "no");
				UnityEngine.Analytics.Analytics.CustomEvent("buttonClick", new System.Collections.Generic.Dictionary<string, object>
		        {
		            { "scene", "credits" },
		            { "name", "twitter" }
		        });
			break;
			case clicktype.ws:
			Firebase.Analytics.FirebaseAnalytics.LogEvent("creditsbtn_ws", "no", "no");
				UnityEngine.Analytics.Analytics.CustomEvent("buttonClick", new System.Collections.Generic.Dictionary<string, object>
		        {
		            { "scene", "credits" },
		            { "name", "website" }
		        });
			break;
		}
		Debug.Log(clicked);
		Application.OpenURL(url);
	}
	
	public void ExitToMenu(){
		SceneManager.LoadScene("menu");
	}
}

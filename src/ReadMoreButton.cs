/*
 * Opens the address in openurl with Application.OpenURL when OpenTheUrl is called.
 */
using UnityEngine;

public class ReadMoreButton : MonoBehaviour {

	public string openurl;

	public void OpenTheUrl(){
		Application.OpenURL (openurl);
	}
}

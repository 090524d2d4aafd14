/*
 * Starts the Facebook SDK once and signals app activation, immediately when already initialized or
 * from the init callback after success.
 */
using UnityEngine;
using Facebook;
using Facebook.Unity;
public class FaceBookInitizer : MonoBehaviour {

	void Awake () {
		if (!FB.IsInitialized) {
            FB.Init(InitCallback, OnHideUnity);
        } else {
            // Already initialized, signal an app activation App Event
			FB.ActivateApp ();
			DoLogin ();
        }
	}
	
	private void DoLogin(){
	}
	
	private void InitCallback ()
    {
        // Activates only if initialization succeeded; otherwise just logs.
        if (FB.IsInitialized) {
            // Signal an app activation App Event
            FB.ActivateApp ();
            // Continue with Facebook SDK
            DoLogin();
        } else {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    private void OnHideUnity (bool isGameShown)
    {
    }
}

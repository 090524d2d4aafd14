/*
 * Star-rating prompt that slides up when its ScriptAnimator first reaches phase 1. Awake disables
 * it once the rated2 pref is set, and on every scene whose level number is not 4, 9, 14 and so on
 * up to 49. SetRate logs analytics, saves the rating flag, hides the panel and opens the Android
 * store entry for four or five stars. Motion uses unscaled time, so it runs while the game is
 * paused.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Firebase.Analytics;
using System.Collections.Generic;

public class RateModule : MonoBehaviour
{

	public GameObject[] overlayStars;
	float timer;
	float l_delay;
	float outY = -100, inY = 115;
	public RectTransform rt;
	float currentY = -100;
	public float targetY = -100;
	float refvel;


	public ScriptAnimator sa;
	int ourphase;
	public string androidStoreID = "YOUR_ANDROID_PACKAGE_ID";
	public string iosStoreID = "YOUR_IOS_APP_ID";

	void Awake ()
	{
		
		if (PlayerPrefs.GetInt ("rated2", 0) == 1)
		{
			gameObject.SetActive (false);
			Debug.Log ("completely disabled");
		}
		// Scene names must be level_ followed by a number; anything else makes int.Parse throw.
		int sclev = int.Parse (SceneManager.GetActiveScene ().name.Replace ("level_", string.Empty));
		if(sclev == 4 || sclev == 9 || sclev == 14 || sclev == 19 || sclev == 24 || sclev == 29 || sclev == 34 || sclev == 39 || sclev == 44 || sclev == 49){

		}else{
			gameObject.SetActive (false);
			Debug.Log ("completely disabled");
		}
	}

	/// <summary>
	/// no is the zero-based star index: no = 3 lights stars 0 to 3, reports 4 stars and opens the
	/// store page.
	/// </summary>
	public void SetRate (int no)
	{
		SendAnalitycs (no + 1);
		for (int i = 0; i < overlayStars.Length; i++)
		{
			overlayStars [i].SetActive (i <= no);
		}
		PlayerPrefs.SetInt ("rated2", 1);
		Hide (0.6f);

		if (no > 2)
		{
			Debug.Log ("open stores");
		
			Application.OpenURL ("market://details?id=" + androidStoreID);
		}
	}



	void SendAnalitycs (int stars)
	{
		Debug.Log ("user rated: " + stars);
		FirebaseAnalytics.LogEvent ("userrated_" + stars.ToString (), "no", "no");
		Dictionary<string, object> evtA = new Dictionary<string, object> ();
		evtA.Add ("stars", stars.ToString ());
		UnityEngine.Analytics.Analytics.CustomEvent ("userrated", evtA);
	}

	public void Show (float delay = 0)
	{
		timer = 0;
		l_delay = delay;
		targetY = inY;

		FirebaseAnalytics.LogEvent ("ratevisible", "no", "no");
		Dictionary<string, object> evtA = new Dictionary<string, object> ();
		evtA.Add ("visible", "yes");
		UnityEngine.Analytics.Analytics.CustomEvent ("rateVisible", evtA);
	}

	public void Hide (float delay = 0)
	{
		timer = 0;
		l_delay = delay;
		targetY = outY;
	}

	void Update ()
	{
		// ourphase limits the automatic show to once per load.
		if (sa.phase == 1 && ourphase == 0)
		{
			ourphase = 1;
			Show (0.3f);
		}
		// Waits l_delay seconds of real time after each Show or Hide before easing toward targetY.
		if (timer <= l_delay)
		{
			timer += Time.unscaledDeltaTime;
			return;
		}

		currentY = Mathf.SmoothDamp (currentY, targetY, ref refvel, 0.3f, 1000, Time.unscaledDeltaTime);
		rt.anchoredPosition = new Vector2 (0, currentY);


	}
}

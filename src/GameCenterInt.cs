using UnityEngine;

#if !UNITY_STANDALONE_OSX
#pragma warning disable 618
#endif


public class GameCenterInt : MonoBehaviour
{

	void Start ()
	{
		if (Globals.isAlreadyAuthenticated) {
			Debug.Log("no need more login");
		}
	}

	public static void ReportAchi (string achi, double progress)
	{
		Social.ReportProgress (achi, progress, (bool success) => {
			Debug.Log ((success ? "achievement reported: " : "achievement not reported: ") + achi);
		});
	}

}

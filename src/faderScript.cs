/*
 * Plays a fade-to-black transition from static state, so fadeNow can be called from anywhere.
 * counter counts FixedUpdate ticks: through 25 the image darkens, at 25 the object lists swap,
 * then it lightens until 50 and resets to -1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class faderScript : MonoBehaviour
{
	private const int max = 50;
	public Image faderImg;
	private static int counter = -1;
	private Color r = new Color(0f, 0f, 0f);
	private static List<GameObject> toFalse;
	private static List<GameObject> toTrue;
	private static string toTrueText;

	private static AudioSource musicAudio;
	private static AudioSource otherAudio;
	private static bool otherNeedNull;

	private float volumeScale = 2f;

	void Awake()
	{
		// Statics outlive scene loads, so each new instance drops any transition left from the
		// previous scene.
		counter = -1;
		toFalse = new List<GameObject>();
		toTrue = new List<GameObject>();
		faderImg.gameObject.SetActive(false);
	}

	public static void fadeNow(List<GameObject> t, List<GameObject> f, AudioSource s1, bool b, AudioSource s2,string s = "",bool onlySecond = false,bool plus = false)
	{
		musicAudio = s1;
		otherNeedNull = b;
		if(!otherNeedNull)
		{
			otherAudio = s2;
		}
		toTrueText = s;
		// With plus, objects join a transition already running and counter keeps its place,
		// starting only if idle; otherwise the lists are replaced and the fade restarts, with
		// onlySecond starting at 24 so the swap comes on the next tick at full black.
		if(plus && toFalse != null) {
			if(f.Count != 0) {
				toFalse.AddRange(f);
			}
			if(t.Count != 0) {
				toTrue.AddRange(t);
			}
			if(counter == -1) {
				counter = 0;
			}
		} else {
			toFalse = f;
			toTrue = t;
			counter = 0;
			if(onlySecond) {
				counter = 24;
			}
		}
	}

	void FixedUpdate()
	{
		if(counter != -1)
		{
			counter++;
			faderImg.gameObject.SetActive(true);
			if(counter <= 25)
			{
				// Alpha rises by 1/25 per tick; when otherNeedNull is set, the other source gains
				// 0.0125 × Sound per tick, about 0.31 × Sound over 25 ticks.
				faderImg.color = new Color(r.r, r.g, r.b, (counter * 1f / 25f));
				if(otherNeedNull)
				{
					otherAudio.volume += 0.025f / volumeScale * StorageManager.Sound;
				}
			}
			else
			{
				faderImg.color = new Color(r.r, r.g, r.b, ((max - counter) * 1f / 25f));
				if(!otherNeedNull)
				{
					otherAudio.volume -= 0.025f / volumeScale * StorageManager.Sound;
				}
			}
			if(!otherNeedNull)
			{
				// Music rises toward half the Sound level when otherNeedNull is false, and eases
				// down to 0.2 × Sound in steps of 0.002 × Sound when it is true.
				if(musicAudio.volume < (1f / volumeScale * StorageManager.Sound))
				{
					musicAudio.volume += 0.02f * StorageManager.Sound;
				}
				if(musicAudio.volume > (1f / volumeScale * StorageManager.Sound))
				{
					musicAudio.volume = (1f / volumeScale * StorageManager.Sound);
				}
			}
			else
			{
				if(musicAudio.volume > (0.4f / volumeScale * StorageManager.Sound))
				{
					musicAudio.volume -= 0.002f * StorageManager.Sound;
				}
				if(musicAudio.volume < (0.4f / volumeScale * StorageManager.Sound))
				{
					musicAudio.volume = (0.4f / volumeScale * StorageManager.Sound);
				}
			}
			if(counter == 25)
			{
				foreach(GameObject a in toFalse)
				{
					if(a != null)
					{
						a.SetActive(false);
					}
				}
				foreach(GameObject a in toTrue)
				{
					if(a != null)
					{
						a.SetActive(true);
						Text t = a.GetComponentInChildren<Text>();
						if(t != null)
						{
							t.text = toTrueText;
						}
					}
				}
			}
			if(counter > max)
			{
				faderImg.gameObject.SetActive(false);
				counter = -1;
			}
		}
	}
}

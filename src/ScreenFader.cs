/*
 * Fades a full-screen image and can load a level afterwards. ScreenDark picks the start alpha
 * (opaque for target 0, clear for 1) and the level. Update then lerps alpha toward the target with
 * timer as the factor, while timer grows by half the unscaled frame time.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Object = UnityEngine.Object;




public class ScreenFader : MonoBehaviour
{
	public GameObject faderObj;
	public Image faderimg;
	public GameObject loadinganim;

	public float targetFade=1;
	public Vector3 targetmovein = new Vector3(-2.25f,-2.2f,4.4f);

	public bool fadering;
	int lvl;

	public void ScreenDark (float target,int level)
	{
		lvl = level;
		if (target == 0)
		{
			faderObj.SetActive (true);
			faderimg.color = new Color (0f, 0f, 0, 1f);
		}
		if (target == 1)
		{
			faderObj.SetActive (true);
			faderimg.color = new Color (0f, 0f, 0, 0f);
		}
		timer = 0f;
		fadering = true;
		targetFade = target;
	}
	
	float refVel;
	float timer = 0f;
	// Update is called once per frame
	void Update ()
	{
		if (fadering)
		{
			if(loadinganim && !loadinganim.activeSelf){
				loadinganim.SetActive (true);
			}
			Color newc = faderimg.color;
			newc.a = Mathf.Lerp (newc.a, targetFade, (timer));
			faderimg.color = newc;

			if (loadinganim)
			{
				loadinganim.transform.localPosition = Vector3.Lerp (loadinganim.transform.localPosition, targetmovein, (timer*2));
			}
			// lvl -1 ends at 0.5 on timer, about 1 s of real time; any other level ends after 2,
			// about 4 s, then loads level_ plus lvl.
			if (timer > ((lvl==-1)?.5f:2))
			{
				fadering = false;
				if (targetFade == 0)
				{
					faderObj.SetActive (false);
				}
				if (targetFade == 1)
				{
					faderimg.color = new Color (0f, 0f, 0, 1f);
				}
				if (lvl != -1)
				{
					UnityEngine.SceneManagement.SceneManager.LoadScene ("level_" + lvl);
				}
			}
			timer += Time.unscaledDeltaTime / (2);
		}
	}
}

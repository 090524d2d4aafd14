/*
 * Builds the level gallery and flips its frames as the orbit view moves. Awake replaces each
 * placeholder in frames with a copy of mainFrame and gives it either the level texture or the lock
 * texture. It also names the copy level_N, which LevelStart parses. Update watches
 * OrbitController.track, and each crossing of 0.2 toggles turnedOver. The main frame's turnanim
 * then plays forwards or backwards, followed by each unlocked frame in turn.
 */
using UnityEngine;
using System.Collections;

public class LevelManager : MonoBehaviour {
	public GameObject mainFrame;
	public GameObject[] frames;
	public float delaySecs = 0.2f;
	public bool selfControl;
	public int maxLevels = 5;
	public Texture[] levelTextures;

	private const float max_treshold = 0.2f;

	void Awake() {
		mainFrame.transform.name = "level_0";
		PopulateFrames();
	}

	bool turnedOver;
	void StartTurnUp() {
		Debug.Log("startturnup");
		if (!selfControl) {
			// Unless selfControl was set, the stagger restarts at 0.2 s. selfControl only lasts
			// for one call.
			delaySecs = 0.2f;
		}
		selfControl = false;
		turnedOver = !turnedOver;
		// Playing forward from 0, or backward from the clip's end, lets one clip both turn the
		// frame over and turn it back.
		mainFrame.GetComponent<Animation>()["turnanim"].speed = (turnedOver?1:-1);
		mainFrame.GetComponent<Animation>()["turnanim"].time =  (turnedOver?0:mainFrame.GetComponent<Animation>()["turnanim"].length);
		mainFrame.GetComponent<Animation>().Play("turnanim");
		StartCoroutine(delayedTurn());
	} 

	void PopulateFrames() {
		for (int i=0;i<frames.Length;i++) {
			GameObject g = Instantiate(mainFrame);
			g.transform.parent = frames[0].transform.parent;
			g.transform.position = frames[i].transform.position;
			g.transform.rotation = frames[i].transform.rotation;
			g.transform.localScale = frames[0].transform.localScale;
			if (i<levelTextures.Length)
				g.GetComponent<FrameData>().levelMaterial.material.mainTexture = levelTextures[i];
			// StorageManager.Level - 1 is the highest unlocked name index. With Level 3, frames 0
			// and 1 (level_1, level_2) keep their textures, and frame 2 onward shows the lock
			// texture.
			if (i+1>StorageManager.Level-1) {
				g.GetComponent<FrameData>().levelMaterial.material.mainTexture = g.GetComponent<FrameData>().lockMaterial.material.mainTexture;
				// The labels show i + 2 because a frame named level_(i+1) is shown one higher,
				// just as mainFrame, named level_0, is level 1.
				g.GetComponentsInChildren<TextMesh>()[1].text = (i+2).ToString();
				g.GetComponentsInChildren<TextMesh>()[0].text = (i+2).ToString();
			} else {
				g.GetComponentsInChildren<TextMesh>()[0].text = (i+2).ToString();
				g.GetComponentsInChildren<TextMesh>()[1].text = (i+2).ToString();
			}
			g.transform.name = "level_"+(i+1);
			// The placeholder is destroyed and its array slot now holds the copy, so delayedTurn
			// animates the copies.
			Destroy(frames[i]);
			frames[i] = g;
			g.transform.Rotate(0f,Random.Range(-5f,5f),0f);
		}
	}

	IEnumerator delayedTurn() {
		yield return new WaitForSeconds(delaySecs);
		int i=0;
		// Only frames below Level - 1 are turned, so locked frames stay as they are.
		while (i<StorageManager.Level-1) {
			frames[i].GetComponent<Animation>()["turnanim"].speed = (turnedOver?1:-1);
			frames[i].GetComponent<Animation>()["turnanim"].time =  (turnedOver?0:frames[i].GetComponent<Animation>()["turnanim"].length);
			frames[i].GetComponent<Animation>().Play("turnanim");
			yield return new WaitForSeconds(delaySecs);
			// Each gap shrinks by 0.01 s, so a 0.2 s start gives waits of 0.2, 0.2, 0.19, 0.18 and
			// so on.
			delaySecs-= 0.01f;
			i++;
		}
		yield return null;
	}

	void Update() {
		// These two opposite checks fire once per crossing, because StartTurnUp flips turnedOver
		// and so turns the triggering condition off.
		if (OrbitController.track>=max_treshold && !turnedOver)
			StartTurnUp();
		if (OrbitController.track<max_treshold && turnedOver)
			StartTurnUp();
	}
}

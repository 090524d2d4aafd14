/*
 * Drives the player character on a tile level. Each Update, unless an allSA popup is at phase 1 or
 * update is false, a short downward raycast finds the tile underfoot. When that tile differs from
 * lastObject, tag rules decide whether the previous tile is retagged "fallen" and dropped by
 * delayedDrop, which opens the cage once no "grass" tiles remain. Reaching a "point" tile saves
 * progress and runs levelDone, and sinking below y 0.5 shows the failure panel. A "paperroll"
 * touched in OnTriggerEnter is kept in lastFlyObj and flown into the book at level end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MukiController : MonoBehaviour {

	public LayerMask layers;

	public GameObject tree;
	float elapsedFullTime;

	GameObject lastObject;

	bool gamePaused;

	public float targetYrotation;
	float rotvel;
	public float currentrotation;

	float timer;
	public float time = 1f;
	Vector3 refPos = Vector3.zero;

	public bool update;

	float initialTimer;

	int sideselector = -1;
	int sideselector2 = -1;


	/// <summary>
	/// Static, so it keeps its value across scene loads and Awake can tell when the scene being
	/// opened is the same one as last time.
	/// </summary>
	public static string lastOpenedScene = string.Empty;
	void Awake() {
		if (lastOpenedScene.Equals(SceneManager.GetActiveScene().name)) {
			Debug.Log("már volt nyitva ez");
		}

		lastOpenedScene = SceneManager.GetActiveScene().name;
	}

	void Start () {
		origParent = transform.parent;
		currentrotation = targetYrotation = transform.localEulerAngles.y;
		// fadeIn and DelayedRootMotion run side by side; update only turns true 0.6 s after Start,
		// so no tile is dropped while the character is still landing.
		StartCoroutine(fadeIn());
		StartCoroutine(DelayedRootMotion());
		GameObject[] objectGround = GameObject.FindGameObjectsWithTag("grass");
	}

	public void GameStart() {
		Camera.main.transform.GetComponent<Animator>().enabled = false;
		gamePaused = false;
	}

	Vector2 savedMousePos;
	bool isDown;
	Transform origParent;

	void OnCollisionEnter(Collision coll) {

	}

	bool firsttouch;
	public Animator camanimator;
	public Animator loadinganimator;
	/// <summary>
	/// Waits 0.2 s, sends the loading screen off and fades the screen in, then a second later hands
	/// the character to physics and its Animator.
	/// </summary>
	IEnumerator fadeIn() {

		yield return new WaitForSeconds(0.2f);
		loadinganimator.SetTrigger("flyoff");

		FindObjectOfType<ScreenFader>().ScreenDark(0f,-1);
		yield return new WaitForSeconds(1f);

		GetComponent<Rigidbody>().isKinematic = false;
		GetComponent<Animator>().enabled = true;

	}


	public Animator lockAnimator;
	public GameObject lockobj;
	public AudioSource debrisauso;
	public ParticleSystem debris1;
	public ParticleSystem debris2;
	public ParticleSystem debris3;
	public GameObject cageObj;
	bool cageUnlocked;

	public Animator dropinanimator;

	SetFlyTarget lastFlyObj;
	public Transform rollTargetPos1Obj;
	public Transform rollTargetPos2Obj;
	Transform lasthit;
	public TextMesh levelDoneText;

	bool isfailed;

	public AudioClip[] fallenSfx;

	public GameObject levelFailedPanel;

	public GameObject levelDonePanel;

	public GameObject uibtn1;
	public GameObject uibtn2;


	/// <summary>
	/// Handles one tile the character has left: it refreshes the progress bar, checks for the cage
	/// unlock, then shrinks and greys the tile before letting it fall.
	/// </summary>
	IEnumerator delayedDrop(float droptime, GameObject tile) {

		ProgressBar.instance.SetProgress();
		// find any grass left

		if(GameObject.FindGameObjectsWithTag("grass").Length<=0 && !cageUnlocked) {
			// The caller retags the tile "fallen" before starting this coroutine, so leaving the
			// last grass tile makes the count zero here; cageUnlocked keeps the cage-opening
			// effects to a single run.
			lockAnimator.SetTrigger("open");
			lockobj.GetComponentInChildren<Animator>().SetTrigger("open");
			cageObj.SetActive(false);
			debrisauso.Play();
			debris1.Emit(10);
			debris2.Emit(1);
			debris3.Emit(1);
			lockobj.AddComponent<Rigidbody>().AddForce(0f,250f,-100f);
			cageUnlocked = true;
			Debug.Log("blow");
		}


		float timerl = 0;
		Material mat = tile.GetComponent<MeshRenderer>().material;
		// About 15 steps of 0.04: each trims the local z scale by 0.0025 (about 0.0375 in all) and
		// lowers _GS from 0.96 toward 0.4, with a scaled-time wait of at least one frame between
		// steps.
		while(timerl<0.6f) {
			timerl += 0.04f;
			tile.transform.localScale -= new Vector3(0,0,0.0025f);
			mat.SetFloat("_GS", 1 - timerl);
			yield return new WaitForSeconds(0.01f);
		}
		// Any Rigidbody already found on the tile or its children is removed before a new one is
		// added to the tile itself, which then falls under gravity.
		Rigidbody body = tile.GetComponentInChildren<Rigidbody>();
		if(body) {
			Destroy(body);
		}
		tile.AddComponent<Rigidbody>();
	}

	public GameObject bookObj;
	/// <summary>
	/// A "paperroll" loses its BoxCollider so that collider stops triggering, gets a SetFlyTarget
	/// sending it to rollTargetPos1Obj at scale 0.4, and the book is shown; levelDone later moves
	/// it on.
	/// </summary>
	void OnTriggerEnter(Collider coll) {
		if(coll.transform.tag.Equals("paperroll")) {
			Destroy(coll.transform.gameObject.GetComponent<BoxCollider>());
			lastFlyObj = coll.transform.gameObject.AddComponent<SetFlyTarget>();
			lastFlyObj.SetTarget(rollTargetPos1Obj,new Vector3(0.4f,0.4f,0.4f));
			bookObj.SetActive(true);
		}
	}



	void Update() {
		elapsedFullTime += Time.unscaledDeltaTime;
		// check if popup is happening

		if(allSA[0].phase == 1 || allSA[1].phase == 1 || allSA[2].phase == 1 || allSA[3].phase == 1) {
			// While any of the first four allSA entries is at phase 1, the game is almost frozen
			// and the rest of Update is skipped; elapsedFullTime still grows because it uses
			// unscaled time.
			Time.timeScale = 0.0001f;
			return;
		}
		Time.timeScale = 1f;
		if(!update) {
			return;
		}

		if(transform.position.y<0.5f && !isfailed) {
			// check count
			Scene scene = SceneManager.GetActiveScene();
			// Scene names must be "level_" plus an integer or int.Parse throws; isfailed makes the
			// failure events and panel happen only once, reported as level currentGame+1.
			int currentGame = int.Parse(scene.name.Replace("level_", ""));

			Firebase.Analytics.FirebaseAnalytics.LogEvent("levelfailed_" + (currentGame+1).ToString(), "no", "no");

			Analytics.CustomEvent("levelfailed", new Dictionary<string, object>
				{
					{ "levelNo", (currentGame+1).ToString() },
				});

			isfailed = true;
			Debug.Log("failed");
			levelFailedPanel.GetComponent<ScriptAnimator>().Show();

		}
		// origin is 0.5 above the character and direction is (0, 2.5, 0), so the ray points
		// straight down for 1 unit and reaches 0.5 below the character's position.
		Vector3 origin = transform.position + new Vector3(0,0.5f,0);
		Vector3 direction = origin - (transform.position - new Vector3(0,2,0));
		RaycastHit hit;
		if(Physics.Raycast(origin,-direction,out hit,1,layers)) {

			if(hit.transform.tag.Equals("point")) {

				hit.transform.GetComponent<Animator>().SetTrigger("flyoff");
				// level done
				int currentGame = 0;
				// A scene name that does not parse leaves currentGame at 0.
				try {
					currentGame = int.Parse(SceneManager.GetActiveScene().name.Replace("level_", ""));
				} catch {

				}

				// Saved Level is only raised, and only while it is below 50: for "level_3" it
				// becomes 5 if it was below 5.
				if(StorageManager.Level < 50 && StorageManager.Level < currentGame+2) {
					StorageManager.Level = currentGame+2;
					Debug.Log("overwritten");
				}

				StartCoroutine(levelDone());

				if(tree) {
					tree.SetActive(true);
				}


			} else {


				// The first tile hit becomes lastObject, so nothing drops on the first frame.
				if(lastObject == null) {
					lastObject = hit.transform.gameObject;
				}
				// Onto levitation or oneway(_vert), a previous grass or oneway(_vert) tile drops;
				// onto ice, only a previous grass tile drops; onto grass, the previous tile drops
				// unless it is levitation. Other tags leave lastObject unchanged.
				if(lastObject != hit.transform.gameObject) { // elaztunk valamit
					//check if last FALLEN
					if(hit.transform.tag.Equals("levitation") || hit.transform.tag.Equals("oneway") || hit.transform.tag.Equals("oneway_vert")) {
						if(lastObject.transform.tag.Equals("grass") || lastObject.transform.tag.Equals("oneway") || lastObject.transform.tag.Equals("oneway_vert")) {

							lastObject.tag = "fallen";
							StartCoroutine(delayedDrop(0.3f,lastObject));

							if(!lastObject.transform.GetComponent<ColorFader>()) {
								ColorFader cf = lastObject.transform.gameObject.AddComponent<ColorFader>();
								cf.init();
								cf.targetColor = new Vector3(0.6f,0.6f,0.6f);
							} else {
								ColorFader cf = lastObject.transform.gameObject.GetComponent<ColorFader>();
								cf.targetColor = new Vector3(0.6f,0.6f,0.6f);
							}

							GetComponent<AudioSource>().PlayOneShot(fallenSfx[UnityEngine.Random.Range(0, fallenSfx.Length)],0.6f);

						}
						lastObject = hit.transform.gameObject;
					}
					if(hit.transform.tag.Equals("ice")) {
						if(lastObject.transform.tag.Equals("grass")) {
							lastObject.tag = "fallen";
							StartCoroutine(delayedDrop(0.3f,lastObject));

							if(!lastObject.transform.GetComponent<ColorFader>()) {
								ColorFader cf = lastObject.transform.gameObject.AddComponent<ColorFader>();
								cf.init();
								cf.targetColor = new Vector3(0.6f,0.6f,0.6f);
							} else {
								ColorFader cf = lastObject.transform.gameObject.GetComponent<ColorFader>();
								cf.targetColor = new Vector3(0.6f,0.6f,0.6f);
							}

							GetComponent<AudioSource>().PlayOneShot(fallenSfx[UnityEngine.Random.Range(0, fallenSfx.Length)],0.6f);
						}
						if(lastObject!=hit.transform.gameObject) {
							Debug.Log("csuussz");
						}
						lastObject = hit.transform.gameObject;
					}
					if(hit.transform.tag.Equals("grass")) {

						//hack ColorFader
						if(!hit.transform.GetComponent<ColorFader>()) {
							// The grass tile stepped onto fades to full white, while the tile left
							// behind fades to 0.6 grey.
							ColorFader cf = hit.transform.gameObject.AddComponent<ColorFader>();
							cf.init();
							cf.targetColor = new Vector3(1f,1f,1f);
						} else {
							ColorFader cf = hit.transform.gameObject.GetComponent<ColorFader>();
							cf.targetColor = new Vector3(1f,1f,1f);
						}

						if(!lastObject.transform.tag.Equals("levitation")) {
							lastObject.tag = "fallen";
							StartCoroutine(delayedDrop(0.3f,lastObject));

							if(!lastObject.transform.GetComponent<ColorFader>()) {
								ColorFader cf = lastObject.transform.gameObject.AddComponent<ColorFader>();
								cf.init();
								cf.targetColor = new Vector3(0.6f,0.6f,0.6f);
							} else {
								ColorFader cf = lastObject.transform.gameObject.GetComponent<ColorFader>();
								cf.targetColor = new Vector3(0.6f,0.6f,0.6f);
							}

							GetComponent<AudioSource>().PlayOneShot(fallenSfx[UnityEngine.Random.Range(0,fallenSfx.Length)],0.6f);
						}
						lastObject = hit.transform.gameObject;

					}


				}
			}
		}

		//and levitate

		if(lastObject && lastObject.GetComponents<LogicItem>().Length > 0) {
			// Runs every frame while the character stands on a tile with LogicItem components, so
			// Activate is called again each frame, and each pass also whitens the mesh on the
			// tile's first grandchild if there is one.
			for(int i=0; i<lastObject.GetComponents<LogicItem>().Length; i++) {
				lastObject.GetComponents<LogicItem>()[i].Activate();
				if(lastObject.transform && lastObject.transform.childCount>0 && lastObject.transform.GetChild(0).childCount>0 && lastObject.transform.GetChild(0).GetChild(0).GetComponent<MeshRenderer>()) {
					lastObject.transform.GetChild(0).GetChild(0).GetComponent<MeshRenderer>().material.color = Color.white;
				}
			}
		}
	}


	/// <summary>
	/// Enables the drop-in Animator after 0.3 s and tile logic after another 0.3 s, both in scaled
	/// time.
	/// </summary>
	IEnumerator DelayedRootMotion() {
		yield return new WaitForSeconds(0.3f);
		dropinanimator.enabled = true;
		yield return new WaitForSeconds(0.3f); // we need to wait the initial shake and drop in
		update = true;
		Debug.Log("ok");
		yield return null;
	}

	public ScriptAnimator[] allSA;
	bool leveldoned;
	/// <summary>
	/// Update starts this every frame the ray hits the point tile, so leveldoned lets the sequence
	/// run only once.
	/// </summary>
	IEnumerator levelDone() {
		if(leveldoned) {
			yield return null;
			yield break;
		}
		leveldoned = true;

		Debug.Log("ELAPSED: " + Mathf.Round(elapsedFullTime));

		Scene scene = SceneManager.GetActiveScene();
		int currentGame = int.Parse(scene.name.Replace("level_", ""));

		// The event name holds the level number and the rounded unscaled seconds, for example
		// leveldone_4_37 for level_3 after 37 s.
		Firebase.Analytics.FirebaseAnalytics.LogEvent("leveldone_" + (currentGame+1).ToString() + "_" + Mathf.Round(elapsedFullTime), "no", "no");

		Analytics.CustomEvent("leveldone", new Dictionary<string, object>
			{
				{ "levelNo", (currentGame+1).ToString() },
			});

		if(lastFlyObj) {
			lastFlyObj.gameObject.GetComponent<GalleryCollect>().SetUnlocked();
		}

		levelDoneText.text = string.Format(FindObjectOfType<UniMulti>().getString("hksx582wc0nt4ot5kehh614j2fg0vvjf"),(int.Parse(SceneManager.GetActiveScene().name.Replace("level_",""))+1));

		yield return new WaitForSeconds(0.3f);
		GetComponent<Animator>().SetTrigger("dance");
		yield return new WaitForSeconds(2.7f);
		levelDonePanel.GetComponent<ScriptAnimator>().Show();

		uibtn1.SetActive(false);
		uibtn2.SetActive(false);
		// Turning update off stops tile handling, so the point tile no longer restarts this
		// coroutine and no tiles drop behind the panel.
		update = false;
		if(lastFlyObj) {
			// These waits count real seconds, so they keep running while Update holds timeScale
			// near zero for a popup.
			yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.7f));

			// lastFlyObj is checked again after each wait because the roll may have been destroyed
			// in the meantime.
			if(lastFlyObj) {
				lastFlyObj.SetTarget(rollTargetPos2Obj,new Vector3(0.7f,0.7f,0.7f));
			}
			yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.6f));
			
			rollTargetPos2Obj.parent.GetComponent<Animator>().SetTrigger("bookhit");
			rollTargetPos2Obj.parent.GetComponentInChildren<ParticleSystem>().Emit(13);
			yield return new WaitForEndOfFrame();
			if(lastFlyObj) {
				Destroy(lastFlyObj.gameObject);
			}
		}
	}


}
public static class CoroutineUtil {

	// Waits for the given number of real-time seconds
	public static IEnumerator WaitForRealSeconds(float time) {
		float start = Time.realtimeSinceStartup;
		// Compares against realtimeSinceStartup, so timeScale has no effect; a time of zero or
		// less ends without ever yielding.
		while(Time.realtimeSinceStartup < start + time) {
			yield return null;
		}
	}
}

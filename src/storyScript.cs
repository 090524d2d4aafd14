/*
 * Plays a picture story panel by panel: each step has faderScript.fadeNow hide the current panel
 * and show the next with its localized line from UniMulti, and odd panels also start a sound clip.
 * The finish button replaces Next on the second-to-last panel; finishing jumps to panel 15, lowers
 * the music and loads the menu scene. A shared timestamp keeps panel changes at least one second
 * apart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class storyScript : MonoBehaviour {
    private int currentPanel;
	public GameObject[] allPanels;
	public GameObject nextButtonGO;
	public GameObject finishButtonGO;
	public GameObject finishButtonGO2;
	public AudioSource musicAudio;
	public AudioSource otherAudio;
	public AudioClip[] otherAudioClips;
    public UniMulti um;
	
	private string[] storyTextArr ={
	"Have you heard Beydo's story?\nHe'll tell you how he became what he is.","I used to live on that glade. It was my home. It was like the paradise. Surrounded with soft breeze, with life-giving water.","Times passed, and the world begun to change around me. Everything happened fast. Noise. Machineries. Chrunches. My companions fell to the ground, one after another. I was the last one standing. \nThe last one to fall.","It was twilight when they reached me. I couldn't avoid my doom. Whether they knew I was the last tree on the planet or not... I don't know.","Weeks later some of my logs got their way to an old master carver. He watched me, he praised me. 'How rare wood you are', he said. If he knew I was the last one, he sure would have esteemed me.","He begun to work. I got body. I got head. And a face. With a great smile. They had ripped me from my home, and I had to smile.","I got arms and legs, too. And strings. I became a marionette. \nWas it my destiny? I got legs. I wished I could use my legs.","I felt some strange feeling... My greatest wish became true. I could move. But I didn't dare to.","I had been waiting until the old man fell asleep. ","I set myself free and begun my journey. I was free. I was lost. I was alone, without my companions.","I was searching for my former home.","...but all I saw was devastation.","What I saw at my former home exasperated me. No sparkling river. No soft breeze. My companions are gone. \nNot a single branch was left there for me to mourn.","Just as I lost my faith, a small sprout came into my sight. She was only a tiny leaf, but she was strong and peppy.","'You have extraordinary destiny', she whispered to me. 'Go to the land in the sky where no human has gone before. You will find some of the last seeds there so you can plant our new family.' \nNow I'm full with hope...","Loading..."
	};

    /// <summary>
    /// Removes the persistent menumusic object that SoundDestroy keeps across scenes, so it does
    /// not play over the story.
    /// </summary>
    void Awake()
    {
    	GameObject music=GameObject.Find("menumusic");
    	if(music)Destroy(music);
    }
	


    /// <summary>
    /// Shows panel 0 with the [story1] text; both audio sources start silent, and the effect source
    /// has no clip until an odd panel is reached.
    /// </summary>
    void Start()
    {
    	timestamp=Time.realtimeSinceStartup;
    	List<GameObject> hidepanels = new List<GameObject>{};
    	List<GameObject> showpanels = new List<GameObject>{allPanels[0]};
    	
    	musicAudio.volume=0f;
    	otherAudio.volume = 0f;
    	otherAudio.clip=null;
    	
    	faderScript.fadeNow(showpanels,hidepanels, musicAudio,false,otherAudio,um.getString("[story1]"),true,false);
    	currentPanel=0;
    	finishButtonGO.SetActive(false);
    	
    }
    float timestamp;
    /// <summary>
    /// Moves by pn panels, so currentPanel+pn must stay inside allPanels. Calls within one
    /// real-time second of the last change are ignored.
    /// </summary>
    public void prevNextStoryPanel(int pn){
    	if(Time.realtimeSinceStartup-timestamp<1f){return;}
    	timestamp=Time.realtimeSinceStartup;
    	List<GameObject> hidepanels = new List<GameObject>{};
    	List<GameObject> showpanels = new List<GameObject>{};
    	hidepanels.Add(allPanels[currentPanel]);
    	currentPanel+=pn;
    	showpanels.Add(allPanels[currentPanel]);
    	bool music=false;
    	// Odd panels pick clip currentPanel/2, so panels 1 and 3 use clips 0 and 1; the source is
    	// set to volume 0 before it plays.
    	if(currentPanel%2!=0){
    	otherAudio.clip=otherAudioClips[currentPanel/2];
    	otherAudio.volume = 0f;
    	otherAudio.Play();
    	music=true;
    	}else{
    	music=false;
    	}
    	
    	// Tags are one-based: panel 2 shows the text for [story3].
    	faderScript.fadeNow(showpanels,hidepanels,musicAudio,music,otherAudio,um.getString("[story"+(currentPanel+1)+"]"),false,false);
        // On the second-to-last panel, Finish replaces Next and the timer restarts, so hideStory's
        // one-second guard counts from here.
        if(currentPanel==allPanels.Length-2){
            nextButtonGO.SetActive(false);
            finishButtonGO.SetActive(true);
        	timestamp=Time.realtimeSinceStartup;
        }else{
        	nextButtonGO.SetActive(true);
            finishButtonGO.SetActive(false);
        }

    }
    /// <summary>
    /// Jumps to panel 15 from anywhere; from panel 4, for example, it passes 11. The nested call's
    /// guard reads the same timestamp, so it passes too.
    /// </summary>
    public void hideStory(){
    	Debug.Log(Time.realtimeSinceStartup-timestamp);
    	if(Time.realtimeSinceStartup-timestamp<1f){return;}
    	doSkip=true;
        Debug.Log("hidestory");
    	prevNextStoryPanel(15-currentPanel);
       
    	nextButtonGO.SetActive(false);
    	finishButtonGO.SetActive(false);
        finishButtonGO2.SetActive(false);
        StartCoroutine(fadeout());

    }
	private bool doSkip;
	
	/// <summary>
	/// Waits a second and disables this object's faderScript. Update then lowers the music by 0.01
	/// per frame for another second before the menu loads, about 0.6 in total at 60 fps.
	/// </summary>
	IEnumerator fadeout() {
		yield return new WaitForSeconds(1f);
		GetComponent<faderScript>().enabled=false;
    	fadingout=true;
       yield return new WaitForSeconds(1f);
        SceneManager.LoadScene("menu");
    }
    bool fadingout;
    void Update(){
    	if(fadingout)musicAudio.volume-=0.01f;
    }

}

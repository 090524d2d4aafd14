/*
 * Sets up the gallery from the stored collection string: each collected picture is enabled and
 * counted, and its new marker shows only if it was not collected at the last visit, since the seen
 * string is then overwritten. Tree j unlocks when pictures 2j and 2j+1 are both collected, and
 * Start shows the count out of 10.
 */
using UnityEngine;

public class GalleryLockControl : MonoBehaviour {

	public RotateAround[] allTrees;
	public RotateAround[] allUnlockables;
	private int unlockeds;
	public GameObject[] allNews;
	
	public TextMesh unlockedDisplay;
	
	void Awake () {
		
		string items = PlayerPrefs.GetString("gallery_items", "0000000000");
		string seen = PlayerPrefs.GetString("gallery_items_seen", "0000000000");
		int i = 0;
		foreach (var item in items){
		
			allUnlockables[i].isEnabled = item.Equals('1');
			if(allUnlockables[i].isEnabled){
			unlockeds++;
			allNews[i].SetActive(seen[i].Equals('0'));
			}
			i++;
		}
		PlayerPrefs.SetString("gallery_items_seen", items);
		i = 0;
		for (int j = 0; j < allTrees.Length; j++) {
			
			bool firstCollected = items[i].Equals('1');
			i++;
			bool secondCollected = items[i].Equals('1');
			i++;
			
			allTrees[j].isEnabled = (firstCollected && secondCollected);
		}
	}
	
	void Start(){
	unlockedDisplay.text = string.Format(UnityEngine.Object.FindObjectOfType<UniMulti>().getString("hemo3vmxo208ntdmrmls91t3lzaww4vg"),unlockeds,10);
	}
}

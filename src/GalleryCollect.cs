/*
 * Tracks collected gallery pictures in a ten-character string of '0' and '1' under gallery_items,
 * one character per id. Awake hides a picture already collected; SetUnlocked marks this id and
 * reports an achievement for each pair of pictures this collection completes.
 */
using UnityEngine;

public class GalleryCollect : MonoBehaviour {

	public int id = 0;
	
	void Awake () {
	
		if(PlayerPrefs.GetString("gallery_items", "0000000000")[id].Equals('1')){
			gameObject.SetActive(false);
		
		}
	
	}
	
	public void SetUnlocked(){
	
		string saved = PlayerPrefs.GetString("gallery_items", "0000000000");
		string final = string.Empty;
		
		for (int i = 0; i < saved.Length; i++) {
		
			final+=(i == id?"1":(saved[i].Equals('1')?"1":"0"));
		
		}
		
		
		// Each pair (0,1), (2,3) up to (8,9) reports only when both are set now but were not both
		// before; stored 1000000000 with id 1 gives 1100000000 and reports the first.
		if(final[0].Equals('1') && final[1].Equals('1') && (saved[0].Equals('0') || saved[1].Equals('0'))){
		Debug.Log("teljesen uj achi");
		GameCenterInt.ReportAchi("com.pelrevel.leashedsoul.achi1", 100);
		}else{
		Debug.Log("NO 1");
		}
		
		if(final[2].Equals('1') && final[3].Equals('1') && (saved[2].Equals('0') || saved[3].Equals('0'))){
		Debug.Log("teljesen uj achi");
		GameCenterInt.ReportAchi("com.pelrevel.leashedsoul.achi2", 100);
		}else{
		Debug.Log("NO 2");
		}
		
		if(final[4].Equals('1') && final[5].Equals('1') && (saved[4].Equals('0') || saved[5].Equals('0'))){
		Debug.Log("teljesen uj achi");
		GameCenterInt.ReportAchi("com.pelrevel.leashedsoul.achi3", 100);
		}else{
		Debug.Log("NO 3");
		}
		
		if(final[6].Equals('1') && final[7].Equals('1') && (saved[6].Equals('0') || saved[7].Equals('0'))){
		Debug.Log("teljesen uj achi");
		GameCenterInt.ReportAchi("com.pelrevel.leashedsoul.achi4", 100);
		}else{
		Debug.Log("NO 4");
		}
		
		if(final[8].Equals('1') && final[9].Equals('1') && (saved[8].Equals('0') || saved[9].Equals('0'))){
		Debug.Log("teljesen uj achi");
		GameCenterInt.ReportAchi("com.pelrevel.leashedsoul.achi5", 100);
		}else{
		Debug.Log("NO 5");
		}
		Debug.Log(final);
		PlayerPrefs.SetString("gallery_items", final);
	}
	
}

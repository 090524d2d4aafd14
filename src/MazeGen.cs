/*
 * A context-menu command turns a maze texture into blocks under a new "lab" object, one per
 * non-black pixel, centred on the origin; sX, sZ and crow track the current pixel's world position
 * and column.
 */
using UnityEngine;

public class MazeGen : MonoBehaviour {

	public Texture mazeTexture;
	public GameObject blockToSpawn;
	int sX;
	int sZ;
	int crow;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	[ContextMenu("Gen level")]
	void GenLevel () {
		GameObject lab = new GameObject("lab");
		lab.transform.position = Vector3.zero;
		lab.transform.localScale =Vector3.one;
		lab.transform.eulerAngles = Vector3.zero;
		sX = 0;
		sZ = 0;
		crow = 0;
		sX = -((Texture2D)mazeTexture).width /2;
		sZ = -((Texture2D)mazeTexture).height /2;

		Color[] px = ((Texture2D)mazeTexture).GetPixels();
		for (int i  = 0; i < px.Length; i++) {
		
			if(px[i] != Color.black){
				// Pixels at the texture's edges spawn no blocks.
				if(sX>-((Texture2D)mazeTexture).width /2 +1 && sX < ((Texture2D)mazeTexture).width /2 -1 && sZ < ((Texture2D)mazeTexture).height /2 -1 && sZ > - ((Texture2D)mazeTexture).height /2 +1){
				GameObject block = GameObject.Instantiate(blockToSpawn);
				block.transform.position =new Vector3(sX, 0, sZ);
				block.transform.parent = lab.transform;
				}
			}
		
			sX++;
			crow ++;
			// GetPixels lists rows from the bottom, so a finished row resets X and steps Z.
			if(crow == ((Texture2D)mazeTexture).width){
				crow =0;
				sX = -((Texture2D)mazeTexture).width /2;
				sZ++;
			}
		}
	}
}

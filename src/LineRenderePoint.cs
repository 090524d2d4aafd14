/*
 * Draws a line each frame between two transforms; when setoflevel is set, Start picks the end
 * point from a fifty-slot table built from treepoints, using the stored level.
 */
using UnityEngine;

public class LineRenderePoint : MonoBehaviour
{

	public Transform fromObj;
	public Transform toObj;

    public bool setoflevel;
    public Transform[] treepoints;

    // Use this for initialization
    void Start()
    {
        if (setoflevel)
        {
            Debug.Log("linerenrun");

            Transform[] tmparray = (Transform[])treepoints.Clone();

            treepoints = new Transform[50];

            int counter = 0;
            int rowcounter = 0;

            // Each source point fills ten consecutive slots, so treepoints needs at least five
            // entries and Level must be 1 to 50; Level 23 reads slot 22, which is source entry 2.
            for (int i = 0; i < 50; i++)
            {

                
                treepoints[i] = tmparray[rowcounter];
                counter++;

                if (counter == 10)
                {
                    rowcounter++;
                    counter = 0;
                }
               


            }

            toObj = treepoints[StorageManager.Level-1];
        }

    }

    // Update is called once per frame
    void Update()
    {
		GetComponent<LineRenderer> ().SetPositions(new Vector3[] { fromObj.position, toObj.position });
    }
}

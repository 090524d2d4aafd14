/*
 * Turns a mouse or touch drag over the level into a grid path for the character. A press on a path
 * pointer surface starts a path at the block under this object. While the button is held, each
 * drag of about one cell picks a direction, and GoDirection probes that cell with CheckGround. It
 * then either appends a marker point or, when stepping back onto the previous cell, removes the
 * last one. CheckGround's stored hit supplies the block position that later steps snap to, and it
 * also shows or clears LogicItem paths under probed cells. On release the point positions go to
 * Pathwalker.SetPath and the markers are destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class PathController : MonoBehaviour
{
	private Transform lp;

	/// <summary>
	/// Cell position the path currently ends at; GoDirection steps from here one unit along x or z.
	/// </summary>
	public Vector3 pathCurrentPos;
	public Vector3 pathPos1;
	public Vector3 pathPos2;
	/// <summary>
	/// Cell the path ended at before the last step; it starts the new segment and, on a step back,
	/// finds the point to delete.
	/// </summary>
	public Vector3 prevPos;
	/// <summary>
	/// Path points in drag order; the first has no marker object and a zero previous point. Its
	/// positions become the walker's path on release.
	/// </summary>
	public List<PathPoint> pointList = new List<PathPoint>();
	public Material pathMatStart;
	public Material pathMat;

	/// <summary>
	/// Layers the downward ground probe in CheckGround can hit.
	/// </summary>
	public LayerMask layers;

	/// <summary>
	/// Set by the drag code in Update and reset to -1 at the end of every GoDirection call, so each
	/// chosen direction moves the path by at most one cell.
	/// </summary>
	public int sideselector2 = -1; // 0 - up, 1 - down, 2 - left, 3 - right

	public Vector2 savedMousePos;
	public bool isDown = false;
	/// <summary>
	/// Layers a screen ray must hit for a press to start a path and for drag positions to be read.
	/// </summary>
	public LayerMask detectPathpointer;

	/// <summary>
	/// World point that drag offsets are measured from; snapped to the probed block's cell after
	/// each accepted step.
	/// </summary>
	Vector3 strokePos = new Vector3();
	RaycastHit pointerHit;
	RaycastHit itemHit;
	private bool processed = true;


	public GameObject tutorialObj;

	/// <summary>
	/// LogicItems that had BuildPath called from a press; RemovePath runs on each on release or
	/// when CheckGround reaches a LogicItem.
	/// </summary>
	public List<LogicItem> pushedItem = new List<LogicItem>();

	/// <summary>
	/// Position of the newest point; the pointer animation plays just below it on release.
	/// </summary>
	Vector3 lastPointPos;
	/// <summary>
	/// -1 when free, 0 after crossing a oneway tile, 2 after a oneway_vert tile; while not -1, the
	/// next tile only accepts a step on the same axis.
	/// </summary>
	int lastSelector = -1;

	/// <summary>
	/// LogicItems on the most recently probed cell, whose paths are removed when another cell is
	/// probed or on release.
	/// </summary>
	List<LogicItem> lastItems = new List<LogicItem>();

	public MukiController mc;
	public Pathwalker pw;
	public CharacterInteraction ci;


	// Update is called once per frame
	void Update ()
	{

		// Returning here also skips the release handling below, so a release during these states
		// leaves isDown and the point list as they are.
		if(mc.allSA[0].phase == 1 || mc.allSA[1].phase == 1 || mc.allSA[2].phase == 1 || mc.allSA[3].phase == 1){
			return;
		}
		if(!mc.update)return;
		if(pw.isMoving)return;
		if (Input.GetMouseButtonDown (0))
		{

			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			// detect pusher
			if (Physics.SphereCast (ray, 0.1f, out itemHit, Mathf.Infinity))
			{
					
				// A hit tagged mousedetect hands the press to camera dragging and returns before
				// any path is started this frame.
				if (itemHit.transform.tag.Equals ("mousedetect"))
				{
										
					CamMovement.instance.dragEnabled = true;
					return;
				}
				CamMovement.instance.dragEnabled = false;
				// Every LogicItem on the hit object or its parents shows its path until the button
				// is released.
				if (itemHit.transform.GetComponentsInParent<LogicItem> ().Length > 0)
				{

					for (int i = 0; i < itemHit.transform.GetComponentsInParent<LogicItem> ().Length; i++)
					{
						itemHit.transform.GetComponentsInParent<LogicItem> () [i].BuildPath ();
						pushedItem.Add (itemHit.transform.GetComponentsInParent<LogicItem> () [i]);
					}
				}
			}
					
			ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			if (Physics.Raycast (ray, out pointerHit, Mathf.Infinity, detectPathpointer))
			{

				isDown = true;
				// Probes under this object's own position; the return value is ignored, and only
				// the stored hit is used below.
				CheckGround (transform.position, false);

							

				// Start cell is the block position plus the offset rotated by the block's yaw; a
				// block at (3, 0, 5) with yaw 0 gives (2.5, 1.1, 4.5).
				Quaternion q = Quaternion.Euler (0, hit.transform.eulerAngles.y, 0);
				pathCurrentPos = hit.transform.position + q * blockoffset;
				// hide tutorial
				GameObject[] tut = GameObject.FindGameObjectsWithTag ("tutorial");
				if (tut.Length > 0)
				{
					for (int i = 0; i < tut.Length; i++)
					{						
						tut [i].SetActive (false);
					}
				}
							
				strokePos = pathCurrentPos;
				pointList.Add (new PathPoint (null, (pathCurrentPos), Vector3.zero));
				lastPointPos = (pathCurrentPos);
			}
				
		}
		if (Input.GetMouseButton (0) && isDown)
		{

			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			if (Physics.Raycast (ray, out pointerHit, Mathf.Infinity, detectPathpointer))
			{

				// Offset rounded to whole cells on x and z; y is left as is but still counts
				// toward the magnitude.
				Vector3 strokeStep = (pointerHit.point - strokePos);
				strokeStep.x = Mathf.Round (strokeStep.x);
				strokeStep.z = Mathf.Round (strokeStep.z);

				// Only offsets shorter than 1.2 are read: a rounded one-cell step on one axis
				// qualifies, while a diagonal (1, 0, 1) at about 1.41 or a two-cell jump is
				// ignored until the pointer comes closer.
				if (strokeStep.magnitude < 1.2f)
				{
					
					if (strokeStep.z <= -1) // down
					{
						sideselector2 = 1;
						savedMousePos = Input.mousePosition;
					}
					else if (strokeStep.z >= 1) // up
					{
						sideselector2 = 0;
						savedMousePos = Input.mousePosition;
					}
					else if (strokeStep.x >= 1) //right
					{
						sideselector2 = 3;
						savedMousePos = Input.mousePosition;
					}
					else if (strokeStep.x <= -1) // left
					{
						sideselector2 = 2;
						savedMousePos = Input.mousePosition;
					}
				}
			}
		}
		// Maps the direction code to an axis step; GoDirection's second argument true means the x
		// axis, false the z axis.
		if (isDown)
		{
			if (sideselector2 == 2)
			{
				GoDirection (-1, true);
			}
			else if (sideselector2 == 3)
			{
				GoDirection (1, true);
			}
			else if (sideselector2 == 0)
			{
				GoDirection (1, false);
			}
			else if (sideselector2 == 1)
			{
				GoDirection (-1, false);
			}

		}

		// Runs on every release, including ones that only dragged the camera.
		if (Input.GetMouseButtonUp (0) )
		{
			ci.SetManualLook (false);
			CamMovement.instance.dragEnabled = false;
			foreach (LogicItem bs in pushedItem)
			{
				bs.RemovePath ();
			}
			pushedItem.Clear ();
		}

		if (Input.GetMouseButtonUp (0) && isDown)
		{
						
			lp = null;
			isDown = false;
			// The release animation plays 0.12 below the last point.
			Vector3 animp = lastPointPos;
			animp.y -= 0.12f;
			pointer.GetComponent<AnimMgr> ().Anim (animp);
						
			if (lastItems.Count > 0)
			{
				foreach (LogicItem bs in lastItems)
				{
					bs.RemovePath ();
				}
				lastItems.Clear ();
			}

			// Copies positions in drag order; a press with no steps yields a one-point path.
			Vector3[] pts = new Vector3[pointList.Count];
			int i = 0;
			pointList.ForEach ((pt) =>
			{
				pts [i] = pt.currentPoint;
				i++;
			});
			GetComponent<Pathwalker> ().SetPath (pts);
			if (pts.Length > 1)
			{
				CamMovement.instance.mouseDelta = Vector3.zero;
			}
			foreach (PathPoint pp in pointList)
			{
				Destroy (pp.pointer);
			}
			pointList.Clear ();
		}

	}

	/// <summary>
	/// Offset from a ground block's pivot to the cell position where path points sit, rotated by
	/// the block's yaw before use.
	/// </summary>
	Vector3 blockoffset = new Vector3 (-0.5f, 1.1f, -0.5f);
	Vector3 blockoffsetreal = new Vector3 (-0.5f, 1.0f, -0.5f);

	/// <summary>
	/// Last ground hit of CheckGround; Update and GoDirection read its transform right after
	/// calling it to snap positions.
	/// </summary>
	RaycastHit hit;
	/// <summary>
	/// Returns whether checkpos is a cell the path may enter. A miss, or a tag and direction that
	/// no rule accepts, returns false and fires the Animator's nope trigger at most once per 1.2
	/// seconds of real time.
	/// </summary>
	bool CheckGround (Vector3 checkpos, bool showpoint = true)
	{		

		// origin is 0.5 above checkpos and direction works out to (0, 2.5, 0), so the ray goes
		// straight down for 1 unit, covering heights from 0.5 above to 0.5 below checkpos.
		Vector3 origin = checkpos + new Vector3 (0, 0.5f, 0);
		Vector3 direction = origin - (checkpos - new Vector3 (0, 2f, 0f));


		Debug.DrawRay(origin, -direction,Color.red,2);
		if (Physics.Raycast (origin, -direction, out hit, 1f, layers))
		{

			// Entering a cell with LogicItems clears both the press and previous probe highlights
			// and shows this cell's item paths instead; any other ground cell only clears the
			// previous probe's.
			if (hit.transform.GetComponents<LogicItem> ().Length > 0)
			{
				foreach (LogicItem bs in pushedItem)
				{
					bs.RemovePath ();
				}
				pushedItem.Clear ();

				if (lastItems.Count > 0)
				{
					foreach (LogicItem bs in lastItems)
					{
						
						bs.RemovePath ();
					}
					lastItems.Clear ();
				}

				for (int i = 0; i < hit.transform.GetComponents<LogicItem> ().Length; i++)
				{
					hit.transform.GetComponents<LogicItem> () [i].BuildPath ();
					lastItem = hit.transform.GetComponents<LogicItem> () [i];
					lastItems.Add (lastItem);
				}
			}
			else {
				if (lastItems.Count > 0)
				{
					foreach (LogicItem bs in lastItems)
					{
						
						bs.RemovePath ();
					}
					lastItems.Clear ();
				}
			}


			// oneway tiles accept a probe with no direction yet and up or down steps, recording
			// axis 0; left or right steps fall through to the failure path because no later tag
			// matches.
			if (hit.transform.tag.Equals ("oneway" ))
			{
				bool hor = true;
				if (sideselector2==-1)
				{
					return true;
				}
				if (hor)
				{
					switch (sideselector2)
					{
					case 0: 
						lastSelector = 0;// 0 - up, 1 - down, 2 - left, 3 - right

						return true;
					case 1: 
						lastSelector = 0;// 0 - up, 1 - down, 2 - left, 3 - right
						return true;
					}
				}
				else {
					switch (sideselector2)
					{
					case 2: 
						lastSelector = 2;// 0 - up, 1 - down, 2 - left, 3 - right
						return true;
					case 3: 
						lastSelector = 2;// 0 - up, 1 - down, 2 - left, 3 - right

						return true;
					}
				}
			}
			// oneway_vert mirrors that for left and right steps, recording axis 2.
			if (hit.transform.tag.Equals ("oneway_vert" ))
			{
				bool hor = false;
				if (sideselector2==-1)
				{
					return true;
				}
				if (hor)
				{
					switch (sideselector2)
					{
					case 0: 
						lastSelector = 0;// 0 - up, 1 - down, 2 - left, 3 - right

						return true;
					case 1: 
						lastSelector = 0;// 0 - up, 1 - down, 2 - left, 3 - right
						return true;
					}
				}
				else {
					switch (sideselector2)
					{
					case 2: 
						lastSelector = 2;// 0 - up, 1 - down, 2 - left, 3 - right
						return true;
					case 3: 
						lastSelector = 2;// 0 - up, 1 - down, 2 - left, 3 - right

						return true;
					}
				}
			}

			// grass, levitation and ice share one rule: movement is free unless a oneway tile was
			// just crossed, in which case only a step on the same axis is accepted, and that step
			// frees the axis again. After an up step over oneway, a left step onto grass fails.
			if (hit.transform.tag.Equals ("grass"))
			{
				if (lastSelector == -1)
				{
					return true;
				}
				if (lastSelector == 0)
				{
					if (sideselector2 == 0 || sideselector2 == 1)
					{
						lastSelector = -1;
						return true;
					}
				}
				if (lastSelector == 2)
				{
					if (sideselector2 == 2 || sideselector2 == 3)
					{
						lastSelector = -1;
						return true;
					}
				}

			}
			if (hit.transform.tag.Equals ("levitation"))
			{
				if (lastSelector == -1)
				{
					return true;
				}
				if (lastSelector == 0)
				{
					if (sideselector2 == 0 || sideselector2 == 1)
					{
						lastSelector = -1;
						return true;
					}
				}
				if (lastSelector == 2)
				{
					if (sideselector2 == 2 || sideselector2 == 3)
					{
						lastSelector = -1;
						return true;
					}
				}

			}
			if (hit.transform.tag.Equals ("ice"))
			{
				if (lastSelector == -1)
				{
					return true;
				}
				if (lastSelector == 0)
				{
					if (sideselector2 == 0 || sideselector2 == 1)
					{
						lastSelector = -1;
						return true;
					}
				}
				if (lastSelector == 2)
				{
					if (sideselector2 == 2 || sideselector2 == 3)
					{
						lastSelector = -1;
						return true;
					}
				}

			}
			// point cells follow the same rule but only once no grass-tagged objects remain in the
			// scene.
			if (hit.transform.tag.Equals ("point"))
			{
				if (GameObject.FindGameObjectsWithTag ("grass").Length <= 0)
				{
					if (lastSelector == -1)
					{
						return true;
					}
					if (lastSelector == 0)
					{
						if (sideselector2 == 0 || sideselector2 == 1)
						{
							lastSelector = -1;
							return true;
						}
					}
					if (lastSelector == 2)
					{
						if (sideselector2 == 2 || sideselector2 == 3)
						{
							lastSelector = -1;
							return true;
						}
					}
				}
			}
		}
		if (Time.realtimeSinceStartup - timestamp > 1.2f)
		{
			GetComponent<Animator> ().SetTrigger ("nope");
			timestamp = Time.realtimeSinceStartup;
		}

		return false;
	}

	float timestamp;

	LogicItem lastItem;
	public CamMovement camMovement;
	public Transform pointer;
	public Material unlitmat;

	/// <summary>
	/// Tries to move the path end one cell: direction is +1 or -1, vert true steps on x and false
	/// on z. A new cell gets a marker sphere and a line segment. Stepping back onto the cell before
	/// the end undoes the last step, and any other cell already on the path leaves it unchanged.
	/// </summary>
	void GoDirection (float direction, bool vert)
	{
		pathPos1 = pathCurrentPos;
		pathPos2 = pathPos1;

		if (vert)
		{
			pathPos2.x += direction;
		}
		if (!vert)
		{
			pathPos2.z += direction;
		}

		if (CheckGround (pathPos2))
		{
					
			// Points are matched with Unity's approximate Vector3 equality, so cells reached by
			// adding whole units still match.
			List<PathPoint> ppoint = pointList.FindAll ((PathPoint x) =>
			{
				return x.currentPoint == pathPos2;
			});

			if (ppoint.Count == 0)
			{

				prevPos = pathCurrentPos;
				pathCurrentPos = pathPos2;


				// Marker sphere with its collider removed, so later ray and sphere casts cannot
				// hit it; the camera follows it.
				GameObject go = GameObject.CreatePrimitive (PrimitiveType.Sphere);
				camMovement.followable = go.transform;
				Destroy (go.GetComponent<SphereCollider> ());
				go.GetComponent<MeshRenderer> ().material = unlitmat;
				go.transform.localScale = new Vector3 (0.1f, 0.1f, 0.1f);
				go.transform.position = (pathPos2);
				lastPointPos = (go.transform.position);

				// The first segment fades from transparent at the start cell to white, and later
				// ones are solid. pathPos1 and prevPos hold the same cell here.
				if (prevPos == Vector3.zero || pointList.Count == 1)
				{
					
					LineRenderer lr = go.AddComponent<LineRenderer> ();
					lr.material = pathMat;
					lr.SetWidth (0.5f, 0.5f);
					lr.SetColors (new Color (1, 1, 1, 0.0f), new Color (1, 1, 1, 1f));
					lr.SetPositions (new Vector3[]{ pathPos1, pathCurrentPos });

				}
				else {
					LineRenderer lr = go.AddComponent<LineRenderer> ();
					lr.material = pathMat;
					lr.SetWidth (0.5f, 0.5f);
					lr.SetColors (new Color (1, 1, 1, 1f), new Color (1, 1, 1, 1f));
					lr.SetPositions (new Vector3[]{ prevPos, pathCurrentPos });
				}

				pointList.Add (new PathPoint (go, (pathCurrentPos), prevPos));
				ci.SetManualLook (true);
				ci.lookAt = pathCurrentPos;


				// Snaps the drag origin to the entered block so the next offset is measured from
				// the new cell.
				Quaternion q = Quaternion.Euler (0, hit.transform.eulerAngles.y, 0);
				strokePos = hit.transform.position + q * blockoffset;

			}
			else {
				Vector3 curPoint = pointList.Find ((PathPoint x) =>
				{
					return x.currentPoint == pathPos2;
				}).currentPoint;
				// previousPoint of the newest entry is the cell before the end; only a step onto
				// that cell counts as a step back.
				Vector3 prevPoint = pointList [pointList.Count - 1].previousPoint;

				if (pointList.Count - 1 > 0)
				{
					if (curPoint == prevPoint)
					{
						prevPos = pathCurrentPos;
						pathCurrentPos = pathPos2;
						Debug.Log (pathCurrentPos);
						lastPointPos = (pathCurrentPos);
							
						Debug.Log ("DELETE");
						ci.SetManualLook (true);
						ci.lookAt = pathCurrentPos;
						// prevPos now holds the old end, so its point and marker are removed and
						// the path shrinks by one: path A, B, C with a step from C onto B leaves
						// A, B.
						Destroy (pointList.Find ((PathPoint x) =>
						{
							return x.currentPoint == prevPos;
						}).pointer);
						pointList.RemoveAll ((PathPoint x) =>
						{
							return x.currentPoint == prevPos;
						});



						Quaternion q = Quaternion.Euler (0, hit.transform.eulerAngles.y, 0);
						strokePos = hit.transform.position + q * blockoffset;
					}
				}
				else {
					// With only the start point in the list, the list is emptied.
					Destroy (pointList [0].pointer);
					pointList.Clear ();
				}




				if (vert)
				{
					pathPos2.x -= direction;
				}
				if (!vert)
				{
					pathPos2.z -= direction;
				}

			}


		}
		sideselector2 = -1;
	}
}

/// <summary>
/// Path entry holding the cell, the cell before it, and its marker object (null for the start).
/// </summary>
public class PathPoint : IEquatable<PathPoint>
{
	public Vector3 currentPoint;
	public Vector3 previousPoint;
	public GameObject pointer;

	public PathPoint (GameObject pt, Vector3 currP, Vector3 prevP)
	{
		pointer = pt;
		currentPoint = currP;
		previousPoint = prevP;
	}



	/// <summary>
	/// Equality considers only currentPoint, using Unity's approximate Vector3 ==.
	/// </summary>
	public bool Equals(PathPoint other){
		return currentPoint == other.currentPoint;
	}

	public string ToString(){
		return previousPoint.ToString() +" - "+ currentPoint.ToString ();
	}

}

/*
 * Links this object to one or more items, previews that link, and triggers the items for good.
 * BuildPath makes a faint, collider-free copy of the rotation or levitation target, runs that
 * copy's action, and adds a four-point line from a spot above this object to the target. Update
 * then grows that line in three timed stages. RemovePath fades the copy out and destroys the line.
 * Activate fires once, after which BuildPath does nothing, and starts each assigned item with its
 * sound.
 */
using UnityEngine;

public class LogicItem : MonoBehaviour
{


	public Propeller prop;
    public AudioSource propsound;
    public LevitationItem li;
    public AudioSource lisound;
    public RotationItem ri;
    public AudioSource risound;
    public IceItem ii;
    public AudioSource iisound;

    /// <summary>
    /// Set by Activate; once true, BuildPath returns early and Activate does nothing more.
    /// </summary>
    private bool activated;

	public GameObject createdObj;
    public Material pathMat;

    LineRenderer lr;

    /// <summary>
    /// Target corners of the path: the anchor, a point above it (or at the propeller's height), a
    /// point above the target, and the target itself; the cpoint fields are the drawn positions
    /// that ease toward them.
    /// </summary>
    Vector3 point0;
    Vector3 point1;
    Vector3 point2;
    Vector3 point3;

    Vector3 cpoint0;
    Vector3 cpoint1;
    Vector3 cpoint2;
    Vector3 cpoint3;

    /// <summary>
    /// True between BuildPath and RemovePath; Update animates only while it is set.
    /// </summary>
    private bool doAnim;

    private GameObject go;

    /// <summary>
    /// Holds the latest ghost copy; RemovePath fades out whatever this refers to.
    /// </summary>
    public GameObject liObj;
    private float timer;

    private bool fadeoutitems;
    private float timerfout;

    public void BuildPath()
    {

		// Only ri, li and prop produce a path; an item with just ii gets none.
		if(!ri && !li && !prop) {
			return;
		}

        if(activated) {
            return;
        }

        Vector3 pointOffset = new Vector3(-0.5f,1.1f,-0.5f);



        Quaternion rotQuat;
        Vector3 createdObjectOffset;

        // The anchor offset turns with this object's yaw; at yaw 90 the offset (-0.5, 1.1, -0.5)
        // becomes (-0.5, 1.1, 0.5).
        rotQuat = Quaternion.Euler(0, transform.eulerAngles.y , 0);
        pointOffset = rotQuat * pointOffset;

		doAnim = true;
        go = new GameObject();

        go.transform.position = go.transform.position + pointOffset;

        // go is new, so the first of the ri, li and prop blocks that applies adds the only line
        // renderer, and the later blocks see it and skip.
        if (ri && go.GetComponent<LineRenderer>() == null)
        {
            lr = go.AddComponent<LineRenderer>();
            lr.material = pathMat;
            lr.SetWidth(0.1f, 0.1f);

            lr.SetColors(new Color(1,1,1,1), new Color(1,1,1,1));

            createdObjectOffset = new Vector3(-0.5f, 1.1f, -0.5f);
            // DeltaAngle maps the pitch into -180..180; unless the target is pitched below -80
            // degrees, its yaw is applied negated to the offset.
            if (Mathf.DeltaAngle(0f, ri.transform.eulerAngles.x) > -80)
            {
                rotQuat = Quaternion.Euler(0, -ri.transform.eulerAngles.y, 0);
            }
            else
            {

                rotQuat = Quaternion.Euler(0, ri.transform.eulerAngles.y, 0);
            }
            createdObjectOffset = rotQuat * createdObjectOffset;

            // All drawn points start at the anchor, so the line grows out of a single point.
            cpoint0 = cpoint1 = cpoint2 = cpoint3 = transform.position + pointOffset;

            point0 = transform.position + pointOffset;
            point1 = transform.position + pointOffset;
            point1.y += 1;
            point2 = ri.transform.position + createdObjectOffset;
            // The middle segment stays level at the raised height before dropping to the target.
            point2.y = point1.y;
            point3 = ri.transform.position + createdObjectOffset;

            lr.SetVertexCount(4);
            lr.SetPositions(new Vector3[] { cpoint0, cpoint0, cpoint0, cpoint0 });

        }

        if (ri)
        {
            // The copy keeps the target's parent, rotation and scale, shifted slightly from the
            // original, and its materials are switched to a soft additive shader with zero alpha.
            liObj = Instantiate(ri.gameObject);
            liObj.transform.parent = ri.transform.parent;
            Vector3 ghostPos = ri.transform.position;
            ghostPos.x -= 0.02f;
            ghostPos.z -= 0.02f;
            ghostPos.y += 0.03f;
            liObj.transform.position = ghostPos;
            liObj.transform.rotation = ri.transform.rotation;
            liObj.transform.localScale = ri.transform.localScale;
            foreach (MeshRenderer mRend in liObj.gameObject.GetComponentsInChildren<MeshRenderer>())
            {
                // Renderer.materials hands back per-renderer instances, so these changes leave the
                // original's materials unchanged.
                foreach (Material mat in mRend.materials)
                {
                    mat.shader = Shader.Find("Particles/Additive_soft_alpha");
                    mat.SetColor("_Color", new Color(0.15f, 0.15f, 0.15f, 0.0f));
                }
            }
            // Disabling the copy's colliders keeps it from touching anything physically.
            foreach (BoxCollider col in liObj.gameObject.GetComponentsInChildren<BoxCollider>())
            {
                col.enabled = false;
            }
            foreach (MeshCollider col in liObj.gameObject.GetComponentsInChildren<MeshCollider>())
            {
                col.enabled = false;
            }
            liObj.AddComponent<AutoFadein>();
            liObj.GetComponent<RotationItem>().Activate();
        }

        if (li)
        {

            liObj = Instantiate(li.gameObject);
            liObj.transform.parent = li.transform.parent;
            Vector3 ghostPos = li.transform.position;
            ghostPos.x -= 0.02f;
            ghostPos.z -= 0.02f;
            liObj.transform.position = ghostPos;
            liObj.transform.rotation = li.transform.rotation;
            liObj.transform.localScale = li.transform.localScale;
            foreach (MeshRenderer mRend in liObj.gameObject.GetComponentsInChildren<MeshRenderer>())
            {
                foreach (Material mat in mRend.materials)
                {
                    mat.shader = Shader.Find("Particles/Additive_soft_alpha");
                    mat.SetColor("_Color", new Color(0.15f, 0.15f, 0.15f, 0.0f));
                }
            }
            foreach (BoxCollider col in liObj.gameObject.GetComponentsInChildren<BoxCollider>())
            {
                col.enabled = false;
            }
            foreach (MeshCollider col in liObj.gameObject.GetComponentsInChildren<MeshCollider>())
            {
                col.enabled = false;
            }
            liObj.AddComponent<AutoFadein>();
            // The copy's levitation target is raised by 0.02 before it is activated.
            liObj.GetComponent<LevitationItem>().targetY += 0.02f;
            liObj.GetComponent<LevitationItem>().Activate();
            
        }

        if (li && go.GetComponent<LineRenderer>() == null)
        {
            lr = go.AddComponent<LineRenderer>();
            lr.material = pathMat;
            lr.SetWidth(0.1f, 0.1f);

            lr.SetColors(new Color(1, 1, 1, 1), new Color(1, 1, 1, 1));

            createdObjectOffset = new Vector3(-0.5f, 1.1f, -0.5f);
            rotQuat = Quaternion.Euler(0, li.transform.eulerAngles.y, 0);
            createdObjectOffset = rotQuat * createdObjectOffset;

            cpoint0 = cpoint1 = cpoint2 = cpoint3 = transform.position + pointOffset;

            point0 = transform.position + pointOffset;
            point1 = transform.position + pointOffset;
            point1.y += 1;
            point2 = li.transform.position + createdObjectOffset;
            point2.y = point1.y;
            point3 = li.transform.position + createdObjectOffset;

            lr.SetVertexCount(4);
            lr.SetPositions(new Vector3[] { cpoint0, cpoint0, cpoint0, cpoint0 });

        }

        if (prop && go.GetComponent<LineRenderer>() == null)
        {
            lr = go.AddComponent<LineRenderer>();
            lr.material = pathMat;
            lr.SetWidth(0.1f, 0.1f);

            lr.SetColors(new Color(1, 1, 1, 1), new Color(1, 1, 1, 1));

            cpoint0 = cpoint1 = cpoint2 = cpoint3 = transform.position + pointOffset;


            point0 = transform.position + pointOffset;
            point1 = transform.position + pointOffset;
            // The propeller path climbs to the propeller's height, runs to one unit short of it
            // along -x, then ends on it.
            point1.y = prop.transform.position.y;
            point2 = prop.transform.position;
            point2.x--;
            point3 = prop.transform.position;

            lr.SetVertexCount(4);
            lr.SetPositions(new Vector3[] { cpoint0, cpoint0, cpoint0, cpoint0 });

        }



    }

    /// <summary>
    /// SmoothDamp velocity state, one per point, carried between frames.
    /// </summary>
    Vector3 point0ref = Vector3.zero;
    Vector3 point1ref = Vector3.zero;
    Vector3 point2ref = Vector3.zero;
    Vector3 point3ref = Vector3.zero;

    public void RemovePath()
    {

		if(!ri && !li && !prop) {
			return;
		}
        // Once activated with the line already destroyed, there is nothing left to remove.
        if(activated && !go) {
            return;
        }

        if (liObj)
        {
            liObj.AddComponent<AutoFadeout>();
        }
     
        // doAnim is cleared before the line object is destroyed so Update stops writing to lr;
        // resetting timer makes the next BuildPath restart the staged growth.
        doAnim = false;
        timer = 0;

        Destroy(go);
    }
    void Update()
    {


        if(!doAnim) {
            return;
        }

        // For the first 0.2 s only the first two points move and the rest ride on point one; from
        // 0.2 s the third joins, and from 0.4 s the fourth, each easing with a 0.15 s smooth time.
        if (timer < 0.2f)
        {

            cpoint0 = Vector3.SmoothDamp(cpoint0, point0, ref point0ref, 0.15f);
            cpoint1 = Vector3.SmoothDamp(cpoint1, point1, ref point1ref, 0.15f);
            cpoint2 = cpoint1;
            cpoint3 = cpoint1;
        }
        if (timer >= 0.2f && timer < 0.4f)
        {

            cpoint0 = Vector3.SmoothDamp(cpoint0, point0, ref point0ref, 0.15f);
            cpoint1 = Vector3.SmoothDamp(cpoint1, point1, ref point1ref, 0.15f);
            cpoint2 = Vector3.SmoothDamp(cpoint2, point2, ref point2ref, 0.15f);
            cpoint3 = cpoint2;
        }
        if (timer >= 0.4f)
        {

            cpoint0 = Vector3.SmoothDamp(cpoint0, point0, ref point0ref, 0.15f);
            cpoint1 = Vector3.SmoothDamp(cpoint1, point1, ref point1ref, 0.15f);
            cpoint2 = Vector3.SmoothDamp(cpoint2, point2, ref point2ref, 0.15f);
            cpoint3 = Vector3.SmoothDamp(cpoint3, point3, ref point3ref, 0.15f);
        }

        lr.SetPositions(new Vector3[] { cpoint0, cpoint1, cpoint2, cpoint3 });

        timer += Time.deltaTime;

    }

    void Awake()
    {


    }

    /// <summary>
    /// Returns the center of the bounding box of the given positions, each shifted by (-0.5, 0.5,
    /// -0.5); an empty array gives zero. Positions (0,0,0) and (2,0,4) give (0.5, 0.5, 1.5).
    /// </summary>
    Vector3 FindCenterPoint(Transform[] gos)
    {
        if (gos.Length == 0)
            return Vector3.zero;

        if (gos.Length == 1){
            return gos[0].position + new Vector3(-0.5f, 0.5f, -0.5f);
        }

        var bounds = new Bounds(gos[0].position + new Vector3(-0.5f, 0.5f, -0.5f), Vector3.zero);
        for (int i = 1; i < gos.Length; i++)
        {
            bounds.Encapsulate(gos[i].position + new Vector3(-0.5f, 0.5f, -0.5f));
        }
        Debug.Log(bounds.center);
        return bounds.center;
    }

    public void Activate()
    {
        // One-shot: a second call returns at once.
        if(activated) {
            return;
        }
        activated = true;

        // Any object assigned to createdObj is destroyed when the link fires.
        if(createdObj) {
            Destroy(createdObj);
        }

        if(prop)
        {
            prop.Activate();
            if(propsound) {
                propsound.Play();
            }
        }
        if(li)
        {
            li.Activate();
            if (lisound)
            {
                lisound.Play();
            }
        }
        if (ri)
        {
            ri.Activate();
            if (risound)
            {
                risound.Play();
            }
        }

        // ii is only triggered here and gets no preview in BuildPath.
        if (ii)
        {
            ii.Activate();
            if (iisound)
            {
                iisound.Play();
            }
        }


    }







}

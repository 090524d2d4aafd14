/*
 * Runs a swipeable gallery with five rows of transforms that follow one shared targetTrack, each
 * through its own SmoothDamp speed, so the rows trail one another. Dragging adds pointer motion to
 * targetTrack, and releasing snaps it to the nearest page, a multiple of distance. Awake places
 * the settings button and lock display near the screen's left and right edges.
 */
using UnityEngine;
public class GalleryMouseControl : MonoBehaviour {
	float savedMousePosx;
	public GameObject leftArrow;
    public GameObject rightArrow;
	public Transform[] bottomCircles;
	public Transform[] dots1;
    public Transform[] middleCircles;
    public Transform[] dots2;
    public Transform[] upperCircles;
    public float targetTrack;
    public float currentX;
    float refvel;
    public float currentX2;
    float refvel2;
    public float currentX3;
    float refvel3;
    public float currentX4;
    float refvel4;
    public float currentX5;
    float refvel5;
    public float mainspeed=1f;
    public float speed1=0.1f;
    public float speed2=0.1f,speed3=0.1f,speed4=0.1f,speed5=0.1f;
    public float distance=7f;
    public Transform settingsbutton,lockdisplay;
    public GameObject infopanel;
    void Awake(){
    Vector3 es = settingsbutton.transform.position;
    // Takes the x of the point at the given distance along the ray through 5% of the screen width;
    // the lock display uses 95%.
    es.x=Camera.main.ScreenPointToRay(new Vector3(Screen.width*0.05f,0,0)).GetPoint(7f).x;
    settingsbutton.transform.position=es;
    es = lockdisplay.transform.position; 
    es.x=Camera.main.ScreenPointToRay(new Vector3(Screen.width-Screen.width*0.05f,0,0)).GetPoint(14.41f).x;
    lockdisplay.transform.position=es;
    }
	void Update () {
    // Presses and drags are ignored while infopanel is open. A press hides both arrows, and a
    // mainspeed of 0.5 shortens smoothing so the rows follow the finger closely.
    if(Input.GetMouseButtonDown(0)&& !infopanel.activeSelf){
        mainspeed = 0.5f;
        // Takes pointer x on a ray at distance 8 minus camera z, turning screen motion into world
        // units near that depth.
        savedMousePosx = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x,0,0)).GetPoint(-Camera.main.transform.position.z+8f).x;
        leftArrow.SetActive(false);
        rightArrow.SetActive(false);
        }
        if(Input.GetMouseButton(0)&& !infopanel.activeSelf){
        float trackdif = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x,0,0)).GetPoint(-Camera.main.transform.position.z+8f).x -savedMousePosx;

        targetTrack+=trackdif;
        // Allows 0.6 of overscroll at each end; with four items and distance 7 the range is -21.6
        // to 0.6.
        if(targetTrack>0.6f)targetTrack = 0.6f;
        if(targetTrack<(bottomCircles.Length-1)*-distance-0.6f)targetTrack = (bottomCircles.Length-1)*-distance-0.6f;
        savedMousePosx = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x,0,0)).GetPoint(-Camera.main.transform.position.z+8f).x;
        }
        if(Input.GetMouseButtonUp(0)){
        mainspeed = 0.7f;
        // Snaps to the nearest page: -9 gives round(9/7)=1, so -7, and an overscroll of 0.6
        // returns to 0. res is that page index.
        targetTrack = Mathf.Round(Mathf.Abs(targetTrack)/distance)*-distance;
        int res =Mathf.RoundToInt(Mathf.Abs(targetTrack)/distance);
        if(res>0)leftArrow.SetActive(true);
        if(res<(bottomCircles.Length-1))rightArrow.SetActive(true);
        }
        // Smooth time is speedN*mainspeed, e.g. 0.1*0.5=0.05 while dragging.
        currentX=Mathf.SmoothDamp(currentX,targetTrack,ref refvel,speed1*mainspeed);
        currentX2=Mathf.SmoothDamp(currentX2,targetTrack,ref refvel2,speed2*mainspeed);
        currentX3=Mathf.SmoothDamp(currentX3,targetTrack,ref refvel3,speed3*mainspeed);
        currentX4=Mathf.SmoothDamp(currentX4,targetTrack,ref refvel4,speed4*mainspeed);
        currentX5=Mathf.SmoothDamp(currentX5,targetTrack,ref refvel5,speed5*mainspeed);
        // Item i of each row sits at that row's offset plus i*distance, so every other row array
        // must be at least as long as bottomCircles.
        for(int i=0;i<bottomCircles.Length;i++){
        Vector3 newPos = bottomCircles[i].transform.position;
        newPos.x=currentX+i*distance;
        bottomCircles[i].transform.position=newPos;
        
        newPos = dots1[i].transform.position;
        newPos.x=currentX2+i*distance;
        dots1[i].transform.position=newPos;
        newPos = middleCircles[i].transform.position;
        newPos.x=currentX3+i*distance;
        middleCircles[i].transform.position=newPos;
        
        newPos = dots2[i].transform.position;
        newPos.x=currentX4+i*distance;
        dots2[i].transform.position=newPos;
        newPos = upperCircles[i].transform.position;
        newPos.x=currentX5+i*distance;
        upperCircles[i].transform.position=newPos;
        }
	}
}

/*
 * Turns the character's head toward a target in LateUpdate, after animation has posed it, and
 * turns the body when the target is far to one side. Looking is active while SetManualLook has
 * enabled it, or once the Pathwalker has stood still for over 20 s in total, when the head looks
 * at the main camera; otherwise the head eases back to its animated pose.
 */
using UnityEngine;

public class CharacterInteraction : MonoBehaviour {

	public bool lookAtCamera = false;
	public Vector3 lookAt;
	public Transform head;
	
	public static CharacterInteraction instance;
	
	private float targetRotationY = 0.0f;
	public float currentRotationY = 0.0f;
	private float refvel = 0.0f;
	
	public float currentRotationY2;
	public float targetRotationY2;
	private float refvel3 = 0f;
	
	private Pathwalker pw;
	
	private float targetRotationZ;
	private float currentRotationZ;
	private float refvel2 = 0f;
	
	void Start () {
		instance = this;
		pw = GetComponent<Pathwalker>();
		currentRotationY = head.eulerAngles.y;
	}

	void OnDrawGizmos(){
		Gizmos.color = Color.yellow;
		Gizmos.DrawSphere(lookAt, 0.1f);
	}

	public void SetManualLook(bool val){
		gameObject.GetComponent<thirdController>().manualTurnControl = val;
		update = val;
	}
	public Transform lookObject;
	bool update = false;
	float timer = 0f;

	void LateUpdate () {
		if(update)
		{lookAtCamera=false;timer = 0;}
		if(!lookAtCamera){
		if(!pw.isMoving){
		timer+= Time.deltaTime;
		if(timer > 20f){
		lookAtCamera = true;
		timer = 0;
		}}
		}
		if(update || lookAtCamera){
		if(update)lookAtCamera = false;
		
		// The floor of 2 only limits a manually set point, since lookObject or the camera
		// overwrites lookAt right after it.
		if(lookAt.y < 2f)lookAt.y = 2f;
		if(lookObject)lookAt = lookObject.position;
		if(lookAtCamera){
			gameObject.GetComponent<thirdController>().manualTurnControl = true;lookAt = Camera.main.transform.position;
			
		}
		Vector3 diff = head.transform.position-lookAt;
		float angle = Mathf.Atan2(diff.z, diff.x);
		// A target along +X from the head gives diff.z 0 and negative diff.x, so angle is pi and
		// the yaw is 0.
		targetRotationY = 180f + Mathf.Rad2Deg*-angle;
		
		
		float h = head.transform.position.y-lookAt.y;
		Vector3 nh = gameObject.transform.position; nh.y = lookAt.y;
		float dist = Vector3.Distance(nh, lookAt);
		// Horizontal distance from the body over the head's height above the target; a target
		// level with the head divides by zero, Atan gives 90 degrees and the angle becomes 270.
		float angle2 = Mathf.Atan(dist/h);
		
		
		if(lookAt.y > head.transform.position.y)
			targetRotationY2 = Mathf.Rad2Deg*angle2;
		else
			targetRotationY2 = 180f+Mathf.Rad2Deg*angle2;
		
		while(currentRotationY-targetRotationY > 180f)currentRotationY-= 360;
			
		while(currentRotationY-targetRotationY < -180f)currentRotationY+= 360;
		
		while(currentRotationY2-targetRotationY2 > 180f)currentRotationY2-= 360;
			
		while(currentRotationY2-targetRotationY2 < -180f)currentRotationY2+= 360;
		
		// The loops above bring each current angle within 180 degrees of its target so smoothing
		// takes the short way: 350 against a target of 10 becomes -10.
		currentRotationY = Mathf.SmoothDamp(currentRotationY, targetRotationY, ref refvel, 0.5f);
		currentRotationY2 = Mathf.SmoothDamp(currentRotationY2, targetRotationY2, ref refvel3, 0.5f);
		
		// Head yaw target minus body yaw plus 90, wrapped to -180..179; beyond 45 either way the
		// body turns that way, e.g. target 300 and body 30 give 360, wrapped to 0, so no turn.
		int turnAngle = (int)targetRotationY - (int)transform.eulerAngles.y + 90;
		
		
				while (turnAngle < -180){
					turnAngle += 360;}
				while (turnAngle >= 180){
					turnAngle -= 360;}
					if(turnAngle > 45){
						gameObject.GetComponent<thirdController>().m_TurnAmount = 1;
						gameObject.GetComponent<thirdController>().m_ForwardAmount = -1;
					}
					else if(turnAngle < -45){
						gameObject.GetComponent<thirdController>().m_TurnAmount = -1;
						gameObject.GetComponent<thirdController>().m_ForwardAmount = -1;
					}else{
						gameObject.GetComponent<thirdController>().m_TurnAmount = 0;
						gameObject.GetComponent<thirdController>().m_ForwardAmount = 0;
					}
		
		}else{
		// With no look active, the targets are the head's animated angles, so the head is handed
		// back without a jump.
		targetRotationY = head.transform.eulerAngles.y;
		targetRotationY2 = head.transform.eulerAngles.z;
		
		while(currentRotationY-targetRotationY > 180f)currentRotationY-= 360;
		
		while(currentRotationY-targetRotationY < -180f)currentRotationY+= 360;
		
		while(currentRotationY2-targetRotationY2 > 180f)currentRotationY2-= 360;
			
		while(currentRotationY2-targetRotationY2 < -180f)currentRotationY2+= 360;
		
		currentRotationY = Mathf.SmoothDamp(currentRotationY, targetRotationY, ref refvel, 0.1f);
		currentRotationY2 = Mathf.SmoothDamp(currentRotationY2, targetRotationY2, ref refvel3, 0.3f);
		
		}
		head.eulerAngles = new Vector3(head.eulerAngles.x,currentRotationY, currentRotationY2);
	}
}

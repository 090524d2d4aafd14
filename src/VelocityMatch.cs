/*
 * Tilts the object from its starting rotation according to OrbitController's velocities. Each
 * instance gets a random gain and smoothing time, so copies move differently.
 */
using UnityEngine;

public class VelocityMatch : MonoBehaviour
{
  //Rotation axis
  public Vector3 xRotationAxis = new Vector3 (0, 1, 0);
  public Vector3 yRotationAxis = new Vector3 (0, 1, 0);

  private Vector3 storedRotation;

  // Target & current rotation
  private Vector3 targetRotation = Vector3.zero;
  private Vector3 cRotation = Vector3.zero;

  // Vector reference used by SmoothDamp
  private Vector3 refVel = Vector3.zero;
  float randomx;
  float randomy;
  float randomtime;
  // Use this for initialization
  void Start ()
  {
	storedRotation=transform.localEulerAngles;
      cRotation = storedRotation;
      randomtime=Random.Range (0.2f,0.5f);
      randomx=Random.Range (20f,40f);
      randomy=Random.Range (0.1f,0.5f);
  }

  // Update is called once per frame
  void Update ()
  {
			//calculate and setit
          targetRotation = storedRotation+new Vector3(0f, -OrbitController.yVelocity*randomx*yRotationAxis.y, (OrbitController.xVelocity*randomy)*yRotationAxis.z);
          // The target shifts y by -yVelocity*randomx and z by xVelocity*randomy, each scaled by
          // yRotationAxis. A yVelocity of 0.5 with randomx 30 gives -15 degrees, and the default
          // axis leaves z at zero.
          cRotation = Vector3.SmoothDamp(cRotation,targetRotation,ref refVel,randomtime);
          transform.localEulerAngles = cRotation;
  }
}

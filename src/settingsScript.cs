/*
 * Turns mouse drags over sliders into Sound and Sfx volumes. While the button is held, FixedUpdate
 * raycasts from the cursor, and state waits (0), drags (1) or ignores the press (2) until release.
 * Each drag tick saves the value, moves the screw and updates every registered source.
 */
using UnityEngine;

public class settingsScript : MonoBehaviour {
	public screwScript soundScrew;
	public screwScript sfxScrew;

	BoxCollider soundBC;
	BoxCollider sfxBC;

	
	float minslidex;
	float maxslidex;

	public bool soundSetBool;

	public int state;
	
	LayerMask layerMask;

	float volume;

	public MouseClick mouseClick;

	string lastColliderName = string.Empty;
	// Use this for initialization
	void Start () {
		soundScrew.setFloatValue(StorageManager.Sound);
		sfxScrew.setFloatValue(StorageManager.Sfx);

		soundBC = soundScrew.gameObject.GetComponent<BoxCollider>();
		sfxBC = sfxScrew.gameObject.GetComponent<BoxCollider>();

		state = 0;

		// Masks out the Default and Ignore Raycast layers, so the ray only hits colliders on other
		// layers.
		layerMask = ~(1 << LayerMask.NameToLayer("Default")|1 << LayerMask.NameToLayer("Ignore Raycast"));

	}

	void hideSettings() {
		mouseClick.OnMouseDown();
		mouseClick.OnMouseUp();
	}

	void FixedUpdate () {
		// Releasing resets state to 0; a press that began on an "okText" collider and is still
		// over it closes the panel through mouseClick.
		if(!Input.GetMouseButton(0)) {
			state = 0;
			if(lastColliderName.Contains("okText"))
			{
				hideSettings();
			}
			lastColliderName = string.Empty;
		} else {
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			Debug.DrawRay(ray.origin, ray.direction * 100f, Color.red, 10f);
			RaycastHit hit;
			bool colliding = Physics.Raycast(ray, out hit, 100f, layerMask);
			if(state==0 && colliding)
			{
				lastColliderName = hit.collider.name;
				if(lastColliderName.Contains("sound"))
				{
					// The slider span is the screw's BoxCollider extent along x, offset by the
					// screw's local position.
					minslidex = soundScrew.gameObject.transform.localPosition.x + soundBC.center.x - soundBC.size.x / 2f;
					maxslidex = soundScrew.gameObject.transform.localPosition.x + soundBC.center.x + soundBC.size.x / 2f;

					soundSetBool = true;
				}
				else if(lastColliderName.Contains("sfx"))
				{
					minslidex = sfxScrew.gameObject.transform.localPosition.x + sfxBC.center.x - sfxBC.size.x / 2f;
					maxslidex = sfxScrew.gameObject.transform.localPosition.x + sfxBC.center.x + sfxBC.size.x / 2f;

					soundSetBool = false;
				}
			}
			// lastColliderName is cleared once the ray leaves the pressed collider, so releasing
			// elsewhere does not count as clicking okText.
			if(!colliding || colliding && lastColliderName != hit.collider.name)
			{
				lastColliderName = string.Empty;
			}
			switch (state) {
				case 0:
					if (colliding && !hit.collider.name.Contains("okText"))
					{
						
						// With a span of 0 to 2 the half-width is 1, so a hit at x = 1 gives 0.5;
						// the drag starts only if this first value is strictly between 0 and 1.
						volume = ((Camera.main.transform.parent.InverseTransformPoint (hit.point)).x-minslidex)/((maxslidex - minslidex) / 2f) - 0.5f;
						
						if(volume>0f && volume<1f) {
							state = 1;
						}
					} else {
						state = 2;
					}
					break;
				case 1:
					if(colliding && !hit.collider.name.Contains("okText")) {
						volume = Mathf.Clamp01(((Camera.main.transform.parent.InverseTransformPoint (hit.point)).x-minslidex)/((maxslidex - minslidex) / 2f) - 0.5f);
					} else {
						state = 2;
					}
					break;
			}
			if(soundSetBool && state == 1) {
				StorageManager.Sound = volume;
				soundScrew.setFloatValue(StorageManager.Sound);
				setVolumeManager.setAllSound(StorageManager.Sound);
			} else if(state == 1) {
				StorageManager.Sfx = volume;
				sfxScrew.setFloatValue(StorageManager.Sfx);
				setVolumeManager.setAllSfx(StorageManager.Sfx);
			}			

		}
		
	}
}

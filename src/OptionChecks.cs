/*
 * A settings check box for one option: shadows (on at first) or the battery saver (off at first).
 * Awake reads the saved state, shows it on the check mark and applies it; SettingsSolver calls it
 * so both options hold as the menu loads. A tap flips, saves and applies it; a release more than 5%
 * of the screen width from the press is a drag and leaves it. Shadows go through
 * QualitySettings.shadows; the battery saver lowers the frame rate from 60 to 30.
 */
using UnityEngine;

public class OptionChecks : MonoBehaviour {

	public enum Option { Shadows, BatterySaver };
	public Option option;
	public GameObject checkMark;

	private bool isOn;
	private Vector2 savedMouse;

	string PrefKey {
		get { return option == Option.Shadows ? "_shadows" : "_batterysaver"; }
	}

	public void Awake() {
		isOn = PlayerPrefs.GetInt(PrefKey, option == Option.Shadows ? 1 : 0) == 1;
		Apply();
	}

	void OnMouseDown() {
		savedMouse = Input.mousePosition;
	}

	void OnMouseUp() {
		if (Vector2.Distance(savedMouse,Input.mousePosition)> (Screen.width * 0.05f)) {
			return;
		}
		isOn = !isOn;
		PlayerPrefs.SetInt(PrefKey, isOn ? 1 : 0);
		Apply();
	}

	void Apply() {
		checkMark.SetActive(isOn);
		if (option == Option.Shadows) {
			QualitySettings.shadows = isOn ? ShadowQuality.All : ShadowQuality.Disable;
		} else {
			Application.targetFrameRate = isOn ? 30 : 60;
		}
	}
}

/*
 * From its own Awake, runs Awake on the shdw and btry OptionChecks.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SettingsSolver : MonoBehaviour {
	public OptionChecks shdw;
	public OptionChecks btry;

	void Awake(){
	shdw.Awake();
	btry.Awake();

	}
}

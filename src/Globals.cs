/*
 * Holds the static isAlreadyAuthenticated flag, which starts false.
 */
using UnityEngine;

public class Globals : MonoBehaviour {

	public static bool isAlreadyAuthenticated = false;
	
}

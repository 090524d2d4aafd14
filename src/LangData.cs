/*
 * Attaches a single public uid string to a game object.
 */
using UnityEngine;

public class LangData : MonoBehaviour
{

	public string uid;
	
}

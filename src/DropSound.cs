/*
 * Plays one random clip from dropsounds at full volume on each collision.
 */
using UnityEngine;

public class DropSound : MonoBehaviour {

	public AudioClip[] dropsounds;
	
	void OnCollisionEnter(Collision coll){
		GetComponent<AudioSource>().PlayOneShot(dropsounds[Random.Range(0, dropsounds.Length)], 1f);
	}
}

/*
 * Plays the impact clip through the AudioSource on its own object.
 */
using UnityEngine;

public class soundControll : MonoBehaviour {
	public AudioClip impact;

	public void collisionImpact()
	{
		GetComponent<AudioSource>().clip = impact;
		GetComponent<AudioSource>().Play();
	}
}

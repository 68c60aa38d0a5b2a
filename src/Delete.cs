/*
 * Destroys its object three seconds after start, or at once through deleteMe, and can play a
 * chosen clip.
 */
using UnityEngine;

public class delete : MonoBehaviour {
	public AudioClip[] audio;
	// Use this for initialization
	void Start () {
		Destroy (gameObject, 3);
	}
	
	public void deleteMe()
	{
		Destroy (gameObject);
	}
	public void coinSound (int soundtrack = 0)
	{
		GetComponent<AudioSource>().clip = audio[soundtrack];
		GetComponent<AudioSource>().Play();
	}
}

using UnityEngine;

public class AnimationControl : MonoBehaviour {
	public Animator[] animator;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void _animator()
	{
		for (int i = 0; i < animator.Length; i++) {
			// Plays the state named 1 on every assigned animator.
			animator[i].Play("1");
		}
	}
}

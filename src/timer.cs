using UnityEngine;

public class timer : MonoBehaviour {

	// The race's seconds left.
	public static float timeLeft = 60f;

	// Use this for initialization
	void Start () {
		timeLeft = 60f;
	}

	// Update is called once per frame
	void Update () {
		if (GamePlay.GameStart) {
			timeLeft -= Time.deltaTime;
			if (timeLeft <= 0) {
				GetComponent<GamePlay>().levelFailed();
			}
		}
	}
}

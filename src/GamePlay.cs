using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GamePlay : MonoBehaviour {

	// True while the race runs.
	public static bool GameStart;
	// The selected car counting from 1.
	public int CarNumber;
	public int coins;
	public int life = 100;
	public GameObject lastPostionObject;
	public Vector3 newPostion;
	public Vector3 newRotaion;
	public Text status;

	// Use this for initialization
	void Start () {
		CarNumber = PlayerPrefs.GetInt("car") + 1;
		GameStart = true;
		updateStatus();
	}

	public void updateStatus()
	{
		status.text = "Coins: " + coins + "  Life: " + life;
	}

	public void coinCollect(int amount)
	{
		coins += amount;
		updateStatus();
	}

	public void levelFailed()
	{
		GameStart = false;
		status.text = "Level failed";
	}

	public IEnumerator collisioneffect(float strength)
	{
		// The offset is taken back, so shakes that overlap all return.
		Transform cam = Camera.main.transform;
		Vector3 offset = Vector3.up * (strength * 0.01f);
		cam.localPosition += offset;
		yield return new WaitForSeconds(0.1f);
		cam.localPosition -= offset;
	}
}

using UnityEngine;

public class CountCoin : MonoBehaviour {

    int totalCoin;
    // Use this for initialization
    void Start () {
        // Only logs the number of tagged coins found at start; totalCoin is never filled.
        GameObject[] gos = GameObject.FindGameObjectsWithTag("coin");
        Debug.Log(gos.Length);
    }

    // Update is called once per frame
    void Update () {

    }
}

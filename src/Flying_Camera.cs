/*
 * Glides this object toward a mount transform, covering a fixed fraction of the remaining distance
 * and rotation each frame. The starting mount comes from a saved UI number, and setMount can
 * change it.
 */
using UnityEngine;

public class Flying_Camera : MonoBehaviour {

    public Transform currentMount;
    public int currentTarget;

    public Transform[] alltarget;
    public float speedFactor = 0.1f;


    // Use this for initialization
    void Start () {
        // Any value other than 1 or 2 keeps the mount assigned in the Inspector.
        currentTarget = PlayerPrefs.GetInt("UINumber");
        if (currentTarget == 1)
        {
            currentMount = alltarget[1];
        }
        else if (currentTarget == 2)
        {
            currentMount = alltarget[2];
        }
        Debug.Log(currentTarget);
    }
	
	// Update is called once per frame
	void Update () {
        transform.position = Vector3.Lerp(transform.position, currentMount.position, speedFactor);
        transform.rotation = Quaternion.Slerp(transform.rotation, currentMount.rotation, speedFactor);
    }
    public void setMount(Transform newMount)
    {
        Debug.Log(newMount.name);
        currentMount = newMount;
    }
}

/*
 * Applies the selected car's purchased upgrades to its CarController at start, then reports
 * rollovers, pickups, checkpoints, pedestrian hits and crashes to the scene's GamePlay object.
 * Start reads the car index and upgrade levels from PlayerPrefs and finds the GamePlay instance
 * that Update and the trigger and collision callbacks share. Checkpoint recording waits until
 * delayStart sets gamestart one second in.
 */
using System.Collections;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Vehicles.Car;
using UnityEngine;

public class CarGameplay : MonoBehaviour
{

    GamePlay player_State;
    bool carDown;
    bool gamestart;
    int currentPlayer;

    float acceleration, topSpeed, handling, fuelConsumption;
    float accelerationUpdate, topSpeedUpdate, handlingUpdate, fuelConsumptionUpdate;
    CarController carcontroller;
    /// <summary>
    /// Start fills the first three slots with the controller's unmodified torque, top speed and
    /// steer helper; the fourth keeps 1.
    /// </summary>
    private float[] carPerformanceMax = { 1F, 1F, 1F, 1F };

    // Use this for initialization
    void Start()
    {
        carcontroller = GetComponent<CarController>();
        gamestart = false;
        player_State = FindObjectOfType<GamePlay>();
        StartCoroutine(delayStart());
        currentPlayer = PlayerPrefs.GetInt("car");

        carPerformanceMax[0] = carcontroller.m_FullTorqueOverAllWheels;
        carPerformanceMax[1] = carcontroller.m_Topspeed;
        carPerformanceMax[2] = carcontroller.m_SteerHelper;
       
        // Sums four item levels for each of four categories under keys such as 3_shope_1_2 (car 3,
        // category 1, item 2); category 3 adds straight into handlingUpdate, which is normalised
        // in place below.
        for (int i = 1; i <= 4; i++)
        {
            for (int j = 1; j <= 4; j++)
            {
                // Values below -1 are skipped, while -1 itself is added; missing keys read as 0.
                if (PlayerPrefs.GetInt(currentPlayer + "_shope_" + i + "_" + j) >= -1)
                {
                    if (i == 1)
                        acceleration += PlayerPrefs.GetInt(currentPlayer + "_shope_" + i + "_" + j);
                    if (i == 2)
                        topSpeed += PlayerPrefs.GetInt(currentPlayer + "_shope_" + i + "_" + j);
                    if (i == 3)
                        handlingUpdate += PlayerPrefs.GetInt(currentPlayer + "_shope_" + i + "_" + j);
                    if (i == 4)
                    {
                        fuelConsumption += PlayerPrefs.GetInt(currentPlayer + "_shope_" + i + "_" + j);
                        Debug.Log(fuelConsumption);
                    }
                }
            }
        }




        float carMin;
        float carMax;


        carMin = 0f;
        carMax = 5f;

        // Maps each sum from the 0 to 5 range to a fraction with a floor of 0.1 and no upper cap,
        // so a sum of 3 gives 0.6 and a sum of 0 gives 0.1.
        accelerationUpdate = (((acceleration - carMin) / (carMax - carMin)) > 0.1f ? ((acceleration - carMin) / (carMax - carMin)) : 0.1f);
        topSpeedUpdate = (((topSpeed - carMin) / (carMax - carMin)) > 0.1f ? ((topSpeed - carMin) / (carMax - carMin)) : 0.1f);
        handlingUpdate = (((handlingUpdate - carMin) / (carMax - carMin)) > 0.1f ? ((handlingUpdate - carMin) / (carMax - carMin)) : 0.1f);
        fuelConsumptionUpdate = (((fuelConsumption - carMin) / (carMax - carMin)) > 0.1f ? ((fuelConsumption - carMin) / (carMax - carMin)) : 0.1f);

        Debug.Log(carcontroller.m_SteerHelper);
        // Each stat keeps half its base value and scales the other half by its fraction, so a
        // fraction of 0.6 yields 0.5 + 0.5 × 0.6 = 80% of the base.
        carcontroller.m_FullTorqueOverAllWheels = carcontroller.m_FullTorqueOverAllWheels/2f + (carcontroller.m_FullTorqueOverAllWheels/2f) * accelerationUpdate;
        carcontroller.m_ReverseTorque = (carcontroller.m_ReverseTorque / 2) + (carcontroller.m_ReverseTorque / 2) * accelerationUpdate;
        carcontroller.m_Topspeed = (carcontroller.m_Topspeed / 2) + (carcontroller.m_Topspeed / 2) * topSpeedUpdate;
        carcontroller.m_SteerHelper = (carcontroller.m_SteerHelper / 2) + (carcontroller.m_SteerHelper / 2) * handlingUpdate;
        Debug.Log(carcontroller.m_FullTorqueOverAllWheels + " " + accelerationUpdate);

}


    // Update is called once per frame
    void Update()
    {
        if (this.transform.eulerAngles.z < -80)
        {
            Debug.Log(this.transform.eulerAngles.z + " --");
        }
        // A roll between 80 and 280 degrees counts as the car lying on its side or roof; carDown
        // makes levelFailed fire only once.
        if (this.transform.eulerAngles.z > 80)
        {
            if (this.transform.eulerAngles.z < 280 && !carDown)
            {
                Debug.Log(this.transform.eulerAngles.z + " ++");
                carDown = true;
                player_State.levelFailed();
            }

        }
    }

    void OnTriggerEnter(Collider collider)
    {
        // The trigger is disabled at once so a pickup cannot be collected twice; its parent then
        // plays the jump animation and is destroyed two seconds later.
        if (collider.gameObject.tag == "coin" || collider.gameObject.tag == "timer" || collider.gameObject.tag == "health")
        {
            collider.gameObject.GetComponent<SphereCollider>().enabled = false;
            collider.gameObject.transform.parent.GetComponentInChildren<Animator>().SetBool("jump", true);
            Destroy(collider.gameObject.transform.parent.gameObject, 2f);
            if (collider.gameObject.tag == "coin")
            {
                player_State.coinCollect(10);
            }
            else if (collider.gameObject.tag == "timer")
            {
                Debug.Log("Timer");
                timer.timeLeft += 10f;
            }
            else
            {
                Debug.Log("Health");
                player_State.life += 10;
                player_State.updateStatus();
            }
        }
        // Checkpoints are ignored during the first second, until delayStart sets gamestart, so
        // spawning inside one does not record it.
        if (collider.gameObject.tag == "lastPosition" && gamestart)
        {
            Debug.Log(collider.gameObject.tag);
            player_State.lastPostionObject = collider.gameObject;
            player_State.newPostion = transform.position;
            player_State.newRotaion = transform.eulerAngles;
        }
        
        // A pedestrian hit stops its path following, plays its fall animation and fails the level.
        if (collider.gameObject.tag == "human")
        {
            collider.gameObject.transform.parent.GetComponent<PathFollow>().enabled = false;
            collider.gameObject.transform.parent.GetComponent<Animation>().CrossFade("fall_down");
            player_State.levelFailed();
        }
        // A railing gets a Rigidbody on first trigger contact, and the null check keeps it from
        // getting a second.
        if (collider.gameObject.tag == "railing" && collider.gameObject.GetComponent<Rigidbody>() == null)
        {
            collider.gameObject.AddComponent<Rigidbody>();
        }
    }
    void OnTriggerExit(Collider collider)
    {
    }
	void OnCollisionEnter(Collision collision) {
        // Collisions have no effect until GamePlay.GameStart is set.
        if (GamePlay.GameStart){
    
            if (collision.gameObject.tag == "collision" || collision.gameObject.tag == "railing")
            {
                Debug.Log("collision");
                if (collision.gameObject.tag == "railing")
                {
                    Destroy(collision.gameObject, 3f);
                }
                player_State.GetComponent<soundControll>().collisionImpact();
                // The effect, the 20-coin penalty and the vibration repeat once per contact point,
                // so a hit with three contacts costs 60 coins.
                foreach (ContactPoint contact in collision.contacts)
                {
                    StartCoroutine(player_State.collisioneffect(collision.relativeVelocity.magnitude * 3));
                    player_State.coinCollect(-20);
                    Handheld.Vibrate();
                }
                Handheld.Vibrate();
            }
            // AI cars trigger an effect scaled by ten instead of three, with no coin penalty.
            if(collision.gameObject.tag == "AI"){
                StartCoroutine(player_State.collisioneffect(collision.relativeVelocity.magnitude *10));
                Handheld.Vibrate();
            }
    }
	}
    /// <summary>
    /// Started from Start; after one second it lets checkpoints be recorded.
    /// </summary>
    public IEnumerator delayStart()
    {
        yield return new WaitForSeconds(1.0f);
        gamestart = true;

    }
}

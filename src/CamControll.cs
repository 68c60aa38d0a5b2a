/*
 * Cycles through a set of cameras when a UI object named cam is pressed, keeping one camera and
 * its audio listener enabled, and blocks the orbit camera's touch input from press to release.
 */
using UnityEngine;

public class CamControll : MonoBehaviour {

    [SerializeField] GameObject[] allCam;
    int currentCamera;
    [SerializeField] UnityStandardAssets.Cameras.SmoothCameraOrbit sco;
    [SerializeField] Transform[] camPostion;
    bool positionSettled;

	// Use this for initialization
	void Start () {
	
	}

    public void changeCamera(UnityEngine.EventSystems.BaseEventData bed)
    {
        if (bed.selectedObject.name == "cam")
        {
            currentCamera++;
            // Wraps the index, so with three cameras a value of 2 becomes 3 and then 0; it starts
            // at 0, so the first press selects index 1.
            currentCamera = currentCamera % allCam.Length;
            for (int i = 0; i < allCam.Length; i++)
            {
                if (currentCamera == i)
                {
                    allCam[i].GetComponent<AudioListener>().enabled = true;
                    allCam[i].GetComponent<Camera>().enabled = true;
                }
                else
                {
                    allCam[i].GetComponent<AudioListener>().enabled = false;
                    allCam[i].GetComponent<Camera>().enabled = false;

                }
            }
            // Runs once, the first time index 2 is reached, placing that camera at the mount
            // picked by GamePlay.CarNumber used as a 1-based index.
            if (!positionSettled && currentCamera == 2)
            {
                positionSettled = true;
                allCam[currentCamera].transform.localPosition = camPostion[GetComponent<GamePlay>().CarNumber - 1].transform.localPosition;
            }
               
        }
        // Set on every press, whichever object was selected; only changeCameraUp clears it.
        sco.ignoretouch = true;
    }
    public void changeCameraUp(UnityEngine.EventSystems.BaseEventData bed)
    {
  
        sco.ignoretouch = false;
    }
}

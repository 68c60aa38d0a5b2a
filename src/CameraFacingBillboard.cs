/*
 * Turns this object each frame to face the same way as the main camera, which is looked up one
 * second after start; until then Update does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour
{
    public Camera m_Camera;
    bool delay;

    private void Start()
    {
        StartCoroutine(delayStart());
    }

    void Update()
    {
        if (delay)
        {
            if (m_Camera == null)
            {
                return;
            }

            transform.LookAt(transform.position + m_Camera.transform.rotation * Vector3.forward, m_Camera.transform.rotation * Vector3.up);
        }
    }
    IEnumerator delayStart()
    {
        yield return new WaitForSeconds(1);
        m_Camera = Camera.main;
        delay = true;
    }
}

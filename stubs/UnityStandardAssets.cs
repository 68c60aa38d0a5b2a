// A stand-in for the parts of Unity's Standard Assets that the scripts call, which can't be had
// here: fields only; driving and orbiting are not rebuilt.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
}

namespace UnityStandardAssets.Vehicles.Car
{
	public class CarController : MonoBehaviour
	{
		public float m_FullTorqueOverAllWheels, m_ReverseTorque, m_Topspeed, m_SteerHelper;
	}
}

namespace UnityStandardAssets.Cameras
{
	public class SmoothCameraOrbit : MonoBehaviour
	{
		public bool ignoretouch;
	}
}

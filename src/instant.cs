using UnityEngine;

/// <summary>
/// Device options read by the weapons on each shot: the camera flash and the vibration.
/// </summary>
public class instant : MonoBehaviour {

	public static bool flash;
	public static bool vibrate;
}

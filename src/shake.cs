using UnityEngine;

/// <summary>
/// On the camera: when a weapon sets fire, shakes the camera for a short moment, then puts it back
/// where it stood.
/// </summary>
public class shake : MonoBehaviour {

	public static bool fire;
	public float duration = 0.2f;
	public float amount = 0.1f;
	float left;
	Vector3 home;

	void Update () {
		if (fire) {
			fire = false;
			// A shot during a shake keeps the place it started from.
			if (left <= 0f) {home = transform.localPosition;}
			left = duration;
		}
		if (left > 0f) {
			left -= Time.deltaTime;
			amount = -amount;
			transform.localPosition = left > 0f ? home + new Vector3(amount, amount, 0f) : home;
		}
	}
}

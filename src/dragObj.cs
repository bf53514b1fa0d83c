/*
 * Lets the player drag this object along its local X axis with the mouse, with Y and Z held at
 * zero. A press disables the Animator so it does not override the drag, and sets isOn. Dragging
 * below XlockMax clears isOn and sets BodyControl.pump, which allows a non-battOn gun to fire
 * again. A release re-enables the Animator.
 */
using UnityEngine;

[RequireComponent (typeof (BoxCollider))]

public class dragObj : MonoBehaviour {
	public static bool isOn = false;

	public float XlockMin;//!=!
	public float XlockMax;//!=!

	private Vector3 screenPoint;
	private Vector3 offset;
	private float lockedYPosition;
	Animator repet;//!=!

	void Start () {
			repet = GetComponent<Animator> (); //!=!
	}
		//Clamp the transform's coordinates to make sure they're inside our box
	void Update () {
		// Mathf.Clamp takes XlockMax as the lower bound and XlockMin as the upper bound, and it
		// runs every frame after any drag.
		transform.localPosition = new Vector3(
			Mathf.Clamp (transform.localPosition.x, XlockMax, XlockMin), 0, 0); //!=!
	}

	void OnMouseDown() {
		GameObject go = GameObject.Find("aud1");
		if( go != null){go.GetComponent<AudioSource>().Play();}
		isOn = true;
		GetComponent<Animator>().enabled = false;
		lockedYPosition = 0f;
		screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
		// The offset keeps the grab point under the cursor; only the mouse X is used, with the
		// screen Y fixed at lockedYPosition, so vertical mouse movement is ignored.
		offset = gameObject.transform.localPosition - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, lockedYPosition, screenPoint.z));
	}

	void OnMouseDrag () {
		Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, lockedYPosition, screenPoint.z);
		
		Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
		
		transform.localPosition = curPosition;
		if (transform.localPosition.x < XlockMax)//!=!
		{
			Debug.Log("Repetir XlockMax Start");//!=!
			isOn = false;
			BodyControl.pump= true;
		}
	}

	void OnMouseUp () {
		GameObject go = GameObject.Find("aud2");
		if( go != null){go.GetComponent<AudioSource>().Play();}
		GetComponent<Animator>().enabled = true;
		if (transform.localPosition.x < XlockMax+0.1f)//!=!
		{
			Debug.Log("Repetir XlockMax End");//!=!
		}
		
	}
}

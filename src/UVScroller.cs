using UnityEngine;

/// <summary>
/// Scrolls its renderer's texture each frame while enabled.
/// </summary>
public class UVScroller : MonoBehaviour {

	public Vector2 speed = new Vector2(0f, 0.5f);
	Vector2 offset;

	void Update () {
		offset = new Vector2(offset.x + speed.x * Time.deltaTime, offset.y + speed.y * Time.deltaTime);
		GetComponent<Renderer>().material.mainTextureOffset = offset;
	}
}

/*
 * An empty MonoBehaviour with no fields or methods, so attaching it adds no behavior.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameControl : MonoBehaviour {
}

/*
 * Flips the object between "Start" and "Stop" animation states on each click, playing a matching
 * sound from a scene object found by name.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(BoxCollider2D))]
public class thisPlay : MonoBehaviour
{
    bool thisOn = false;
    Animator AnimPlay;

    // Start is called before the first frame update
    void Start()
    {
        AnimPlay = GetComponent<Animator>();
        // Starts in the stopped state to match thisOn being false.
        AnimPlay.Play("Stop");
    }

    /// <summary>
    /// Unity calls this when a click lands on the required BoxCollider2D.
    /// </summary>
    void OnMouseDown()
    {
        Debug.Log("Play");      
        thisOn = !thisOn;
        if (thisOn)
        {
            AnimPlay.Play("Start");
            GameObject.Find("StartAud").GetComponent<AudioSource>().Play();
        }
        else
        {
            AnimPlay.Play("Stop");
            GameObject.Find("StopAud").GetComponent<AudioSource>().Play();
        }
    }
}

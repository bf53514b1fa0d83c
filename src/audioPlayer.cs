/*
 * Plays a clip when an object with a given name enters this object's trigger collider. Start adds
 * a fresh AudioSource, replacing any myAudio set in the inspector, and the Q, W and E keys choose
 * which clip the next play uses.
 */
using UnityEngine;
 
public class audioPlayer : MonoBehaviour
{
    public AudioSource myAudio;
    public AudioClip sound1;
    public AudioClip sound2;
    public AudioClip sound3;
    
    void Start()
    {
        //add AudioSource component
        myAudio = gameObject.AddComponent<AudioSource>();
        myAudio.playOnAwake = false;
				myAudio.clip = sound1;
    }
    
    void OnTriggerEnter(Collider trigger)
    {
        // The collider is matched by its object name, so only an object with exactly that name
        // starts the sound.
        if(trigger.name == "First Person Controller")
        {
            print ("collision with player");
            myAudio.Play ();
        }
    }
    
    
    void Update()
    {
        //press key to change sound
        if(Input.GetKeyDown("q"))
        {
            myAudio.clip = sound1;
        }
        
        if(Input.GetKeyDown("w"))
        {
            myAudio.clip = sound2;
        }
        
        if(Input.GetKeyDown("e"))
        {
            myAudio.clip = sound3;
        }
    }
}

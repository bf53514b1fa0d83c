/*
 * Runs a one-shot launcher. Clicks are raycast into the scene and matched by object name to the
 * trigger, button or shell part. Tapping the shell sets load. Tapping the trigger animates it and
 * plays its sound, and if loaded starts shoot, which spends the load, calls opt for device flash
 * and vibration, emits one effShoot particle, plays the shell animation and sound, sets
 * shake.fire, and returns the shell to idle after 0.6 s. Start caches the Animators and
 * AudioSources that every click handler uses.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class BazControl : MonoBehaviour {

	public GameObject _trigger;
	public GameObject _button;
	public GameObject _shell;
	public AudioClip audioTrigger;
	public AudioClip audioButton;
	public AudioClip audioShell;
	AudioSource magazineAudio;
	AudioSource buttonAudio;
	AudioSource triggerAudio;
	AudioSource shellAudio;
	Animator aaShell;
	Animator aaTrigger;
	Animator aaButton;
	public ParticleSystem effShoot;
	bool buttonOn;
	bool load;
	
	void Start () {
		triggerAudio = _trigger.GetComponent<AudioSource>();
		triggerAudio.clip = audioTrigger;
		shellAudio = _shell.GetComponent<AudioSource>();
		shellAudio.clip = audioShell;
		aaTrigger = _trigger.GetComponent<Animator>();
		aaButton = _button.GetComponent<Animator>(); 
		aaShell = _shell.GetComponent<Animator>();
	}
	
	void Update() {
		if(Input.GetMouseButtonDown(0)) {
			Ray cameraRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(cameraRay, out hit)) {
				if(hit.collider.gameObject.name == _trigger.name) {
					Trigger();
				}
				if(hit.collider.gameObject.name == _button.name) {
					Button();
				}
				if(hit.collider.gameObject.name == _shell.name) {
					Load();
				}
			}
		}
		
		if (Input.GetMouseButtonUp(0)) {
			aaTrigger.Play("Stop");
		}
	}
	
	
	void Trigger () {
		aaTrigger.Play("Start");
		triggerAudio.Play (); 
		if (load) {
			StartCoroutine("shoot");
		}
	}
	
	IEnumerator shoot () {
		// load is cleared before the first yield, so another trigger tap during the 0.6 s wait
		// fires nothing until the shell is tapped again.
		load = false;
		opt();
		if (effShoot != null) {
			effShoot.Emit(1);
		}
		aaShell.Play("Start");
		shellAudio.Play();
		shake.fire = true;
		yield return new WaitForSeconds(0.6f);
		aaShell.Play("iddle");
	}
	
	void Button () {
		buttonOn = true;
		aaButton.Play ("Start");
	}
	
	void Load () {
		load = true;
		aaShell.Play ("load");
	}
	
	void opt(){

		//flash
		if (instant.flash) {//flash
			Debug.Log( "Flash" );//flash
			// In the editor only the log runs; on a device the current Unity activity's Flash
			// method is called with an empty string.
			if (!Application.isEditor) {//flash
				using(AndroidJavaClass javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {//flash
					using(AndroidJavaObject currentActivity = javaClass.GetStatic<AndroidJavaObject>("currentActivity")) {//flash
						currentActivity.Call( "Flash", string.Empty );//flash
					}//flash
				}//flash
			}//flash
		}//flash

		//vibrate
		if (instant.vibrate) {//vibrate
			Debug.Log( "Vibrate" );//vibrate
			if (!Application.isEditor) {//vibrate
				using(AndroidJavaClass javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {//vibrate
					using(AndroidJavaObject currentActivity = javaClass.GetStatic<AndroidJavaObject>("currentActivity")) {//vibrate
						currentActivity.Call( "Vibrate", string.Empty );//vibrate
					}//vibrate
				}//vibrate
			}//vibrate
		}//vibrate
	}
}

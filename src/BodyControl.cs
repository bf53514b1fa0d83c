/*
 * Drives a tappable gun. A mouse click is raycast into the scene, and hitting the trigger, reload
 * button or rotate part runs Trigger, Button or LockRotate. A shot fires only when all of these
 * hold: bullets remain, magazineOn is false, LockBoo is off, no earlier shot is pending
 * (recoilOn), and, without battOn, pump is true. Each shot runs shoot, which lowers bulletNum and
 * calls Recoil again after fireRate/2 to free the next shot. Button reloads in one of four styles
 * chosen by battOn, Spell and bottle, and calls reklamaStart, which compares the shots counted in
 * opt against four magazines.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class BodyControl : MonoBehaviour {

	/// <summary>
	/// Capacity from the inspector; Start copies it into the static FullNum and bulletNum, which
	/// every instance shares.
	/// </summary>
	public int bulletFullNum;
	public static int FullNum;
	/// <summary>
	/// shoot lowers this by one per shot and every reload path resets it to bulletFullNum.
	/// </summary>
	public static int bulletNum;
	public GameObject _magazine;
	public GameObject _laserBm;
	public GameObject _trigger;
	public GameObject _recoil;
	public GameObject _button;
	public GameObject _rotate;
	public GameObject _pump;
	public AudioClip audioTrigger;
	public AudioClip audioMagazine;
	public AudioClip audioMagazineClose;
	public AudioClip audioRecoil;
	public AudioClip audioLock;
	public AudioClip audioShoot;
	AudioSource magazineAudio;
	AudioSource triggerAudio;
	AudioSource recoilAudio;
	AudioSource pumpAudio;
	AudioSource shootAudio;
	AudioSource LockAudio;
	Animator aaMagazine;
	Animator aaTrigger;
	Animator aaRecoil;
	Animator aaRotate;
	public ParticleSystem effShoot;
	public ParticleSystem effShell;
	public bool bottle;
	public GameObject JSc;
	public bool battOn;
	public bool pumpa;
	/// <summary>
	/// Shot gate used when battOn is false; Magazine clears it on eject, and dragObj sets it again
	/// once its slide is pulled below XlockMax.
	/// </summary>
	public static bool pump;
	/// <summary>
	/// Set by a trigger tap and cleared by any mouse release; rafal keeps firing only while it is
	/// true.
	/// </summary>
	bool triggerOn;
	bool recoilOn;
	public float fireRate;
	float minus;
	bool magazineOn;
	public bool Spell;
	public MonoBehaviour someJS;
	public Component setup;
	public GameObject canister;
	/// <summary>
	/// While true, neither Trigger nor rafal fires; LockRotate flips it.
	/// </summary>
	bool LockBoo;
	/// <summary>
	/// liquidAlpha and spellShade start at 1, fall by 0.1 per shot, and are reset to 1 by a bottle
	/// or spell reload.
	/// </summary>
	float liquidAlpha = 1f;
	float spellShade = 1f;
	public bool rafalIsOn;
	public float rafalRate = 0.2f;
	int countreklama;
	/// <summary>
	/// Shots fired since reklamaStart last reached its threshold; opt raises it.
	/// </summary>
	int count;
	// Use this for initialization
	void Start() {
		FullNum = bulletFullNum;
		bulletNum = bulletFullNum;
		//if spellbg
		if (JSc != null) {
			someJS = JSc.GetComponent("UVScroller") as MonoBehaviour;
		}
		//if spellbg
		if (_laserBm != null){_laserBm.SetActive(false);}
		magazineAudio = _magazine.GetComponent<AudioSource>();
		magazineAudio.clip = audioMagazine;
		shootAudio = GetComponent<AudioSource>();
		shootAudio.clip = audioShoot;
		triggerAudio = _trigger.GetComponent<AudioSource>();
		triggerAudio.clip = audioTrigger;
        recoilAudio = _recoil.GetComponent<AudioSource>();
        recoilAudio.clip = audioRecoil;
        
        aaMagazine = _magazine.GetComponent<Animator>();
        aaTrigger = _trigger.GetComponent<Animator>();
		aaRecoil = _recoil.GetComponent<Animator>();
		
		if(_rotate != null){
			LockAudio = _rotate.GetComponent<AudioSource>();
			LockAudio.clip = audioLock;
			aaRotate = _rotate.GetComponent<Animator>();
			LockRotate();
		}
		
        // For a plain magazine gun, Magazine flips magazineOn from false to true and plays
        // MagazineOut. With magazineOn forced true just below, such a gun cannot fire until Button
        // runs Magazine again to insert and refill.
        if (!bottle && !Spell) {
        Magazine ();
      }
      else{
        
      }
		// This runs after Magazine, which cleared pump, so no pump pull is needed before the first
		// shot.
		pump = true;
        magazineOn = true;
        triggerOn = false;
		
		// repetir plays one pump cycle and, for bottle and Spell guns, clears magazineOn about 0.6
		// s after start so they can fire without a reload.
		StartCoroutine ("repetir");
		// With battOn, Baterija also runs a full reload now, holding magazineOn true for about
		// 1.05 s.
		if(battOn){StartCoroutine("Baterija");}
    }

	IEnumerator repetir () {
		yield return new WaitForSeconds (0.2f);
		// Sounds are found by object name on each run; if no such object exists, the sound is
		// skipped.
		GameObject goAud1 = GameObject.Find("aud1");
		if( goAud1 != null){goAud1.GetComponent<AudioSource>().Play();}
		aaRecoil.Play ("Start");
		yield return new WaitForSeconds (0.2f);
		GameObject goAud2 = GameObject.Find("aud2");
		if( goAud2 != null){goAud2.GetComponent<AudioSource>().Play();}
		aaRecoil.Play ("Stop");
		yield return new WaitForSeconds (0.2f);
		pump= true;
		if(bottle){magazineOn=false;}
		if(Spell){magazineOn=false;}
	}
	
	void Update() {
		if(Input.GetMouseButtonDown(0)) {
			Ray cameraRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(cameraRay, out hit)) {
				// Hits are matched by name, not by reference, and the three checks are
				// independent; the trigger sound plays even when no shot follows.
				if(hit.collider.gameObject.name == _trigger.name) {
					triggerAudio.Play();
					Trigger();
				}
				if(hit.collider.gameObject.name == _button.name) {
					Button();
				}
				if(_rotate != null && hit.collider.gameObject.name == _rotate.name) {
					LockRotate();
				}
			}
		}
		
		// A release anywhere ends triggerOn and so stops a running burst.
		if (Input.GetMouseButtonUp(0)) {
			triggerOn = false;
			aaTrigger.Play("Stop");
		}
		// With pumpa set, pump is forced true every frame, so pumping never blocks a shot.
		if(pumpa){pump = true;}
	}
	
	void Trigger () {
		triggerOn = true;
		aaTrigger.Play("Start");
		// Without battOn a single shot also needs pump, while a burst starts unchecked and rafal
		// tests the conditions on each tick. With battOn, pump is ignored and the conditions are
		// tested once before the burst starts.
		if (!battOn) {
			if(!rafalIsOn){
				if (bulletNum > 0 && magazineOn==false && LockBoo==false && pump && !recoilOn) {
					Recoil ();
				}
			} else{
				StartCoroutine("rafal");
			}
		} else {
			if (bulletNum > 0  && magazineOn==false && LockBoo==false) {
				if(!rafalIsOn){
					if(!recoilOn){Recoil();}
				}
				else{
					StartCoroutine("rafal");
				}
			} 
		}
		
	}
	
	void Recoil () {
		// Recoil alternates: the call from Trigger starts a shot and the call from shoot after
		// fireRate/2 resets the slide; a tap or burst tick while a shot is pending fires nothing.
		recoilOn = !recoilOn;
		if (recoilOn) {
			recoilAudio.Play ();
			aaRecoil.Play ("Start");
			StartCoroutine("shoot");
		}
		else {
			recoilAudio.Play ();
			aaRecoil.Play ("Stop");
		}
	}
	
	IEnumerator shoot () {
		if (effShoot != null) {
			effShoot.Emit(1);
		}
		shake.fire = true;
		shootAudio.Play();

		//optionals of device
		opt ();
		
		// Each shot starts only when bulletNum > 0 and lowers it before its first yield, so shots
		// from this class never take it below zero.
		bulletNum--;

		// On the last bullet with battOn, the battery sprite blinks for about 7.2 s (0.5 + 0.2 +
		// 13 × 0.5). recoilOn stays true during the blink, so the laser, slide reset and shell
		// particle only come after it.
		if(bulletNum==0 ){
			if(battOn){
				GameObject go = GameObject.Find("Baterija full");
				if(go != null ){
					go.GetComponent<SpriteRenderer>().enabled = false;
					yield return new WaitForSeconds(0.5f);
					go.GetComponent<SpriteRenderer>().enabled = true;
					yield return new WaitForSeconds(0.2f);
					go.GetComponent<SpriteRenderer>().enabled = false;
					yield return new WaitForSeconds(0.5f);
					go.GetComponent<SpriteRenderer>().enabled = true;
					yield return new WaitForSeconds(0.5f);
					go.GetComponent<SpriteRenderer>().enabled = false;
					yield return new WaitForSeconds(0.5f);
					go.GetComponent<SpriteRenderer>().enabled = true;
					yield return new WaitForSeconds(0.5f);
					go.GetComponent<SpriteRenderer>().enabled = false;
					yield return new WaitForSeconds(0.5f);
					go.GetComponent<SpriteRenderer>().enabled = true;
					yield return new WaitForSeconds(0.5f);
					go.GetComponent<SpriteRenderer>().enabled = false;
					yield return new WaitForSeconds(0.5f);
					go.GetComponent<SpriteRenderer>().enabled = true;
					yield return new WaitForSeconds(0.5f);
					go.GetComponent<SpriteRenderer>().enabled = false;
					yield return new WaitForSeconds(0.5f);
					go.GetComponent<SpriteRenderer>().enabled = true;
					yield return new WaitForSeconds(0.5f);
					go.GetComponent<SpriteRenderer>().enabled = false;
					yield return new WaitForSeconds(0.5f);
					go.GetComponent<SpriteRenderer>().enabled = true;
					yield return new WaitForSeconds(0.5f);
					go.GetComponent<SpriteRenderer>().enabled = false;
					yield return new WaitForSeconds(0.5f);
				}
			}
			// The component fetched from JSc in Start is disabled when the gun is empty; SpellCo
			// and BottleCo enable it again.
			if(someJS != null){
				someJS.enabled = false;
			}
		}
		if(_laserBm != null){
			StartCoroutine("laser");
		}
		
		// The next shot is freed half of fireRate after firing; for example, fireRate 0.4 allows
		// at most one shot every 0.2 s.
		yield return new WaitForSeconds(fireRate/2f);
		
		Recoil();
		if (effShell != null) {
			effShell.Emit(1);
		}
		
		if(Spell){
			// Red stays at 1 while green and blue drop by 0.1 per shot, tinting the magazine;
			// after 3 shots the color is about (1, 0.7, 0.7).
			spellShade = spellShade-0.1f;
			_magazine.GetComponent<Renderer>().material.color = new Color(1f,spellShade,spellShade,1f);
		}
		
		if(canister != null){
			// The alpha is tracked as liquidAlpha but applied to JSc's material, fading it by 0.1
			// per shot.
			liquidAlpha = liquidAlpha-0.1f;
			JSc.GetComponent<Renderer>().material.color = new Color(1f,1f,1f,liquidAlpha);
		}
	}
	
	void Magazine () {
		// One call ejects the magazine (magazineOn true, pump false); the next call inserts it and
		// refills bulletNum.
		magazineOn = !magazineOn;
		if (magazineOn) {
			_button.GetComponent<SpriteRenderer>().color = Color.gray;
			aaMagazine.speed = 1f;
			aaMagazine.Play ("MagazineOut");
			pump = false;
		}
		else {
			bulletNum = bulletFullNum;
			_button.GetComponent<SpriteRenderer>().color = Color.white;
			aaMagazine.Play ("MagazineIn");
			magazineAudio.clip = audioMagazineClose;
			magazineAudio.Play();
		}
	}
	
	void Button () {
		// Stops every running coroutine on this object, including a burst, the pump cycle or a
		// pending slide reset, so recoilOn is cleared and the next trigger tap starts a shot.
		StopAllCoroutines();
		recoilOn = false;
		magazineAudio.clip = audioMagazine;
       	magazineAudio.Play();
		// Every branch calls reklamaStart before starting its reload style.
		if(!battOn){
			if(Spell){
				reklamaStart();
				StartCoroutine ("SpellCo");
			}
			else if(bottle){
				reklamaStart();
				StartCoroutine ("BottleCo");
			}
			else{
				reklamaStart();
				Magazine ();
			}
		}
		else{
			reklamaStart();
			StartCoroutine("Baterija");
		}
	}

  IEnumerator SpellCo(){
    // A refill runs only when magazineOn was false. If it was already true, the call just flips it
    // back to false and ends, leaving bulletNum as it is.
    magazineOn = !magazineOn;
		if (magazineOn) {
			_button.GetComponent<SpriteRenderer>().color = Color.gray;
			aaMagazine.speed = 1f;
      aaMagazine.Play ("Start");
      bulletNum = bulletFullNum;
      pump = false;
      yield return new WaitForSeconds(0.5f);
      if(someJS != null){
				someJS.enabled = true;
			} 
			spellShade = 1f;
      _magazine.GetComponent<Renderer>().material.color = new Color(1f,spellShade,spellShade,1f);
      _button.GetComponent<SpriteRenderer>().color = Color.white;
      aaMagazine.Play ("iddle");
      // magazineOn is cleared 0.5 s in, before the close sound, so shots can fire during the final
      // 0.5 s.
      magazineOn= false;
      yield return new WaitForSeconds(0.5f);
      magazineAudio.clip = audioMagazineClose;
			magazineAudio.Play();
		}
  }
  
  IEnumerator BottleCo(){
    // Works like SpellCo, but refills after 0.55 s, restores JSc, the canister sprite and
    // liquidAlpha, and keeps magazineOn true until the closing sound about 1.05 s in.
    magazineOn = !magazineOn;
		if (magazineOn) {
			_button.GetComponent<SpriteRenderer>().color = Color.gray;
			aaMagazine.speed = 1f;
      aaMagazine.Play ("Start");
      bulletNum = bulletFullNum;
      pump = false;
      yield return new WaitForSeconds(0.55f);
      _button.GetComponent<SpriteRenderer>().color = Color.white;
      aaMagazine.Play ("iddle");
      JSc.GetComponent<Renderer>().material.color = Color.white;
      if(canister != null){liquidAlpha = 1f;
			canister.GetComponent<SpriteRenderer>().color = Color.white;}
            if(someJS != null){
				someJS.enabled = true;
			} 
      yield return new WaitForSeconds(0.5f);
      magazineOn= false;
      magazineAudio.clip = audioMagazineClose;
			magazineAudio.Play();
		}
  }
 
  IEnumerator laser () {
    _laserBm.SetActive(true);
    // The beam fades in from alpha 0 by 0.1 every 0.01 s, holds for 0.05 s, fades out the same
    // way, then is hidden. Each shot that reaches this point starts its own fade.
    float laserAlpha = 0f;
    _laserBm.GetComponent<Renderer>().material.color = new Color(1f,1f,1f,laserAlpha);
    yield return new WaitForSeconds(0.1f); 
    while(laserAlpha<1f){
      laserAlpha = laserAlpha+0.1f;
      laserAlpha= Mathf.Clamp(laserAlpha,0f,1f); 
      _laserBm.GetComponent<Renderer>().material.color = new Color(1f,1f,1f,laserAlpha);
      yield return new WaitForSeconds(0.01f); 
    }
      yield return new WaitForSeconds(0.05f); 
    while(laserAlpha>0){
      laserAlpha = laserAlpha-0.1f;
      _laserBm.GetComponent<Renderer>().material.color = new Color(1f,1f,1f,laserAlpha);
      yield return new WaitForSeconds(0.01f); 
    }
    _laserBm.SetActive(false);
  }
  
  /// <summary>
  /// Start calls this once when _rotate is set, so such a gun starts locked until the rotate part
  /// is tapped.
  /// </summary>
  void LockRotate(){
		LockBoo = !LockBoo;
		LockAudio.Play();
    if(LockBoo){
			aaRotate.Play("Lock");
    }
    else{
			aaRotate.Play("UnLock");
    }
  }
  
  void opt(){
		count++;
		//flash
		if (instant.flash) {//flash
			Debug.Log( "Flash" );//flash
			// In the editor only the log runs; on a device the current Unity activity's Flash
			// method is called through Unity's Java bridge.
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
	
	IEnumerator rafal (){
		// Ticks every rafalRate seconds while the trigger is held, and a tick that finds recoilOn
		// still true skips. For example, with rafalRate 0.2 and fireRate 0.6 the slide resets 0.3
		// s after a shot, so the 0.2 s tick skips and the 0.4 s tick fires, giving one shot per
		// 0.4 s.
		while (triggerOn) {
			if (!battOn) {
				if (bulletNum > 0 && magazineOn==false && LockBoo==false && pump && !recoilOn) {
					Recoil ();
				}
				yield return new WaitForSeconds (rafalRate);
			} else {
				if (bulletNum > 0  && magazineOn==false && LockBoo==false && !recoilOn) {
					Recoil ();
				}
				yield return new WaitForSeconds (rafalRate);
			}
		}
	}
	
	IEnumerator Baterija(){
		// magazineOn stays true for the whole reload, 0.85 s until the refill plus 0.2 s, with the
		// battery sprite hidden until the refill.
		magazineOn = true;
		GameObject go = GameObject.Find("Baterija full");
		if(go != null ){
			go.GetComponent<SpriteRenderer>().enabled = false;
		}
		_button.GetComponent<SpriteRenderer>().color = Color.gray;
		aaMagazine.speed = 1f;
		aaMagazine.Play ("MagazineOut");
		pump = false;
		yield return new WaitForSeconds (0.85f);
		bulletNum = bulletFullNum;
		_button.GetComponent<SpriteRenderer>().color = Color.white;
		aaMagazine.Play ("MagazineIn");
		magazineAudio.clip = audioMagazineClose;
		magazineAudio.Play();
		if(go != null ){
			go.GetComponent<SpriteRenderer>().enabled = true;
		}
		yield return new WaitForSeconds (0.2f);
		magazineOn = false;
		// This call comes on top of the one Button makes before starting this reload.
		reklamaStart();
	}

	void reklamaStart(){
		countreklama++;
		// The call passes once the shots counted by opt reach four magazines, so bulletFullNum 10
		// needs 40 shots; both counters then reset to 0. With bulletFullNum 0, every call passes.
		if(count>=bulletFullNum*4){
		Debug.Log("REKLAMA reklama_Home_NoAdmob");//reklama
		countreklama=0;//reklama
		count = 0;//reklama
		// In the editor only the log runs; on a device the current activity's method named in the
		// string is called.
		if (!Application.isEditor) {//reklama
			using(AndroidJavaClass javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {//reklama
				using(AndroidJavaObject currentActivity = javaClass.GetStatic<AndroidJavaObject>("currentActivity")) {//reklama
					currentActivity.Call( "reklama_Home_NoAdmob", string.Empty );//reklama
				}//reklama
			}//reklama
		}//reklama
		}
	}
	
}

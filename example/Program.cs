// The player's part: builds one scene of the game's scripts on the Unity stand-in, wired as the
// inspector would, and runs it on the commands read from standard input, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Example {

	/// <summary>
	/// Each name is a public bool field of BodyControl, found by reflection in Build, so the
	/// spelling and case must match the field exactly.
	/// </summary>
	static readonly string[] bodyFlags = { "bottle", "battOn", "Spell", "pumpa", "rafalIsOn" };
	static readonly Dictionary<string, GameObject> scene = new Dictionary<string, GameObject>();
	/// <summary>
	/// Every simulated frame advances time by 0.02 s, so "wait 0.3" runs Math.Round(0.3 / 0.02) =
	/// 15 frames.
	/// </summary>
	const float frame = 0.02f;

	static int Main(string[] args) {
		// A failed Build returns exit code 1 before any input is read.
		if (!Build(args)) {return 1;}
		for (string line; (line = Console.ReadLine()) != null;) {Run(line);}
		return 0;
	}

	/// <summary>
	/// Builds the scene; each argument sets a bool of BodyControl or instant, or adds the laser.
	/// </summary>
	public static bool Build(params string[] args) {
		// Invariant culture lets float.Parse accept "0.5" and makes Vector3 and Color print with a
		// dot whatever the machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// The first unknown argument is reported, and Build stops before it clears or builds
		// anything.
		foreach (var a in args.Where(a => !bodyFlags.Contains(a) && a != "flash" && a != "vibrate" && a != "laser")) {
			Console.WriteLine("unknown argument: " + a);
			return false;
		}
		// Player.Clear drops the previous GameObjects, coroutines and input; without it the old
		// objects would still get Start and Update and could be hit by clicks.
		Player.Clear();
		scene.Clear();
		// These are static fields, so every Build sets them, to false when the argument is absent,
		// and nothing carries over from the last scene.
		instant.flash = args.Contains("flash");
		instant.vibrate = args.Contains("vibrate");

		Make<Camera, shake, GameControl>("Main Camera");

		var gun = Make<BodyControl, AudioSource>("Body").GetComponent<BodyControl>();
		gun.bulletFullNum = 3;
		gun.fireRate = 0.2f;
		// GetField(a) finds the public field with the argument's exact name, and SetValue turns it
		// on.
		foreach (var a in args.Where(bodyFlags.Contains)) {typeof(BodyControl).GetField(a).SetValue(gun, true);}
		gun.effShoot = Make<ParticleSystem>("Muzzle").GetComponent<ParticleSystem>();
		gun.effShell = Make<ParticleSystem>("Shell").GetComponent<ParticleSystem>();
		gun._magazine = Make<Animator, AudioSource, Renderer>("Magazine");
		// Each box is 1 by 1 around its position, so the click "down 2 2" lands on Trigger and
		// "down 4 2" on Button.
		gun._trigger = Make<Animator, AudioSource, BoxCollider>("Trigger", 2, 2);
		gun._recoil = Make<Animator, AudioSource>("Recoil");
		gun._button = Make<SpriteRenderer, BoxCollider>("Button", 4, 2);
		gun._rotate = Make<Animator, AudioSource, BoxCollider>("Rotate", 6, 2);
		gun.JSc = Make<Renderer, UVScroller>("Liquid");
		gun.canister = Make<SpriteRenderer>("Canister");
		// Without "laser", _laserBm is left unset.
		if (args.Contains("laser")) {gun._laserBm = Make<Renderer>("Laser");}
		Make<AudioSource>("aud1");
		Make<AudioSource>("aud2");
		Make<SpriteRenderer>("Baterija full");

		// The slide rests at x 0 and is pulled back to -1.
		var slide = Make<dragObj, Animator, BoxCollider>("Slide").GetComponent<dragObj>();
		slide.XlockMin = 0f;
		slide.XlockMax = -1f;

		var baz = Make<BazControl>("Baz").GetComponent<BazControl>();
		baz._trigger = Make<Animator, AudioSource, BoxCollider>("BazTrigger", 2, 4);
		baz._button = Make<Animator, BoxCollider>("BazButton", 4, 4);
		baz._shell = Make<Animator, AudioSource, BoxCollider>("BazShell", 6, 4);
		baz.effShoot = Make<ParticleSystem>("BazMuzzle").GetComponent<ParticleSystem>();

		Make<thisPlay, Animator, BoxCollider2D>("Play", 2, 6);
		Make<AudioSource>("StartAud");
		Make<AudioSource>("StopAud");

		// As a trigger, Zone gets OnTriggerEnter from Player.Frame when another active BoxCollider
		// overlaps it; the controller at x 20 starts outside and is moved in with "put".
		Make<audioPlayer, BoxCollider>("Zone", 10, 0).GetComponent<BoxCollider>().isTrigger = true;
		Make<BoxCollider>("First Person Controller", 20, 0);

		// Prints every clickable object with its position, so a user knows where to press.
		foreach (var go in scene.Values.Where(g => g.GetComponent<BoxCollider>() != null || g.GetComponent<BoxCollider2D>() != null)) {
			Console.WriteLine(go.name + " " + go.transform.position);
		}
		return true;
	}

	/// <summary>
	/// Runs one command: down X Y, move X Y, up, key K, wait S, put NAME X Y Z or show NAME.
	/// </summary>
	public static void Run(string line) {
		// Repeated spaces give no empty words; an empty line gives none at all, so FirstOrDefault
		// is null and the default branch prints "can't read".
		var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (w.FirstOrDefault()) {
				case "down": case "move":
					Input.mousePosition = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0f);
					// "move" only moves the pointer; while the button is held, the frame sends
					// OnMouseDrag to the object first pressed.
					if (w[0] == "down") {Input.Press(true);}
					Player.Frame(frame);
					break;
				case "up": Input.Press(false); Player.Frame(frame); break;
				case "key": Input.Key(w[1]); Player.Frame(frame); break;
				case "wait":
					for (int i = (int)Math.Round(float.Parse(w[1]) / frame); i > 0; i--) {Player.Frame(frame);}
					break;
				case "put":
					// w[1..^3] takes the words between "put" and the three coordinates, so names
					// with spaces such as "First Person Controller" work.
					Find(w[1..^3]).transform.position = new Vector3(float.Parse(w[^3]), float.Parse(w[^2]), float.Parse(w[^1]));
					Player.Frame(frame);
					break;
				case "show": Show(Find(w[1..])); break;
				default: Console.WriteLine("can't read: " + line); break;
			}
		}
		catch (KeyNotFoundException e) {Console.WriteLine(e.Message);}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentOutOfRangeException) {
			Console.WriteLine("can't read: " + line);
		}
	}

	static GameObject Find(string[] words) {
		var name = string.Join(" ", words);
		// Looks up the local map, which also finds inactive objects, unlike GameObject.Find.
		return scene.TryGetValue(name, out var go) ? go : throw new KeyNotFoundException("no object named " + name);
	}

	static void Show(GameObject go) {
		Console.WriteLine($"{go.name} at {go.transform.position}, active {go.activeSelf}");
		foreach (var r in go.GetComponents<Renderer>()) {
			// SpriteRenderer keeps its own color apart from material.color, so each kind shows the
			// field it uses.
			Console.WriteLine($"  {r.GetType().Name} enabled {r.enabled}, color {(r is SpriteRenderer s ? s.color : r.material.color)}");
		}
		foreach (var b in go.GetComponents<Behaviour>()) {
			Console.WriteLine($"  {b.GetType().Name} enabled {b.enabled}" + (b is Animator a ? ", state " + a.state : ""));
		}
	}

	/// <summary>
	/// The overloads chain, so components are added in type-argument order and GetComponent returns
	/// the first one that matches.
	/// </summary>
	static GameObject Make<A>(string name, float x = 0f, float y = 0f) where A : Component, new() {
		var go = new GameObject(name);
		go.transform.position = new Vector3(x, y, 0f);
		scene[name] = go;
		Add<A>(go);
		return go;
	}

	static GameObject Make<A, B>(string name, float x = 0f, float y = 0f) where A : Component, new() where B : Component, new() {
		var go = Make<A>(name, x, y);
		Add<B>(go);
		return go;
	}

	static GameObject Make<A, B, C>(string name, float x = 0f, float y = 0f) where A : Component, new() where B : Component, new() where C : Component, new() {
		var go = Make<A, B>(name, x, y);
		Add<C>(go);
		return go;
	}

	/// <summary>Adds a component; a script gets each of its AudioClips, named after its field.</summary>
	static void Add<T>(GameObject go) where T : Component, new() {
		var c = go.AddComponent<T>();
		// Only scripts get clips, each named after its field, so AudioSource.Play prints the
		// field's name, as in "sound Body audioShoot".
		if (!(c is MonoBehaviour)) {return;}
		foreach (var f in typeof(T).GetFields().Where(f => f.FieldType == typeof(AudioClip))) {f.SetValue(c, new AudioClip { name = f.Name });}
	}
}

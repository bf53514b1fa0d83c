/*
 * Each test builds a fresh scene through Example.Build, sends the console to a StringWriter, and
 * drives Example.Run with command strings split on ';'. The assertions then read the printed lines
 * ("sound …", "anim …", "emit …", "phone …") together with static fields and component state. Do
 * clears the buffer first, so each result holds only the output of its own commands. The scene
 * positions are the ones Build places: Trigger (2,2), Button (4,2), Rotate (6,2), BazTrigger
 * (2,4), BazShell (6,4), Play (2,6) and Slide (0,0).
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// One short test a job, each on a fresh scene of the start's, in one class so they run one at a time.
public class JobTests {

	/// <summary>
	/// Fire clicks the Trigger, then waits 0.2 s (10 frames); Reload clicks the Button; Safety
	/// clicks Rotate.
	/// </summary>
	const string Fire = "down 2 2;up;wait 0.2;";
	const string Reload = "down 4 2;up;";
	const string Safety = "down 6 2;up;";
	const string Shot = "sound Body audioShoot";
	readonly StringWriter output = new StringWriter();

	void Start(params string[] args) {
		// Output must be redirected before Build, so Build's list of positions also goes into the
		// buffer.
		Console.SetOut(output);
		Assert.True(Example.Build(args));
	}

	string Do(string commands) {
		output.GetStringBuilder().Clear();
		// The trailing ';' in Fire leaves an empty piece, which only prints "can't read:"; no
		// assertion looks for that.
		foreach (var line in commands.Split(';')) {Example.Run(line);}
		return output.ToString();
	}

	/// <summary>
	/// Splitting on the line gives one piece more than it has matches: "a x a" split on "a" gives 3
	/// pieces, so 2.
	/// </summary>
	static int Count(string text, string line) => text.Split(line).Length - 1;

	[Fact]
	public void FiringShootsOneBulletUntilEmpty() {
		Start();
		Do(Safety + Reload);
		var shot = Do(Fire);
		// The magazine holds bulletFullNum = 3, so one shot leaves 2.
		Assert.Equal(2, BodyControl.bulletNum);
		foreach (var line in new[] { "anim Recoil Start", Shot, "emit Muzzle 1", "emit Shell 1" }) {Assert.Contains(line, shot);}
		// A second tap before the slide comes back fires nothing.
		Assert.Equal(1, Count(Do("down 2 2;up;" + Fire), Shot));
		Do(Fire);
		Assert.DoesNotContain(Shot, Do(Fire));
		Assert.Equal(0, BodyControl.bulletNum);
	}

	[Fact]
	public void ReloadTakesTheMagazineOutThenPutsItBackFull() {
		Start();
		Do(Safety + Reload + Fire + Reload);
		var button = GameObject.Find("Button").GetComponent<SpriteRenderer>();
		Assert.Equal(Color.gray, button.color);
		Assert.DoesNotContain(Shot, Do(Fire));
		Do(Reload);
		Assert.Equal(3, BodyControl.bulletNum);
		Assert.Equal(Color.white, button.color);
	}

	[Fact]
	public void SafetyStartsOnAndRotateFreesIt() {
		Start();
		Do(Reload);
		Assert.DoesNotContain(Shot, Do(Fire));
		Do(Safety);
		Assert.Contains(Shot, Do(Fire));
	}

	[Fact]
	public void SlideRacksThePumpAfterAReload() {
		Start();
		Do(Safety + Reload + Reload + Reload);
		Assert.DoesNotContain(Shot, Do(Fire));
		Do("down 0 0;move -0.5 0");
		Assert.False(BodyControl.pump);
		Do("move -2 0;up");
		Assert.True(BodyControl.pump);
		// The drag went on to x -2, but the slide stops at -1, the XlockMax set in Build.
		Assert.Equal(-1f, GameObject.Find("Slide").transform.position.x);
		Assert.Contains(Shot, Do(Fire));

		Start("pumpa");
		Do(Safety + Reload + Reload + Reload);
		Assert.Contains(Shot, Do(Fire));
	}

	[Fact]
	public void BurstFiresWhileTheTriggerIsHeld() {
		Start("rafalIsOn");
		Do(Safety + Reload);
		Assert.Equal(2, Count(Do("down 2 2;wait 0.3"), Shot));
		Assert.Equal(0, Count(Do("up;wait 0.5"), Shot));
	}

	[Fact]
	public void BatteryLoadsBlinksAtEmptyAndFiresFirstTapAfterReload() {
		Start("battOn");
		// 1.1 s is 55 frames.
		Do(Safety + "wait 1.1");
		Assert.Equal(3, BodyControl.bulletNum);
		Do(Fire + Fire + Fire);
		var sprite = GameObject.Find("Baterija full").GetComponent<SpriteRenderer>();
		Assert.False(sprite.enabled);
		Do("wait 0.4");
		Assert.True(sprite.enabled);
		Do(Reload + "wait 1.1");
		Assert.Equal(3, BodyControl.bulletNum);
		Assert.Contains(Shot, Do(Fire));
		Assert.Equal(2, BodyControl.bulletNum);
	}

	[Fact]
	public void SpellDarkensAndReloadRestores() {
		Start("Spell");
		Do(Safety + "wait 0.7;" + Fire);
		var magazine = GameObject.Find("Magazine").GetComponent<Renderer>().material;
		Assert.Equal(0.9f, magazine.color.g, 3);
		var scroller = GameObject.Find("Liquid").GetComponent<UVScroller>();
		Do(Fire + Fire);
		Assert.False(scroller.enabled);
		Do(Reload + "wait 1.1");
		Assert.True(scroller.enabled);
		Assert.Equal(1f, magazine.color.g);

		// The laser's fade leaves the spell's colour alone.
		Start("Spell", "laser");
		Do(Safety + "wait 0.7;" + Fire);
		Assert.Equal(0.9f, GameObject.Find("Magazine").GetComponent<Renderer>().material.color.g, 3);
	}

	[Fact]
	public void BottleFadesAndReloadRestores() {
		Start("bottle", "pumpa");
		Do(Safety + "wait 0.7;" + Fire + Fire);
		var liquid = GameObject.Find("Liquid").GetComponent<Renderer>().material;
		Assert.Equal(0.8f, liquid.color.a, 3);
		Do(Reload + "wait 1.1");
		Assert.Equal(1f, liquid.color.a);
		Do(Fire);
		Assert.Equal(0.9f, liquid.color.a, 3);
	}

	[Fact]
	public void LaserShowsAfterAShotThenGoes() {
		Start("laser");
		Do(Safety + Reload);
		var laser = GameObject.Find("Body").GetComponent<BodyControl>()._laserBm;
		Assert.False(laser.activeSelf);
		Do("down 2 2;up;wait 0.3");
		Assert.True(laser.activeSelf);
		Assert.Equal(1f, laser.GetComponent<Renderer>().material.color.a);
		Do("wait 0.5");
		Assert.False(laser.activeSelf);
	}

	[Fact]
	public void DeviceOptionsAndTheAdAfterFourMagazines() {
		Start("flash", "vibrate");
		Do(Safety + Reload);
		var shot = Do(Fire);
		Assert.Contains("phone Flash", shot);
		Assert.Contains("phone Vibrate", shot);

		Start("pumpa");
		Do(Safety + Reload);
		// One magazine is three shots that empty it, then two Reload clicks that take it out and
		// put it back full.
		const string magazine = Fire + Fire + Fire + Reload + Reload;
		var play = Do(magazine + magazine + magazine);
		Assert.DoesNotContain("phone", play);
		Assert.Equal(1, Count(Do(magazine + magazine), "phone reklama_Home_NoAdmob"));
	}

	[Fact]
	public void LauncherFiresOnceAfterTheShell() {
		Start();
		// BazTrigger at (2,4) fires nothing until BazShell at (6,4) has been clicked.
		Assert.DoesNotContain("emit BazMuzzle", Do("down 2 4;up"));
		Assert.Contains("emit BazMuzzle 1", Do("down 6 4;up;down 2 4;up"));
		Assert.DoesNotContain("emit BazMuzzle", Do("down 2 4;up"));
	}

	[Fact]
	public void PlayToggles() {
		Start();
		var first = Do("down 2 6;up");
		Assert.Contains("anim Play Start", first);
		Assert.Contains("sound StartAud", first);
		var second = Do("down 2 6;up");
		Assert.Contains("anim Play Stop", second);
		Assert.Contains("sound StopAud", second);
	}

	[Fact]
	public void SoundZonePlaysOnEntryAndSwitchesClips() {
		Start();
		Assert.Contains("sound Zone sound1", Do("put First Person Controller 10 0 0"));
		// Moving to x 20 ends the overlap, which removes the touching pair, so going back to x 10
		// sends a fresh OnTriggerEnter.
		Assert.Contains("sound Zone sound2", Do("put First Person Controller 20 0 0;key w;put First Person Controller 10 0 0"));
	}

	[Fact]
	public void CameraShakesAfterAShotAndComesBack() {
		Start();
		Do(Safety + Reload);
		var camera = GameObject.Find("Main Camera").transform;
		Do("down 2 2;up");
		Assert.NotEqual(0f, camera.position.x);
		Do("wait 0.5");
		// Vector3 has no Equals of its own, so the struct's default compares each field.
		Assert.Equal(new Vector3(0f, 0f, 0f), camera.position);
	}
}

/*
 * Plays the example host through Program.Run and Program.Play with step text, capturing console
 * output, then inspects built objects through Program.Named. Run starts a scene from scratch,
 * while Play continues in whatever scene the previous step left. The engine's state is static, so
 * tests run one at a time, and each one resets PlayerPrefs and the screen size. Everything else is
 * replaced by Run's scene load and its timeScale reset.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test starts without saved money or
	/// unlocks and on a 1280×800 screen.
	/// </summary>
	public GameTests()
	{
		PlayerPrefs.DeleteAll();
		Screen.width = 1280;
		Screen.height = 800;
	}

	static string Run(string scene, string steps, string level = null) { return Capture(() => Program.Run(scene, level, new StringReader(steps))); }
	static string Play(string steps) { return Capture(() => Program.Play(new StringReader(steps))); }

	/// <summary>
	/// Console.Out is restored in finally even when the action throws. Debug.Log writes to the
	/// console, so logs are part of the captured text.
	/// </summary>
	static string Capture(Action action)
	{
		var console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try { action(); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	static GUITexture Gui(string name) { return Program.Named(name).GetComponent<GUITexture>(); }
	static string Text(string name) { return Program.Named(name).GetComponent<GUIText>().text; }
	static bool Shown(string name) { return Program.Named(name).activeInHierarchy; }
	static Enemy EnemyNamed(string name) { return Program.Named(name).GetComponent<Enemy>(); }
	static GameManager Manager { get { return Program.Named("GameManager").GetComponent<GameManager>(); } }

	[Theory]
	[InlineData("Play", "Ad: interstitial", "UpgradeWeapon")]
	[InlineData("Store", "Ad: interstitial", "Store")]
	[InlineData("mGames", "OpenURL market://search?q=com.city.sniper", "Menu")]
	[InlineData("Rate", "OpenURL market://details?id=com.city.sniper.shooting", "Menu")]
	public void MainMenuButtons(string button, string log, string scene)
	{
		// The load requested by the tap happens at the end of that same frame, so loadedLevelName
		// has already changed when Run returns.
		Assert.Contains(log, Run("Menu", "tap " + button));
		Assert.Equal(scene, Application.loadedLevelName);
	}

	[Fact]
	public void MainMenuFitsTheScreenAndATapOnNoButtonDoesNothing()
	{
		// The screen is resized before Run so that the menu script sizes its insets for 1920×1080.
		// The tap point, given in pixels, is meant to miss every button.
		Screen.width = 1920;
		Screen.height = 1080;
		string output = Run("Menu", "tap 1000 700");
		Assert.True(Screen.fullScreen);
		Assert.Equal(1054.5f, Gui("Title").pixelInset.width, 2);
		Assert.Equal(152.55f, Gui("Play").pixelInset.height, 2);
		Assert.Equal(1920f, Gui("MenuStrip").pixelInset.width, 2);
		Assert.DoesNotContain("Ad:", output);
		Assert.DoesNotContain("OpenURL", output);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Theory]
	[InlineData("btn1", "noads")]
	[InlineData("btn2", "10000coins")]
	[InlineData("btn3", "20000coins")]
	[InlineData("btn4", "40000coins")]
	[InlineData("btn5", "60000coins")]
	[InlineData("btn6", "80000coins")]
	public void StoreButtonsAskBillingWhichAnswersUnpaid(string button, string product)
	{
		string output = Run("Store", "tap " + button);
		Assert.Single(output.Split('\n'), line => line.StartsWith("GoogleIAB: purchase of com.city.sniper.shooting." + product + " refused, unpaid"));
		Assert.Equal(0, PlayerPrefs.GetInt("TotalMoney"));
		Assert.Contains("Btn restore", Play("tap restore"));
	}

	[Fact]
	public void LoadingFitsItsScreenThenLoadsTheChosenLevel()
	{
		Run("Loading", "", "Level3");
		// LoadText is fetched before the wait: the switch to Level3 at the end of that frame
		// destroys it, and Named would then reject the name. The reference stays readable.
		var text = Gui("LoadText");
		Play("wait 0.1");
		Assert.Equal(332f, text.pixelInset.width, 3);
		Assert.Equal(27f, text.pixelInset.height, 3);
		Assert.Equal("Level3", Application.loadedLevelName);
	}

	[Theory]
	[InlineData("Level1", "FIRST SHOOT")]
	[InlineData("Level11", "STOP THEM OR LOSE")]
	public void BriefingFreezesTheLevelAndShowsItsTask(string level, string title)
	{
		string output = Run(level, "wait 0.1");
		Assert.Contains("Sound B4PLAY at (0.0, 1.0, 0.0)", output);
		// The newline keeps the check exact: "Cur level1" followed by NewLine cannot match the
		// line "Cur level11".
		Assert.Contains("Cur level" + level.Substring(5) + Environment.NewLine, output);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(title, Text("TaskTitle"));
		Assert.Equal(510f, Gui("StartGame").pixelInset.width);
		Assert.False(Gui("Shoot").enabled);
		Assert.False(Program.Named("Player").GetComponent<Renderer>().enabled);
		foreach (var name in new[] { "PauseBtn", "ZoomBG", "PauseScreen", "LevelCompledScreen", "LevelFailedScreen", "MC-Next", "MF-Retry", "HomeFinal" })
			Assert.False(Shown(name), name);
	}

	[Fact]
	public void StartGameShowsTheHudAndRunsTime()
	{
		// The tap point is taken before the frame, from StartGame's zero-size built inset, so it
		// is the rect's lower-left corner: 0.55×1280=704 and 0.1×800=80. Rect.Contains includes
		// that corner once the scripts have widened the inset in the same frame.
		Run("Level2", "tap StartGame");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Shown("TaskBG"));
		Assert.False(Shown("StartGame"));
		Assert.True(Gui("Shoot").enabled);
		Assert.True(Shown("PauseBtn"));
		Assert.True(Shown("ZoomBG"));
		Assert.Equal(0.4f, Program.Named("ZoomSlider").transform.position.y);
		Assert.True(Program.Named("Player").GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void PauseStopsTimeAndATapOnThePauseScreenResumes()
	{
		Assert.Contains("Ad: interstitial", Run("Level1", "tap StartGame\ntap PauseBtn"));
		Assert.Equal(0, Time.timeScale);
		Assert.True(Shown("PauseScreen"));
		Assert.False(Shown("PauseBtn"));
		// PauseBtn is now inactive but Named still finds it. Its spot is covered by the
		// full-screen PauseScreen, so this tap lands on the pause screen.
		Play("tap PauseBtn");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Shown("PauseScreen"));
		Assert.True(Shown("PauseBtn"));
		Assert.True(Gui("Shoot").enabled);
	}

	[Fact]
	public void NoPauseWhileTheActionCameraPlays()
	{
		Run("Level1", "tap StartGame");
		// The camera flag is set between steps, bypassing the kit, to simulate an action shot in
		// progress.
		Program.Named("AS_ActionCamera").GetComponent<AS_ActionCamera>().InAction = true;
		Assert.DoesNotContain("Ad:", Play("tap PauseBtn"));
		Assert.Equal(1, Time.timeScale);
		Assert.False(Shown("PauseScreen"));
	}

	[Fact]
	public void FinishingTheTargetsCompletesTheLevelFourSecondsLater()
	{
		// With 4 levels unlocked, Level4 is a first pass. Its target count is 2, so the first kill
		// only sets FinalTarget, and the second, with a 75 bonus, finishes the level. Reward
		// 12000+75=12075, and unlocks go from 4 to 5.
		PlayerPrefs.SetInt("UnlockedLevels", 4);
		Run("Level4", "tap StartGame\nkill");
		Assert.True(Manager.FinalTarget);
		Play("kill 75\nwait 3.5");
		Assert.False(Gui("Shoot").enabled);
		Assert.False(Shown("LevelCompledScreen"));
		Assert.Contains("Sound LFinish", Play("wait 0.5"));
		Assert.Equal(12075, PlayerPrefs.GetInt("TotalMoney"));
		Assert.Equal(5, PlayerPrefs.GetInt("UnlockedLevels"));
		Assert.Equal("Money      : 12000", Text("RewardMoney"));
		Assert.Equal("Total Reward: 12075", Text("TotalBonus"));
		foreach (var name in new[] { "LevelCompledScreen", "MC-Next", "mGamesFinal", "HomeFinal", "UpgradeFinal", "RewardBonus" })
			Assert.True(Shown(name), name);
	}

	[Theory]
	[InlineData("Level1", 0, 4075, 2, 1)]
	[InlineData("Level1", 3, 2037, 3, 1)]
	[InlineData("Level7", 7, 20075, 8, 0)]
	[InlineData("Level11", 11, 30075, 11, 0)]
	public void RewardIsFullOnAFirstPassAndHalfOnAReplay(string level, int unlocked, int money, int unlockedAfter, int counter)
	{
		if (unlocked > 0)
			PlayerPrefs.SetInt("UnlockedLevels", unlocked);
		Run(level, "tap StartGame\nkill 75\nwait 4.5");
		Assert.Equal(money, PlayerPrefs.GetInt("TotalMoney"));
		Assert.Equal(unlockedAfter, PlayerPrefs.GetInt("UnlockedLevels"));
		Assert.Equal(counter, PlayerPrefs.GetInt("PDummyCounter"));
	}

	[Theory]
	[InlineData("Level1", "KilledInnocent", "You Killed  an innocent\nTake closer look")]
	[InlineData("Level7", "TargetRanAway", "Be Fast \n Target Ran away")]
	[InlineData("Level8", "HitHeadOnly", "Hit Head Only")]
	[InlineData("Level8", "HitHimBefore", "Hit him before he exploded")]
	[InlineData("Level10", "TheyCantLookBack", "People can't  Look Back")]
	[InlineData("Level9", "TheyCantLookBack", "Kill him before he find you")]
	public void EachFailureShowsItsMessageOnTheFailedScreen(string level, string failure, string message)
	{
		// Each failure is a GameManager method reached by SendMessage. The failed screen stays
		// hidden at first and appears with the LFail sound within the next 0.5 s.
		Run(level, "tap StartGame\nsend GameManager " + failure);
		Assert.False(Gui("Shoot").enabled);
		Assert.False(Shown("LevelFailedScreen"));
		Assert.Contains("Sound LFail", Play("wait 0.5"));
		Assert.Equal(message, Text("MFMsg"));
		foreach (var name in new[] { "LevelFailedScreen", "MFMsg", "MF-Retry", "mGamesFinal", "HomeFinal", "UpgradeFinal" })
			Assert.True(Shown(name), name);
	}

	[Fact]
	public void OnlyTheFirstOutcomeCounts()
	{
		// The first Run fails, then tries a second failure and a kill. The second Run completes
		// first, then tries a failure. Neither later outcome changes the screen or the money.
		Run("Level1", "tap StartGame\nsend GameManager KilledInnocent\nsend GameManager TargetRanAway\nkill\nwait 5");
		Assert.Equal("You Killed  an innocent\nTake closer look", Text("MFMsg"));
		Assert.False(Shown("LevelCompledScreen"));
		Assert.Equal(0, PlayerPrefs.GetInt("TotalMoney"));
		Run("Level1", "tap StartGame\nkill\nsend GameManager KilledInnocent\nwait 5");
		Assert.False(Shown("LevelFailedScreen"));
		Assert.True(Shown("LevelCompledScreen"));
	}

	[Theory]
	[InlineData("MF-Retry", "Ad: interstitial", "Level1", 2)]
	[InlineData("HomeFinal", "Ad: video", "Menu", 1)]
	[InlineData("UpgradeFinal", "Ad: interstitial", "UpgradeWeapon", 1)]
	[InlineData("mGamesFinal", "OpenURL market://search?q=com.city.sniper", "Level1", 1)]
	public void FailedScreenButtons(string button, string log, string scene, int briefings)
	{
		string output = Run("Level1", "tap StartGame\nsend GameManager KilledInnocent\nwait 1\ntap " + button + "\nwait 0.1");
		Assert.Contains(log, output);
		Assert.Equal(scene, Application.loadedLevelName);
		// Only MF-Retry reloads Level1, so it alone shows a second briefing line. mGamesFinal
		// opens a link and leaves the failed Level1 in place.
		Assert.Equal(briefings, output.Split('\n').Count(line => line.StartsWith("Cur level1")));
	}

	[Fact]
	public void NextClearsTheActionCameraAndLoadsTheUpgrades()
	{
		Run("Level1", "tap StartGame\nkill\nwait 4.5");
		var camera = Program.Named("AS_ActionCamera").GetComponent<AS_ActionCamera>();
		camera.InAction = true;
		Assert.Contains("Ad: interstitial", Play("tap MC-Next"));
		Assert.False(camera.InAction);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("UpgradeWeapon", Application.loadedLevelName);
	}

	[Fact]
	public void FirstShotAlertsAndRunsTheChosenEnemies()
	{
		// FirstShooted drives the AlertManager lists built by the host. Enemy3, built at x 20 with
		// its target at 25, has moved within the second.
		Run("Level1", "tap StartGame\nsend GameManager FirstShooted\nwait 1");
		Assert.True(EnemyNamed("Enemy1").Alerted && !EnemyNamed("Enemy1").Running);
		Assert.True(EnemyNamed("Enemy2").Running && !EnemyNamed("Enemy2").Alerted);
		Assert.True(EnemyNamed("Enemy3").Alerted && EnemyNamed("Enemy3").Running);
		Assert.True(Program.Named("Enemy3").transform.position.x > 20);
	}

	[Fact]
	public void AlertsAlsoComeAloneByMessage()
	{
		// Alerts work before StartGame. AlertEvery is only checked to set AlertAll, not to alert
		// Enemy3 in that frame.
		Run("Level1", "send GameManager AlertSelected");
		Assert.True(EnemyNamed("Enemy1").Alerted);
		Assert.False(EnemyNamed("Enemy2").Running);
		Play("send GameManager RunSelected\nsend GameManager AlertEvery");
		Assert.True(EnemyNamed("Enemy2").Running);
		Assert.False(EnemyNamed("Enemy3").Alerted);
		Assert.True(Program.Named("GameManager").GetComponent<AlertManager>().AlertAll);
	}

	[Fact]
	public void ShootingTheBombCarrierFailsTheLevelAndBlowsHimUp()
	{
		// The hit point is BomberBody's position, hence the sound at (10, 1.5, 40). The blood
		// clone is parented to BomberBody, and the whole bomber is gone within 1.5 s more.
		string output = Run("Level8", "tap StartGame\nhit BomberBody\nwait 0.5");
		Assert.Contains("Sound BulletHit at (10.0, 1.5, 40.0)", output);
		Assert.False(Program.Named("BomberBody").GetComponent<Renderer>().enabled);
		Assert.Equal("Hit Head Only", Text("MFMsg"));
		Assert.True(EnemyNamed("Enemy1").Alerted && EnemyNamed("Enemy2").Running);
		Assert.True(Shown("Explosion"));
		Assert.Equal("BomberBody", GameObject.Find("BloodEffectRam(Clone)").transform.parent.gameObject.name);
		Assert.Same(Program.Named("BloodSpread"), Program.Named("BomberBody").GetComponent<Hit_Bomb>().BloodSpread);
		Play("wait 1.5");
		Assert.Null(GameObject.Find("Bomber"));
	}

	[Fact]
	public void WithoutAStatusTheCarrierOnlyBleeds()
	{
		Run("Level8", "tap StartGame");
		// Destroy only schedules the removal; the first wait frame removes the Status before the
		// hit lands.
		UnityEngine.Object.Destroy(Program.Named("Bomber").GetComponent<Status>());
		Assert.Contains("Sound BulletHit", Play("wait 0.1\nhit BomberBody\nwait 3"));
		// Moving the bomber by +1 on x moves the body and the blood clone under it by the same
		// step: (10, 1.5, 40) becomes (11, 1.5, 40).
		Program.Named("Bomber").transform.position = new Vector3(11, 0, 40);
		Assert.Equal("(11.0, 1.5, 40.0)", GameObject.Find("BloodEffectRam(Clone)").transform.position.ToString());
		Assert.False(Manager.LevelFailed);
		Assert.True(Program.Named("BomberBody").GetComponent<Renderer>().enabled);
		Assert.False(Shown("Explosion"));
	}

	[Fact]
	public void TheBombCarrierExplodesWhenTimeRunsOut()
	{
		Assert.Contains("Explode", Run("Level8", "tap StartGame\nsend BomberBody SelfExplode\nwait 1"));
		Assert.False(Program.Named("BomberBody").GetComponent<Renderer>().enabled);
		Assert.Equal("Hit him before he exploded", Text("MFMsg"));
		Assert.True(EnemyNamed("Enemy1").Alerted && EnemyNamed("Enemy2").Running);
		Assert.True(Shown("Explosion"));
		Play("wait 8");
		Assert.NotNull(GameObject.Find("Bomber"));
		// The bomber still exists 9 s after the explode step and is gone by 10.5 s.
		Play("wait 1.5");
		Assert.Null(GameObject.Find("Bomber"));
	}

	[Fact]
	public void BloodSpreadsUnderTheCarrierOnlyOnceHeIsDead()
	{
		Run("Level8", "tap StartGame\nhit BomberBody\nsend BomberBody SpreadBloodNow");
		Assert.False(Shown("BloodSpread"));
		Play("health Bomber 0\nsend BomberBody SpreadBloodNow");
		Assert.True(Shown("BloodSpread"));
		Assert.True(Program.Named("BloodSpread").GetComponent<MeshRenderer>().enabled);
		// BloodSpread, built at (12, 0.1, 38), is moved under the dead carrier to (10, 0.1, 40).
		Assert.Equal("(10.0, 0.1, 40.0)", Program.Named("BloodSpread").transform.position.ToString());
	}

	[Fact]
	public void TheEnemyCarDrivesToItsTargetAndGetsAway()
	{
		Run("Level7", "tap StartGame");
		var car = Program.Named("Car").transform;
		float start = car.position.x;
		Play("wait 5");
		// The car covers 15 units in 5 s while staying at y 0, though its target is at y 3. Six
		// more seconds let it get away and fail the level.
		Assert.Equal(start + 15, car.position.x, 3);
		Assert.Equal(0, car.position.y);
		Assert.False(Manager.LevelFailed);
		Play("wait 6");
		Assert.Equal("Be Fast \n Target Ran away", Text("MFMsg"));
	}

	[Fact]
	public void AStoppedCarOrOneNotAnEnemyFailsNothing()
	{
		Run("Level7", "tap StartGame");
		float start = Program.Named("Car").transform.position.x;
		Play("send Car StopCar\nwait 12");
		Assert.Equal(start, Program.Named("Car").transform.position.x);
		Run("Level7", "tap StartGame");
		Program.Named("Car").tag = "Untagged";
		Play("wait 12");
		// An untagged car still reaches its target's x of 34, but fails nothing.
		Assert.Equal(34, Program.Named("Car").transform.position.x);
		Assert.False(Manager.LevelFailed);
	}

	[Fact]
	public void TheWalkerWalksHalfAUnitASecondAndStandsWithoutATarget()
	{
		Run("Level1", "tap StartGame\nsend GameManager RunSelected\nwait 1.9");
		// Enemy2, built at x 10 and walking at half a unit a second, has reached 11 within the 2 s
		// after RunSelected.
		Assert.Equal("(11.0, 0.0, 30.0)", Program.Named("Enemy2").transform.position.ToString());
		var walker = Program.Named("Enemy3").GetComponent<MoveTowards>();
		walker.Target = null;
		walker.enabled = true;
		Play("wait 1");
		Assert.Equal(20, Program.Named("Enemy3").transform.position.x);
	}

	[Fact]
	public void APedestrianWearsOneOfHisDressesAndNoneWithoutAny()
	{
		Run("Level1", "");
		Assert.Contains(Program.Named("Pedestrian").GetComponent<Renderer>().material.name, new[] { "Dress1", "Dress2", "Dress3" });
		// An object made directly is in the scene but not in built. The direct Engine.Frame gives
		// it Awake and Start, and with no dresses it keeps a null material.
		var bare = new GameObject("Bare").AddComponent<Renderer>();
		bare.gameObject.AddComponent<MaterialRandomizer>().MyDresses = new Material[0];
		Engine.Frame(0.1f, null);
		Assert.Null(bare.material);
	}
}

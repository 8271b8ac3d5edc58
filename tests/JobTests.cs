using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// One class, so the tests run one at a time: the engine stand-in keeps static state.
public class JobTests {
	readonly StringWriter output = new();

	public JobTests() {
		Console.SetOut(output);
		Time.timeScale = 1;
		Game.Register();
	}

	static MainScript Load(string scene = "GameScene") {
		SceneManager.LoadScene(scene);
		// Two frames are needed: the first applies the load at its end, and the second runs Start
		// on the new scene's scripts.
		Engine.Frame();
		Engine.Frame();
		// Null when no active object is named Main, as in the menu.
		return GameObject.Find("Main")?.GetComponent<MainScript>();
	}

	static void Tap(float x, float y) => Engine.Frame(new Vector3(x, y));

	static MainScript Play() {
		var main = Load();
		// The screen's centre maps to world (0, 0): (480 - 480) / 64 = 0.
		Tap(480, 320);
		return main;
	}

	void Says(params string[] lines) {
		foreach (var line in lines) Assert.Contains(line, output.ToString());
	}

	static GameObject[] Clones(string name) => Engine.objects.Where(o => o.name == name + "(Clone)").ToArray();

	static void Wait(float seconds, Func<bool> until = null) {
		// Runs seconds × 50 frames unless until returns true first. A null until never stops the
		// loop early.
		for (int i = 0; i < seconds * 50 && until?.Invoke() != true; i++) Engine.Frame();
	}

	// A thrown shuriken, once at its edge.
	static GameObject Shuriken() {
		// Waits at most 200 frames for a clone that has moved off x = 0. First throws if no such
		// clone came.
		Wait(4, () => Clones("Ball").Any(o => o.transform.position.x != 0));
		return Clones("Ball").First();
	}

	static MainScript GameOver(int score) {
		var main = Play();
		main.score = score;
		Wait(10, () => main.GameStat == "GameOver");
		Engine.Frame();
		return main;
	}

	[Fact]
	public void MenuTapOnPlayButtonLoadsGameScene() {
		Assert.Null(Load("Menu"));
		Tap(480, 320);
		Says("PlayButton: trigger IsPlay");
		Assert.NotNull(GameObject.Find("Main"));
	}

	[Fact]
	public void GameStartsOnHelpScreen() {
		var main = Load();
		Assert.Equal("HelpScreen score 0 health 200.0 shurikens [] speed 5 running", Game.Show());
		Assert.True(main.HelpScreen.activeSelf);
		Assert.False(main.PauseButton.activeSelf || main.ExitButton.activeSelf || main.gameOverLogo.activeSelf || main.replaybutton.activeSelf);
	}

	[Fact]
	public void TapStartsGameWithoutSwinging() {
		var main = Play();
		Engine.Frame();
		Assert.Equal("InGame", main.GameStat);
		Assert.False(main.HelpScreen.activeSelf);
		Assert.True(main.PauseButton.activeSelf);
		Assert.False(main.BatCollider.activeSelf);
		Assert.DoesNotContain("Woosh", output.ToString());
	}

	[Fact]
	public void ShurikensAreThrownFromEitherEdgeAndRemovedAfterTenSeconds() {
		Play();
		// Switched off, the player has no collider in play, so the shuriken flies on untouched and
		// its lifetime can be timed.
		GameObject.Find("Player").SetActive(false);
		var first = Shuriken();
		Assert.Equal(10.9f, Math.Abs(first.transform.position.x), 3);
		Assert.Equal(-2.2f, first.transform.position.y, 3);
		Wait(0.5f);
		Assert.Equal(2, Clones("Ball").Length);
		Wait(9.3f);
		Assert.Contains(first, Engine.objects);
		// 0.5 s + 9.3 s = 9.8 s after the shuriken was found, it still exists; 0.2 s later, at
		// 10.0 s, it is gone.
		Wait(0.2f);
		Assert.DoesNotContain(first, Engine.objects);
	}

	[Fact]
	public void SwingTurnsBatToTappedSide() {
		var main = Play();
		Tap(100, 320);
		// x 100 maps to (100 - 480) / 64 ≈ -5.9, the left side. The bat keeps rotation 0, so its
		// collider stays at local x -1.2.
		Assert.Equal(0, main.Bat.transform.rotation.eulerAngles.y);
		Assert.True(main.BatCollider.transform.position.x < 0);
		Assert.True(main.BatCollider.activeSelf);
		Says("Main: plays Woosh", "sword: trigger IsHitTrig", "Hands: trigger IsHitTrig");
		Tap(860, 320);
		// x 860 maps to ≈ +5.9. At rotation 180 the collider's local x of -1.2 turns to +1.2.
		Assert.Equal(180, main.Bat.transform.rotation.eulerAngles.y);
		Assert.True(main.BatCollider.transform.position.x > 0);
	}

	[Fact]
	public void ShurikenReachingBatScores() {
		var main = Play();
		var shuriken = Shuriken();
		// Taps on the side the shuriken comes from, so the swing meets it.
		Tap(shuriken.transform.position.x < 0 ? 100 : 860, 320);
		Wait(3, () => main.score > 0);
		Assert.StartsWith("InGame score 1 ", Game.Show());
		Assert.Equal(1, main.ScoreStepCounter);
		Says("BatCollider: plays SwordStrike");
		Assert.DoesNotContain(shuriken, Engine.objects);
		Assert.Single(Clones("Sparks"));
		Wait(0.32f);
		Assert.Empty(Clones("Sparks"));
	}

	[Fact]
	public void SpeedRisesWhenStepCounterReachesFifteen() {
		var main = Play();
		var shuriken = Shuriken().GetComponent<BallScript>();
		// 14 leaves the speed at 5. 15 is reset to 0 within a frame, and the next frame shows
		// speed 6 on the shuriken already in flight.
		main.ScoreStepCounter = 14;
		Engine.Frame();
		Assert.Equal(5, main.BallSpeed);
		main.ScoreStepCounter = 15;
		Engine.Frame();
		Assert.Equal(0, main.ScoreStepCounter);
		Engine.Frame();
		Assert.Equal(6, shuriken.ballSpeed);
	}

	[Fact]
	public void ShurikenReachingSamuraiCostsHealth() {
		var main = Play();
		var shuriken = Shuriken();
		Wait(3, () => main.missed > 0);
		Assert.Contains(" health 140.2 ", Game.Show()); // 200 - 200 / 3.33, then a refill of 200 / 700
		Engine.Frame();
		Says("Player: plays BodyHit", "Main Camera: trigger IsShake", "Flash(Clone): trigger IsFlash");
		Assert.DoesNotContain(shuriken, Engine.objects);
		Wait(0.22f);
		Assert.Empty(Clones("Flash"));
	}

	[Fact]
	public void HealthRefillsInGame() {
		var main = Play();
		main.CurrentHealth = 100;
		Engine.Frame();
		// One in-game frame refills 200 / 700 ≈ 0.29, so 100 shows as 100.3.
		Assert.Contains(" health 100.3 ", Game.Show());
	}

	[Fact]
	public void GameOverSavesScoresAndKeepsAHigherHighScore() {
		// PlayerPrefs keeps the high score across tests, so this is five above whatever is stored.
		int high = PlayerPrefs.GetInt("HighScore") + 5;
		var main = GameOver(high);
		Assert.Equal(high, PlayerPrefs.GetInt("HighScore"));
		Says("InterstitialAd INTERSTITIAL_AD_UNIT_ID shown");
		Assert.True(main.gameOverLogo.activeSelf && main.replaybutton.activeSelf && main.ExitButton.activeSelf);
		Assert.False(main.Bat.activeSelf || main.ScoreLabel.activeSelf || main.HealthBar.activeSelf || main.PauseButton.activeSelf);
		Assert.EndsWith($"highscore {high} score {high}", Game.Show());
		// A lower second score leaves the stored high score unchanged.
		GameOver(1);
		Assert.EndsWith($"highscore {high} score 1", Game.Show());
	}

	[Fact]
	public void PauseStopsAndResumesGameTime() {
		var main = Play();
		var shuriken = Shuriken();
		// (896, 576) maps to world ((896 - 480) / 64, (576 - 320) / 64) = (6.5, 4), the pause
		// button's place.
		Tap(896, 576);
		var sprite = main.PauseButton.GetComponent<SpriteRenderer>();
		Assert.Equal("Play", sprite.sprite.name);
		main.CurrentHealth = 100;
		var (x, thrown) = (shuriken.transform.position.x, Clones("Ball"));
		Wait(1);
		Assert.Equal(x, shuriken.transform.position.x);
		Assert.Equal(thrown, Clones("Ball"));
		Assert.Equal(100, main.CurrentHealth);
		Tap(896, 576);
		Assert.Equal("Pause", sprite.sprite.name);
		Wait(0.6f);
		Assert.NotEqual(x, shuriken.transform.position.x);
		Assert.NotEmpty(Clones("Ball").Except(thrown));
	}

	[Fact]
	public void ReplayReloadsGameSceneKeepingHighScore() {
		GameOver(PlayerPrefs.GetInt("HighScore") + 1);
		int high = PlayerPrefs.GetInt("HighScore");
		Tap(480, 320);
		Engine.Frame();
		Assert.StartsWith("HelpScreen", Game.Show());
		Assert.Equal(high, PlayerPrefs.GetInt("HighScore"));
	}

	[Fact]
	public void ExitButtonQuits() {
		GameOver(0);
		// (64, 576) maps to world (-6.5, 4), the exit button's place.
		Tap(64, 576);
		Assert.True(Engine.quit);
	}

	[Fact]
	public void AdsLoadShowAndAreDestroyed() {
		Load();
		Engine.Frame();
		var ads = GameObject.Find("Ads").GetComponent<AdsScript>();
		ads.showBanner();
		ads.showinterstitial();
		// Loading another scene destroys every object and sends each its OnDestroy. The destroyed
		// lines checked below are printed after this point.
		Load("Menu");
		string interstitial = "InterstitialAd INTERSTITIAL_AD_UNIT_ID", banner = "BannerView id (Banner, Bottom)";
		Says(interstitial + " loaded for test devices TEST_DEVICE_ID", banner + " loaded for test devices TEST_DEVICE_ID",
			banner + " shown", interstitial + " shown", interstitial + " destroyed", banner + " destroyed");
	}

	[Fact]
	public void IndicatorRemovesItselfOnFirstContact() {
		Load();
		var indicator = GameObject.Find("indicator");
		// A bare collider at the indicator's position overlaps it on the next frame, which sends
		// the indicator OnTriggerEnter2D.
		new GameObject("probe", typeof(Collider2D)).transform.position = indicator.transform.position;
		Engine.Frame();
		Assert.DoesNotContain(indicator, Engine.objects);
	}
}

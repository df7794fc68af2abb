/*
 * Drives the game headlessly through end-to-end scenarios: each test builds a scene, feeds it text
 * commands such as tap, swipe, wait and click through Program.Do, then checks object state, saved
 * preferences and the console output captured in log. Game state lives in statics such as
 * PlayerController.RUN, the scores and PlayerPrefs, so the constructor resets them before every
 * test. Steer aims the next ring by angle and advances frames until the racer passes or stops, and
 * GameOver builds on it to reach the results dialog.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

// One class, so the tests share the game's statics one at a time: each starts from a cleared scene.
public class GameTests
{
	/// <summary>
	/// Receives everything the game writes to the console, so tests can check sounds, ads, links
	/// and service calls as logged text.
	/// </summary>
	readonly StringWriter log = new StringWriter();
	Scene scene;
	PlayerController Racer => PlayerController.Instance;
	/// <summary>
	/// Racer's distance along the track, which the checks below use as progress since the run
	/// began.
	/// </summary>
	float Z => scene.Player.transform.position.z;

	/// <summary>
	/// Runs before every test. TUT_OVER is set to 1 so the tutorial is skipped unless a test sets
	/// it back to 0 before Build.
	/// </summary>
	public GameTests()
	{
		Engine.Clear();
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt(Prefences.TUT_OVER, 1);
		PlayerController.RUN = PlayerController.Reset = false;
		GameOverController.currentScore = GameOverController.currentGems = 0;
		// Makes a rewarded ad available and purchases fail, so tests opt into the other outcomes.
		Advertisement.adReady = true;
		UnityPurchasing.storePays = false;
		// A seed whose first rings each have a segment that lets the racer through.
		UnityEngine.Random.InitState(5);
		Console.SetOut(log);
	}

	/// <summary>
	/// The level must be saved before Scene.Build reads it. A null url falls back to
	/// Scene.PromoUrl, the source of the promo image.
	/// </summary>
	void Build(int level = 0, string url = null)
	{
		Prefences.SetCurrentLevel(level);
		Scene.Server(url ?? Scene.PromoUrl);
		scene = Scene.Build();
	}

	/// <summary>
	/// Runs the commands in order and returns only the last command's status string.
	/// </summary>
	string Do(params string[] commands)
	{
		string status = null;
		foreach (string command in commands) status = Program.Do(scene, command);
		return status;
	}

	bool Logged(string text) => log.ToString().Contains(text);

	// Turns the next ring so that a segment that lets the racer through (or one that stops it) is on its
	// path, then runs until the racer has gone through or stopped.
	Transform Steer(bool through)
	{
		Transform ring = Program.NextRing(scene);
		// Segments with a trigger collider are the ones the racer passes through; the solid ones
		// stop it.
		Transform segment = ring.Cast<Transform>().First(s => s.GetComponent<MeshCollider>()?.isTrigger == through);
		Vector3 d = segment.position - ring.position;
		// Turns the segment's angle around the ring centre into the signed turn, in degrees within
		// -180 to 180, that brings it to -90, straight below. Example: a segment at 0 degrees
		// gives (-90 + 540) % 360 - 180 = -90.
		double turn = (-90 - Math.Atan2(d.y, d.x) * 180 / Math.PI + 540) % 360 - 180;
		// The divisor assumes a swipe unit turns 6 degrees scaled by Time.timeScale. So a -90 turn
		// at scale 1 becomes swipe 15, and at the tutorial's 0.1 scale it becomes 150. Invariant
		// formatting keeps a dot as the decimal mark in any culture.
		Do(FormattableString.Invariant($"swipe {-turn / (6 * Time.timeScale)} 1"));
		while (PlayerController.RUN && Z < ring.position.z + 1) Engine.Frame();
		// The loop above stops once the racer is one unit past the ring or the run has ended in a
		// crash.
		return segment;
	}

	void GameOver()
	{
		Do("tap");
		Steer(false);
		// A crash shows the continue dialog after about 1 s, and its countdown then ends about 5 s
		// later, so 6.2 s reaches the results.
		Do("wait 6.2");
	}

	[Fact]
	public void TapStartsTheRunAndTheCameraFollows()
	{
		Build();
		Do("tap");
		float cameraZ = Racer.Cam.transform.position.z;
		Do("wait 1");
		Assert.True(PlayerController.RUN && !scene.TapToStart.activeSelf && Racer.Cam.transform.position.z > cameraZ + 5);
		// One second of running covers about 10 units, matching the base speed of 10 checked in
		// the hammer test.
		Assert.InRange(Z, 9.9f, 10.2f);
	}

	[Fact]
	public void SwipeTurnsTheRingsOnlyWhileRunning()
	{
		Build();
		Do("wait 2.1");
		Transform[] segments = PoolManager.Instance.Hurdles.Select(h => h.transform.GetChild(0)).ToArray();
		float x = segments[0].position.x;
		// Before the tap the run is stopped, so this swipe must leave the rings unturned.
		Do("swipe 1 5");
		Assert.Equal(x, segments[0].position.x);
		Do("tap", "swipe 1 5");
		Assert.All(segments, s => Assert.InRange(Math.Abs(s.position.x - x), 0.9f, 1.1f));
	}

	[Fact]
	public void MatchingColourSmashesThroughTheSegment()
	{
		PlayerPrefs.SetInt(Prefences.TUT_OVER, 0);
		Build();
		Do("tap");
		Assert.False(Steer(true).gameObject.activeSelf);
		Assert.True(PlayerController.RUN && Logged("Sound: Hit") && Racer.GreatLabel.activeSelf && PlayerPrefs.GetInt(Prefences.TUT_OVER) == 1);
		Do("tap", "wait 2.1");
		Assert.True(Racer.GreatLabel == null);
	}

	[Fact]
	public void PassingARingFillsTheBarScoresAndOnceShowsTheTutorialPrompt()
	{
		PlayerPrefs.SetInt(Prefences.TUT_OVER, 0);
		Build();
		Do("tap");
		Steer(true);
		// Three rings finish a level, so one ring fills a third of the bar.
		Assert.Equal(1 / 3f, scene.LevelBar.fillAmount, 3);
		Assert.True(GameOverController.currentScore == 1 && Prefences.GetBestScore() == 1 && Logged("Play Games: score 1 to"));
		// With the tutorial on, passing the first ring shows the prompt and slows time to 0.1
		// until the next tap.
		Assert.True(scene.TapToStart.activeSelf && !scene.TapToStart.transform.GetChild(2).gameObject.activeSelf && Time.timeScale == 0.1f);
		Do("tap");
		Steer(true);
		Assert.True(Time.timeScale == 1 && !scene.TapToStart.activeSelf && Prefences.GetBestScore() == 2);
	}

	[Fact]
	public void FinishingALevelSpawnsTheNextAndDropsTheOld()
	{
		Build();
		Do("tap");
		GameObject first = PoolManager.Instance.gameObject;
		Steer(true);
		Steer(true);
		Steer(true);
		// The third ring completes level 0, so the old level object is destroyed and the bar
		// starts again.
		Assert.True(Prefences.GetCurrentLevel() == 1 && first == null && scene.LevelBar.fillAmount == 0);
		Assert.Equal(4, PoolManager.Instance.Hurdles.Length);
		Assert.InRange(PoolManager.Instance.transform.position.z - Z, 25, 35);
	}

	[Fact]
	public void WrongColourCrashesAndOffersToContinueASecondLater()
	{
		Build();
		Do("tap");
		Steer(false);
		Assert.False(PlayerController.RUN || scene.Player.GetComponent<BoxCollider>().enabled);
		Assert.True(Logged("Sound: GameOver") && Logged("Vibrate") && Racer.Cam.transform.position.x != 0);
		float z = Z;
		// The dialog is still hidden at 0.9 s and shown by 1.1 s, and the racer stays put
		// meanwhile.
		Do("wait 0.9");
		Assert.False(Racer.ContinueDialog.activeSelf || Z != z);
		Do("wait 0.2");
		Assert.True(Racer.ContinueDialog.activeSelf);
	}

	[Fact]
	public void ContinueResumesTheRunAfterTheRewardedAd()
	{
		Build();
		Do("tap");
		Steer(false);
		Do("wait 3.1");
		// Shown about 2.1 s into an assumed 5 s countdown, so about 1 - 2.1 / 5 = 0.58 of the
		// timer is left.
		Assert.InRange(Racer.ContinueDialog.GetComponent<ContiuneController>().TimerImage.fillAmount, 0.55f, 0.65f);
		Do("click continue");
		Assert.True(Logged("Ad shown: rewardedVideo") && PlayerController.RUN && Racer.RestartTime.gameObject.activeSelf && !Racer.ContinueDialog.activeSelf);
		Do("wait 3.1");
		Assert.True(!Racer.RestartTime.gameObject.activeSelf && scene.Player.GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void WithNoAdReadyACrashGoesStraightToGameOver()
	{
		// Without a ready ad, the crash skips the continue offer entirely.
		Advertisement.adReady = false;
		Build();
		Do("tap");
		Steer(false);
		Do("wait 1.1");
		Assert.True(scene.GameOverDialog.activeSelf && !Racer.ContinueDialog.activeSelf && !Logged("Ad shown"));
	}

	[Fact]
	public void GameOverAfterTheCountdownShowsTheResultsAndEveryFourthTimeAVideoAd()
	{
		// With the counter preset to 3, this game over shows the video ad and leaves the counter
		// at 1.
		PlayerPrefs.SetInt(Prefences.ADS_FREQ, 3);
		Prefences.SetBestScore(9);
		Prefences.SetTotalGems(7);
		Build();
		Do("tap");
		Steer(true);
		Steer(false);
		Do("wait 5.9");
		Assert.True(Racer.ContinueDialog.activeSelf);
		Do("wait 0.3");
		Assert.False(Racer.ContinueDialog.activeSelf);
		var results = scene.GameOverDialog.GetComponent<GameOverController>();
		// The best score stays 9 because 2 is lower, and the seven saved gems plus the one picked
		// up make 8.
		Assert.Equal(new[] { "9", "8", "Level-0", "2", "1" },
			new[] { results.BestScore, results.TotalGems, results.LevelInfo, results.CurrentScore, results.CurrentGems }.Select(t => t.text));
		Assert.True(Logged("Ad shown: video") && PlayerPrefs.GetInt(Prefences.ADS_FREQ) == 1);
	}

	[Fact]
	public void ReplayRebuildsTheLevelAndRunsAfterTheCounter()
	{
		Build();
		GameOver();
		GameObject level = PoolManager.Instance.gameObject;
		// The results dialog stays for between 0.3 and 0.5 s. A rebuilt level then waits on a 3 s
		// restart counter.
		Do("click replay", "wait 0.3");
		Assert.True(scene.GameOverDialog.activeSelf);
		Do("wait 0.2");
		Assert.False(scene.GameOverDialog.activeSelf || PlayerController.RUN);
		Assert.True(level == null && Z == 0 && Racer.RestartTime.gameObject.activeSelf);
		// After the rebuild, the racer's skin must use the texture for the colour it now has to
		// match.
		Assert.Same(Racer.Textures[PlayerController.ColorToTrigger], Racer.Racer.GetComponent<SkinnedMeshRenderer>().material.mainTexture);
		Do("wait 3");
		Assert.True(PlayerController.RUN);
		Steer(true);
		Assert.Equal(1 / 3f, scene.LevelBar.fillAmount, 3);
		Assert.Equal(1, GameOverController.currentScore);
	}

	[Fact]
	public void HomeRebuildsTheLevelAndWaitsForATap()
	{
		Build();
		GameOver();
		Do("click home", "wait 3.5");
		Assert.False(scene.GameOverDialog.activeSelf || Racer.RestartTime.gameObject.activeSelf || PlayerController.RUN);
		Assert.True(scene.TapToStart.activeSelf && Z == 0);
		Do("tap");
		Assert.True(PlayerController.RUN);
	}

	[Fact]
	public void DiamondAddsAGemAndSavesTheTotal()
	{
		Prefences.SetTotalGems(4);
		Build();
		Do("tap");
		Steer(true);
		Do("wait 0.6");
		Assert.True(GameOverController.currentGems == 1 && Prefences.GetTotalGems() == 5);
	}

	[Fact]
	public void HammersSpeedUpSmashAnyColourAndTheThirdIsAnAchievement()
	{
		Build(4);
		Do("tap", "wait 2.8");
		// Level 4 puts hammers on the track: the first raises speed from 10 to 14, and a later one
		// raises it to 18.
		Assert.Equal(14, PlayerController.speed);
		Assert.True(scene.Player.GetComponent<BoxCollider>().isTrigger && Logged("Sound: Power"));
		Assert.True(Racer.PowerBar.activeSelf && Racer.HammerParticle.activeSelf && !Racer.PlayerBooster.activeSelf);
		Do("wait 1");
		Assert.InRange(Racer.PowerBar.GetComponent<UnityEngine.UI.Image>().fillAmount, 0.6f, 0.8f);
		Do("wait 2.9");
		Assert.True(Logged("YOUR_ACHIEVEMENT_ID_7") && PlayerController.RUN);
		Do("wait 0.4");
		Assert.Equal(18, PlayerController.speed);
		Assert.True(scene.Player.GetComponent<BoxCollider>().isTrigger && Racer.PowerBar.activeSelf);
		// Stopping the run by hand lets the power wear off, which should bring back the solid
		// collider and speed 10.
		PlayerController.RUN = false;
		Do("wait 4");
		Assert.False(scene.Player.GetComponent<BoxCollider>().isTrigger || Racer.PowerBar.activeSelf || PlayerController.speed != 10);
	}

	[Fact]
	public void GrassPatchHidesWhenTheRacerReachesItsDetector()
	{
		Build();
		Do("tap", "wait 1.5");
		Assert.True(Racer.Grass1.activeSelf);
		Do("wait 0.5");
		Assert.True(!Racer.Grass1.activeSelf && Racer.Grasss2.activeSelf);
	}

	[Fact]
	public void BackgroundChangesEveryTwoMinutes()
	{
		Build();
		var background = scene.Background.GetComponent<BackgroundController>();
		Material material = scene.Background.GetComponent<MeshRenderer>().material;
		// Half a second before the 120 s mark no texture is set yet.
		Do("wait 119.5");
		Assert.Null(material.mainTexture);
		Do("wait 1");
		int index = Array.IndexOf(background.textures, material.mainTexture);
		// The expected plane tint is picked by the same index as the chosen background texture.
		ColorUtility.TryParseHtmlString(new[] { "#350D00FF", "#270B23FF", "#222234FF" }[index], out Color tint);
		Assert.Equal(tint, background.Plane.GetComponent<MeshRenderer>().material.color);
	}

	[Fact]
	public void RateShareRewardAndMoreGamesButtons()
	{
		Build();
		GameOver();
		Transform rate = scene.Buttons["rate"].transform;
		Do("click rate");
		Assert.NotEqual(1f, rate.localScale.x);
		Do("wait 0.3", "click more", "click share", "click reward");
		Assert.True(rate.localScale.x == 1 && scene.Buttons["reward"].transform.localScale.x != 1);
		// Splitting into three pieces means the store address prefix was logged exactly twice.
		Assert.Equal(3, log.ToString().Split("Open URL: https://play.google.com/store/apps/details?id=").Length);
		Assert.True(Logged("Android: currentActivity.startActivity(android.content.Intent)"));
	}

	[Fact]
	public void PlayGamesSignsInAndShowsItsScreens()
	{
		Build();
		GameOver();
		Do("click leaderboard", "click achievements");
		Assert.True(Logged("Signed in!") && Logged("Leaderboard screen") && Logged("Achievements screen"));
	}

	[Fact]
	public void AdsFreeNeedsAReadyStoreAndAPaidPurchase()
	{
		// Clearing the private static store controller makes the purchaser report itself
		// uninitialized for the first purchase.
		typeof(Purchaser).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Build();
		Purchaser.Instance.BuyAdFree();
		Assert.True(Logged("BuyProductID FAIL. Not initialized."));
		GameOver();
		Do("click adfree", "click restore");
		Assert.True(Logged("Ad shown: interstitial") && Logged("OnPurchaseFailed") && Logged("Not supported on this platform. Current = Android"));
		Assert.Equal("0", PlayerPrefs.GetString("ADS_FREE", "0"));
		UnityPurchasing.storePays = true;
		Do("click adfree");
		Assert.Equal("1", PlayerPrefs.GetString("ADS_FREE"));
		Do("click home");
		// Emptying the captured log means the check below sees only output from the next game
		// over.
		log.GetStringBuilder().Clear();
		GameOver();
		Assert.True(scene.GameOverDialog.activeSelf && !Logged("Ad shown"));
	}

	[Fact]
	public void PromoImageShowsAtTheFirstStartOnlyAndOpensItsStorePage()
	{
		// An address that cannot be fetched makes the promo download fail, so the promo is never
		// shown.
		Build(0, "file:///nowhere/");
		Do("wait 0.1");
		Assert.True(Logged("Promo download failed"));
		// Program.Do returns this status when asked to click a promo that is not on screen.
		Assert.Equal("promo is not on screen", Do("click promo"));
		Engine.Clear();
		Build();
		Do("wait 0.1", "click promo");
		Assert.True(Racer.DownloadImage.gameObject.activeSelf && Racer.DownloadImage.sprite.texture.width == 64);
		Assert.True(Logged("Open URL: https://play.google.com/store/apps/details?id=com.example.promo"));
		// Building again without clearing the engine counts as a later start, so the promo stays
		// hidden.
		scene = Scene.Build();
		Do("wait 0.1");
		Assert.False(Racer.DownloadImage.gameObject.activeSelf);
	}
}

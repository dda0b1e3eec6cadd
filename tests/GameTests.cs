/*
 * Plays the game scene with the host's typed commands, then reads objects, PlayerPrefs and the
 * advert count to check the car, bots, zombies, finish line and game states. Each wait runs sixty
 * frames a second, and the fixed seed from the base class keeps random spawns and stars
 * repeatable, so the asserted ranges hold.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class GameTests : HostTest
{
	/// <summary>
	/// Clones the camera's template 0, a bot, or 1, a zombie, on the road's centre at z, turned yaw
	/// degrees; it is live at once and wakes on the next frame.
	/// </summary>
	static GameObject Spawn(int prefab, float z, float yaw)
	{
		return Object.Instantiate(Get<gCamera>("Camera").bots[prefab], new Vector3(0, 0, z), Quaternion.Euler(0, yaw, 0));
	}

	/// <summary>
	/// Counts win-screen images now showing the star sprite rather than the noStar they are built
	/// with.
	/// </summary>
	static int StarsShown()
	{
		return new[] { "star1", "star2", "star3" }.Count(n => Get<Image>(n).sprite.name == "star");
	}

	[Fact]
	public void ButtonsAndTiltDriveTheCarAndTheHud()
	{
		// wait 2 runs 120 frames with up held and acceleration x at 0.3; speed starts at 14, hence
		// the ranges.
		Play("game", "Car SetMoveUp true", "tilt 0.3", "wait 2");
		gCarController car = Get<gCarController>("Car");
		Assert.InRange(car.speed, 17, 20);
		Assert.InRange(car.transform.position.x, 1, 20);
		Assert.InRange(car.transform.rotation.eulerAngles.y, 1, 10);
		Assert.InRange(car.body.transform.localRotation.eulerAngles.z, 1, 10);
		Assert.NotEqual(0, car.backWheels[0].transform.localRotation.eulerAngles.x);
		Assert.InRange(car.snd.pitch, 0.72f, 0.8f);
		Assert.Matches("^(6[5-9]|7[0-5]) KMH$", Get<Text>("speed1").text);
		Assert.Matches("^[1-9][0-9] M$", Get<Text>("dist2").text);
	}

	[Fact]
	public void SpeedStaysWithinItsLimits()
	{
		// Twenty seconds reaches each limit: near 47 holding up, then near the starting 14 holding
		// down.
		Play("game", "Car SetMoveUp true", "wait 20");
		Assert.InRange(Get<gCarController>("Car").speed, 47, 47.035f);
		Do("Car SetMoveUp false", "Car SetMoveDown true", "wait 20");
		Assert.InRange(Get<gCarController>("Car").speed, 13.915f, 14);
	}

	[Fact]
	public void SpawnersAndTheCameraAddBotsThatDriveAndAreRemovedBehind()
	{
		Play("game");
		GameObject camera = GameObject.Find("Camera"), car = GameObject.Find("Car");
		camera.SetActive(false);
		car.GetComponent<gCarController>().isActive = false;
		car.transform.position = new Vector3(0, 0, 40);
		Do("wait 3");
		GameObject bot = Assert.Single(GameObject.FindGameObjectsWithTag("Bot"));
		Vector3 at = bot.transform.position;
		Do("wait 0.5");
		Assert.True(Vector3.Distance(at, bot.transform.position) > 1);
		// Destroy only marks the bot; it leaves the scene at the end of the next frame the wait
		// runs.
		Object.Destroy(bot);
		Do("wait 3");
		Assert.Empty(GameObject.FindGameObjectsWithTag("Bot"));

		camera.SetActive(true);
		Do("wait 8");
		// The camera is expected 10 behind the car's z of 40, the gap it is built with.
		Assert.Equal(30, camera.transform.position.z);
		Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Bot"));
		Assert.All(GameObject.FindGameObjectsWithTag("Bot"), b => Assert.InRange(b.transform.position.z, 40, 320));

		car.transform.position = new Vector3(0, 0, 300);
		Do("wait 1.1");
		Assert.All(GameObject.FindGameObjectsWithTag("Bot"), b => Assert.True(b.transform.position.z >= 294));
	}

	[Fact]
	public void BotSlowsNearABotAheadAndSpeedsUpAgain()
	{
		Play("game");
		GameObject bot = Spawn(0, 200, 0), ahead = Spawn(1, 0, 0);
		bot.transform.position = new Vector3(20, 0, 200);
		float first = 0;
		for (int i = 0; i < 30; i++)
		{
			// Reset 5 ahead before each frame, the zombie stays inside the checker's box, 2 to 6
			// ahead, yet clear of the bot's body: twice the gap, 10, is not under the sizes' sum,
			// 5.
			ahead.transform.position = bot.transform.position + new Vector3(0, 0, 5);
			Engine.Frame();
			if (i == 0) first = bot.GetComponent<gBot>().speed;
		}
		float slowed = bot.GetComponent<gBot>().speed;
		Assert.True(slowed < first);
		Object.Destroy(ahead);
		Do("wait 0.5");
		Assert.True(bot.GetComponent<gBot>().speed > slowed);
	}

	[Fact]
	public void HittingABotLosesWithTheCrashSoundMoneySavedAndAdvertsOnAboutHalf()
	{
		PlayerPrefs.SetInt("score", 50);
		Play("game");
		Spawn(0, 12, 180);
		Do("wait 1");
		Assert.NotNull(GameObject.Find("screenLose"));
		Assert.False(Get<AudioSource>("sndCar").isPlaying);
		Assert.True(Get<AudioSource>("sndCrash").isPlaying);
		Assert.Equal(100, PlayerPrefs.GetInt("score", 0));

		int shown = Advertisement.shown;
		// Each SetLose may or may not show an advert; over 200 calls the count should land near
		// half.
		for (int i = 0; i < 200; i++)
		{
			gGameManager.Instance.SetLose();
		}
		Assert.InRange(Advertisement.shown - shown, 70, 130);
	}

	[Fact]
	public void HittingAZombieLeavesItsEffectAndRemovesIt()
	{
		Play("game");
		// Renaming the clone made at the start means the later fx(Clone) lookup cannot return it.
		GameObject.Find("fx(Clone)").name = "preloaded fx";
		GameObject zombie = Spawn(1, 8, 0);
		Do("wait 1");
		Assert.DoesNotContain(zombie, GameObject.FindGameObjectsWithTag("Bot"));
		Assert.Equal(0.3f, GameObject.Find("fx(Clone)").transform.position.y, 3);
		Assert.Null(GameObject.Find("screenLose"));
	}

	[Fact]
	public void ReachingTheFinishWinsStarsMoneyAndOpensTheNextLevel()
	{
		PlayerPrefs.SetInt("score", 10);
		Play("game");
		GameObject.Find("Car").transform.position = new Vector3(0, 0, 395);
		Do("wait 1");
		Assert.Equal(0, Time.timeScale);
		Assert.NotNull(GameObject.Find("screenWin"));
		int money = PlayerPrefs.GetInt("score", 0);
		Assert.InRange(money, 10 + 396, 10 + 399);
		Assert.Equal(money.ToString(), Get<Text>("scoreText").text);
		Assert.Equal(StarsShown(), PlayerPrefs.GetInt("lvl1", -1));
		// 0 rather than the default -1 shows the next level was written with no stars.
		Assert.Equal(0, PlayerPrefs.GetInt("lvl2", -1));
	}

	[Fact]
	public void AWinGivesOneToThreeStars()
	{
		int[] stars = new int[30];
		// Random is seeded once per test, so the thirty wins draw differently.
		for (int i = 0; i < stars.Length; i++)
		{
			Play("game");
			Get<gGame>("Game").Win();
			stars[i] = StarsShown();
		}
		Assert.All(stars, s => Assert.InRange(s, 1, 3));
		Assert.Contains(3, stars);
	}

	[Fact]
	public void WinningAgainKeepsTheNextLevelsStars()
	{
		PlayerPrefs.SetInt("currentLevel", 4);
		PlayerPrefs.SetInt("lvl5", 3);
		Play("game");
		Get<gGame>("Game").Win();
		Assert.Equal(3, PlayerPrefs.GetInt("lvl5", -1));
	}

	[Fact]
	public void GameStateFollowsPausePlayWinAndLoss()
	{
		Play("game", "GameManager SetPause");
		Assert.Equal(gGameManager.GameState.Pause, gGameManager.Instance.GetGameState());
		Do("GameManager SetPlay");
		Assert.Equal(gGameManager.GameState.Play, gGameManager.Instance.GetGameState());
		Get<gGame>("Game").Win();
		Assert.Equal(gGameManager.GameState.Win, gGameManager.Instance.GetGameState());
		gGameManager.Instance.SetLose();
		Assert.Equal(gGameManager.GameState.Lose, gGameManager.Instance.GetGameState());
	}

	[Fact]
	public void PauseFreezesTheRunAndPlayResumesIt()
	{
		Play("game", "wait 0.5", "GameManager SetPause");
		float z = GameObject.Find("Car").transform.position.z;
		Do("wait 1");
		Assert.Equal(z, GameObject.Find("Car").transform.position.z);
		Assert.NotNull(GameObject.Find("screenPause"));
		Assert.Null(GameObject.Find("screenGame"));
		Assert.False(Get<AudioSource>("sndCar").isPlaying);

		Do("GameManager SetPlay", "wait 1");
		Assert.True(GameObject.Find("Car").transform.position.z > z + 10);
		Assert.Null(GameObject.Find("screenPause"));
		Assert.True(Get<AudioSource>("sndCar").isPlaying);
	}

	[Fact]
	public void LeavingARunRestartsOrLoadsTheMenuWithTimeRunning()
	{
		// Application.LoadLevel leaves Time.timeScale alone, so each timeScale check sees what the
		// game's own calls set.
		Play("game", "wait 1", "GameManager SetPause", "GameManager SetRestart");
		Assert.Equal("game", Application.loadedLevelName);
		Assert.Equal(0, GameObject.Find("Car").transform.position.z);
		Assert.Equal(1, Time.timeScale);

		Do("GameManager SetPause", "GameManager SetMenuScreen");
		Assert.NotNull(GameObject.Find("screenMenu"));
		Assert.Equal(1, Time.timeScale);

		Play("game", "GameManager SetPause", "GameManager SetLevelScreen");
		Assert.NotNull(GameObject.Find("screenLevels"));
		Assert.Equal(1, Time.timeScale);
	}
}

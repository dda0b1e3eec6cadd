/*
 * Tests drive the menu and shop scenes by seeding PlayerPrefs, loading a scene and sending
 * commands through the HostTest helpers. They then check level sprites, star counts, texts, saved
 * prefs, the loaded scene name and the Advertisement counter.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class MenuTests : HostTest
{
	[Fact]
	public void LevelListShowsOpenLevelsWithTheirStarsAndTheFlagIsUsedOnce()
	{
		PlayerPrefs.SetInt("lvl2", 3);
		PlayerPrefs.SetInt("levelScreen", 1);
		Play("menu");
		Assert.Null(GameObject.Find("screenMenu"));
		Transform level1 = GameObject.Find("level1").transform, level2 = GameObject.Find("level2").transform, level3 = GameObject.Find("level3").transform;
		// Level 1 is open with no saved key. Level 2 opens because lvl2 is saved, and level 3
		// stays blocked without lvl3.
		Assert.Equal(new[] { "lvlOpen", "stars0", "lvlOpen", "stars3", "lvlBlock" }, new[] { Sprite(level1), Sprite(level1.FindChild("stars")), Sprite(level2), Sprite(level2.FindChild("stars")), Sprite(level3) });
		Assert.False(level3.FindChild("stars").gameObject.activeSelf || level3.FindChild("label").gameObject.activeSelf);
		Assert.Equal("3/30", Get<Text>("playerStars").text);
		Assert.Equal(0, PlayerPrefs.GetInt("levelScreen", -1));

		Play("menu");
		Assert.NotNull(GameObject.Find("screenMenu"));
		Assert.Null(GameObject.Find("screenLevels"));
	}

	[Fact]
	public void LevelBeyondMaxLevelStaysLockedAndCountsNoStars()
	{
		PlayerPrefs.SetInt("lvl7", 2);
		Program.Start("menu");
		PlayerPrefs.SetInt("levelScreen", 1);
		Action<string> build = Engine.Build;
		// Wraps the original Build so maxLevel is set to 5 right after each scene is built.
		Engine.Build = name => { build(name); GameObject.Find("Menu").GetComponent<gMenuManager>().maxLevel = 5; };
		Application.LoadLevel("menu");
		Do("Menu LoadLevel 7");
		Assert.Equal("lvlBlock", Sprite(GameObject.Find("level7").transform));
		// With maxLevel 5 the total is 15, three stars per level, and the 2 stars saved under lvl7
		// are not counted.
		Assert.Equal("0/15", Get<Text>("playerStars").text);
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void OpenLevelIsSavedAndLoadedButALockedOneDoesNothing()
	{
		PlayerPrefs.SetInt("lvl2", 1);
		Play("menu", "Menu LoadLevel 3");
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.False(PlayerPrefs.HasKey("currentLevel"));

		Do("Menu LoadLevel 2");
		Assert.Equal("game", Application.loadedLevelName);
		Assert.Equal(2, PlayerPrefs.GetInt("currentLevel", 0));
	}

	[Fact]
	public void SceneButtonsLoadTheNamedScene()
	{
		Play("menu", "Menu LoadScene shop");
		Assert.Equal("shop", Application.loadedLevelName);
		Do("Shop LoadScene menu");
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void ShopShowsTheSavedMoney()
	{
		PlayerPrefs.SetInt("score", 120);
		Play("shop");
		Assert.Equal("120$", Get<Text>("textScore").text);
	}

	[Fact]
	public void MenuAndShopShowAnAdvertAfterSevenSecondsThenEveryTwentySeven()
	{
		Play("menu", "wait 6.9");
		Assert.Equal(0, Advertisement.shown);
		// Time reaches 7.1 here for the first advert. The next comes at 7 + 27 = 34, so 33.9 shows
		// nothing and the extra 0.3 reaches 34.2.
		Do("wait 0.2", "wait 26.8");
		Assert.Equal(1, Advertisement.shown);
		Do("wait 0.3");
		Assert.Equal(2, Advertisement.shown);

		Play("shop", "wait 7.1");
		// The counter carries over from the menu run, so the shop's first advert at 7.1 makes 3.
		Assert.Equal(3, Advertisement.shown);
	}

	[Fact]
	public void ShowAdsShowsOneAdvertASecondLater()
	{
		Play("menu");
		Assert.Equal("YOUR_UNITY_ADS_GAME_ID", Advertisement.gameId);
		Do("ADS ShowADS", "wait 0.9");
		Assert.Equal(0, Advertisement.shown);
		// After 0.9 plus 0.2, 1.1 seconds have passed, which is past the one-second delay.
		Assert.Contains("Finished", Printed("wait 0.2", "wait 1"));
		Assert.Equal(1, Advertisement.shown);
	}

	[Fact]
	public void HostPrintsOneLineForABadCommandAndGoesOn()
	{
		Program.Start("menu");
		// Each bad command prints one line and the rest still run. Level 0 fails with an
		// out-of-range index and the scene stays on menu.
		string printed = Printed("nobody Tap", "wait soon", "Menu Fly", "Menu LoadLevel 0");
		Assert.Contains("No active object named nobody", printed);
		Assert.Contains("Bad command: wait soon", printed);
		Assert.Contains("SendMessage Fly has no receiver!", printed);
		Assert.Contains("IndexOutOfRangeException", printed);
		Assert.Equal("menu", Application.loadedLevelName);
	}
}

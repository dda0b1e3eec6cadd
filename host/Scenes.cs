// The menu, game and shop scenes as their scene files would hold them, built from the game's script
// classes. Sprites are blank placeholder art; the numbers the code leaves to the inspector are picked
// so that a run plays.
using UnityEngine;
using UnityEngine.UI;

static class Scenes
{
	/// <summary>
	/// Runs after the engine clears the scene on each load; every scene gets an ADS object first,
	/// and a name outside the three adds nothing else.
	/// </summary>
	public static void Build(string name)
	{
		Make("ADS").AddComponent<TorroRenADS>();
		if (name == "menu") Menu();
		if (name == "game") Game();
		if (name == "shop") Make("Shop").AddComponent<gShopController>().textScore = Label("textScore", null, "");
	}

	/// <summary>
	/// Each object joins the running scene as it is made; x, y and z are local to the parent, so
	/// lanes at x -3 and 3 follow their spawner's z.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject o = new GameObject(name);
		if (parent != null) o.transform.SetParent(parent.transform);
		o.transform.localPosition = new Vector3(x, y, z);
		return o;
	}

	static Text Label(string name, GameObject parent, string text)
	{
		Text t = Make(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	static Image Picture(string name, GameObject parent, string sprite)
	{
		Image i = Make(name, parent).AddComponent<Image>();
		i.sprite = new Sprite { name = sprite };
		return i;
	}

	/// <summary>
	/// Sizes are full widths: two boxes overlap when, on every axis, twice the distance between
	/// their centres is under the sum of their sizes.
	/// </summary>
	static void Box(GameObject o, float x, float y, float z, bool trigger)
	{
		Collider c = o.AddComponent<Collider>();
		c.size = new Vector3(x, y, z);
		c.isTrigger = trigger;
	}

	static void Menu()
	{
		GameObject menu = Make("Menu");
		menu.AddComponent<MenuManager>();
		gMenuManager m = menu.AddComponent<gMenuManager>();
		m.screenMenu = Make("screenMenu");
		Label("title", m.screenMenu, "MENU");
		m.screenLevels = Make("screenLevels");
		// Built inactive, so the level buttons and star text under it are hidden from
		// GameObject.Find and the host's printout until the screen is switched on.
		m.screenLevels.SetActive(false);
		m.maxLevel = 10;
		m.levelsOpen = new bool[10];
		m.lvlButtons = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			m.lvlButtons[i] = Picture("level" + (i + 1), m.screenLevels, "lvlBlock").gameObject;
			Picture("stars", m.lvlButtons[i], "stars0");
			Label("label", m.lvlButtons[i], (i + 1).ToString());
		}
		m.starsImg = new Sprite[4];
		for (int i = 0; i < 4; i++)
		{
			m.starsImg[i] = new Sprite { name = "stars" + i };
		}
		m.lvlOpen = new Sprite { name = "lvlOpen" };
		m.lvlBlock = new Sprite { name = "lvlBlock" };
		m.playerStarsText = Label("playerStars", m.screenLevels, "");
	}

	static void Game()
	{
		AudioSource sndCar = Make("sndCar").AddComponent<AudioSource>();
		sndCar.isPlaying = true;
		Make("sndCrash").AddComponent<AudioSource>();

		gGameManager gm = Make("GameManager").AddComponent<gGameManager>();
		gm.playerInfo = new gGameManager.PlayerInfo();
		gm.screenGame = Make("screenGame");
		gm.screenPause = Make("screenPause");
		gm.screenWin = Make("screenWin");
		gm.screenLose = Make("screenLose");
		Label("pauseText", gm.screenPause, "PAUSE");
		Label("scoreText", gm.screenWin, "");
		Label("loseText", gm.screenLose, "CRASH");
		gm.screenWin.SetActive(false);
		gm.screenLose.SetActive(false);
		gm.starsSprite = new Sprite[3];
		gm.starsImg = new Image[3];
		for (int i = 0; i < 3; i++)
		{
			// The win sprites are all named star, against noStar on the images, which is what the
			// tests count.
			gm.starsSprite[i] = new Sprite { name = "star" };
			gm.starsImg[i] = Picture("star" + (i + 1), gm.screenWin, "noStar");
		}

		GameObject car = Make("Car");
		car.tag = "Player";
		car.AddComponent<Rigidbody>();
		Box(car, 2, 2, 4, false);
		gCarController c = car.AddComponent<gCarController>();
		c.body = Make("body", car);
		c.frontWheels = new[] { Make("wheelFL", car, -1, 0, 1.3f), Make("wheelFR", car, 1, 0, 1.3f) };
		c.backWheels = new[] { Make("wheelBL", car, -1, 0, -1.3f), Make("wheelBR", car, 1, 0, -1.3f) };
		c.isActive = true;
		c.speed = 14;
		c.wheelRotationSpeed = 20;
		c.moveXSpeed = 30;
		c.bodyMaxAngle = 30;
		c.wheelMaxAngle = 1;
		c.snd = sndCar;
		c.textSpeed1 = Label("speed1", gm.screenGame, "");
		c.textSpeed2 = Label("speed2", gm.screenGame, "");
		c.textDist1 = Label("dist1", gm.screenGame, "");
		c.textDist2 = Label("dist2", gm.screenGame, "");

		// Prefabs: templates kept out of the running scene.
		GameObject fx = Make("fx");
		GameObject bot = Make("bot");
		bot.tag = "Bot";
		bot.AddComponent<Rigidbody>();
		Box(bot, 2, 2, 4, false);
		bot.AddComponent<gBot>().speed = 10;
		// As a child of the bot, the checker shares the bot's Rigidbody, so the engine never pairs
		// it with its own bot; its trigger box spans 2 to 6 ahead of the bot's centre.
		GameObject checker = Make("checker", bot, 0, 0, 4);
		Box(checker, 2, 2, 4, true);
		checker.AddComponent<gChecker>().tagCheck = "Bot";
		GameObject zombie = Make("zombie");
		zombie.tag = "Bot";
		// With no Rigidbody, the zombie meets only colliders that have one, such as the car or a
		// checker; two bodiless colliders share a null body and are skipped.
		Box(zombie, 1, 2, 1, true);
		zombie.AddComponent<gBotZombie>().fx = new[] { fx };
		// Out of the scene's list, these three only serve as templates to clone.
		Engine.Prefab(fx);
		Engine.Prefab(bot);
		Engine.Prefab(zombie);

		gGame game = Make("Game").AddComponent<gGame>();
		game.starter = Make("starter");
		game.player = car;
		game.preLoadedGO = new[] { fx };

		gCamera cam = Make("Camera", null, 0, 5, -10).AddComponent<gCamera>();
		// Tests clone bots[0] as a bot and bots[1] as a zombie, so the order matters.
		cam.bots = new[] { bot, zombie };
		cam.player = car.transform;

		for (int i = 1; i <= 3; i++)
		{
			GameObject s = Make("spawner" + i, null, 0, 0, 100 * i);
			s.tag = "Respawn";
			gBotAdder a = s.AddComponent<gBotAdder>();
			a.bots = new[] { bot };
			a.points = new[] { Make("lane1", s, -3, -0.65f).transform, Make("lane2", s, 3, -0.65f).transform };
		}

		GameObject finish = Make("finish", null, 0, 0, 400);
		// With the car 4 deep and this box 2 deep, they touch once the car's centre is within 3 of
		// z 400, past z 397.
		Box(finish, 40, 10, 2, true);
		finish.AddComponent<gFinisher>().game = game;
		finish.AddComponent<gEnder>();
	}
}

// The scenes that a Unity project would hold as files, built in code with the objects, tags, child names
// and inspector fields that the scripts look up: LoadLevelScene, MainMenu, and one level layout shared by
// every "<Stage><n>" scene.
using UnityEngine;

/// <summary>
/// Holds the scene builders that Engine runs by name when a scene loads; each builder makes its
/// objects through Obj, so every object it makes has a Renderer, which Player.Shown needs before an
/// object can be looked at or tapped.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The index in this array becomes PlayStage.m_stageIdx of each stage button, and each name is
	/// the prefix of its level scenes, such as "Jungle7".
	/// </summary>
	public static readonly string[] Stages = { "City", "Jungle", "Country", "CityBonus" };

	/// <summary>
	/// Must run before Engine.Start, because a load looks its builder up by name. The loop
	/// registers 4 × 21 = 84 level scenes that all share the Level builder.
	/// </summary>
	public static void Register()
	{
		Engine.AddScene("LoadLevelScene", () => Obj("Loader", null).AddComponent<LoadScene>());
		Engine.AddScene("MainMenu", MainMenu);
		foreach (string stage in Stages)
			for (int level = 1; level <= 21; level++)
				Engine.AddScene(stage + level, Level);
	}

	/// <summary>
	/// The parent is set before the local position, so the coordinates are relative to the parent.
	/// </summary>
	static GameObject Obj(string _name, GameObject _parent, float _x = 0, float _y = 0, float _z = 0)
	{
		GameObject o = new GameObject(_name);
		if (_parent)
			o.transform.parent = _parent.transform;
		o.transform.localPosition = new Vector3(_x, _y, _z);
		o.AddComponent<Renderer>();
		return o;
	}

	/// <summary>
	/// A null method becomes "", which UIButton.Update skips on release. A null panel brings in no
	/// panel. T lets pads and level tiles be UIActionBtn.
	/// </summary>
	static T Button<T>(GameObject _parent, string _name, MonoBehaviour _script, string _method, string _panel = null) where T : UIButton
	{
		T button = Obj(_name, _parent).AddComponent<T>();
		button.scriptWithMethodToInvoke = _script;
		button.methodToInvoke = _method ?? "";
		button.panelToBringIn = _panel;
		return button;
	}

	static UIButton Button(GameObject _parent, string _name, MonoBehaviour _script, string _method, string _panel = null)
	{
		return Button<UIButton>(_parent, _name, _script, _method, _panel);
	}

	static SpriteText Text(GameObject _parent, string _name)
	{
		return Obj(_name, _parent).AddComponent<SpriteText>();
	}

	/// <summary>
	/// Adds _count AudioSource components to one object: three on the helicopter and five on
	/// EndSounds.
	/// </summary>
	static void Sounds(GameObject _o, int _count)
	{
		for (int i = 0; i < _count; i++)
			_o.AddComponent<AudioSource>();
	}

	/// <summary>
	/// Helecopter.Start and UIButton.Update find the manager by this tag. The caller adds the
	/// panels as its children afterwards, and UIPanelManager.Start shows only the first child, so
	/// the first Obj under it becomes the opening panel.
	/// </summary>
	static MenuInvokeMethods PanelManager(out GameObject _manager)
	{
		_manager = Obj("PanelManager", null);
		_manager.tag = "PanelManager";
		_manager.AddComponent<UIPanelManager>();
		MenuInvokeMethods menu = _manager.AddComponent<MenuInvokeMethods>();
		menu.m_panelManagerObj = _manager;
		menu.m_social = Obj("Social", null).AddComponent<SocialMediaScript>();
		return menu;
	}

	static void SoundButtons(MenuInvokeMethods _menu, GameObject _panel)
	{
		_menu.m_soundOnButton = Button(_panel, "SoundOn", _menu, "SwitchSounds");
		_menu.m_soundOffButton = Button(_panel, "SoundOff", _menu, "SwitchSounds");
	}

	static void CoinShop(MenuInvokeMethods _menu, GameObject _panel)
	{
		foreach (string pack in new[] { "10Thousand", "75Thousand", "200Thousand", "1Million" })
			Button(_panel, "Buy" + pack + "Coins", _menu, "Buy" + pack + "Coins");
	}

	/// <summary>
	/// MainMenu is the first panel made, so it is the one shown when the scene starts.
	/// </summary>
	static void MainMenu()
	{
		GameObject ui;
		MenuInvokeMethods menu = PanelManager(out ui);
		GameObject main = Obj("MainMenu", ui), stageSelect = Obj("StageSelect", ui), levelSelect = Obj("LevelSelect", ui);
		GameObject options = Obj("Options", ui), coinShop = Obj("CoinShop", ui), leaderboard = Obj("Leaderboard", ui);

		// On release the button first calls menu.StageSelect and then brings in the StageSelect
		// panel, in the order of UIButton.Update.
		Button(main, "Play", menu, "StageSelect", "StageSelect");
		// With no script, this button only brings in the panel.
		Button(main, "OptionsButton", null, null, "Options");
		Button(main, "CoinShopButton", menu, "PressedCoinShopMenu", "CoinShop");
		Button(main, "LeaderboardButton", menu, "PressedLeaderboards", "Leaderboard");
		Button(main, "TapJoyButton", menu, "TapJoyButton");
		Button(main, "ShareButton", menu.m_social, "MenuShareEmail");
		Button(main, "FeedbackButton", menu.m_social, "Feedback");
		Button(main, "StatusButton", menu.m_social, "MenuRefreshSpriteText");
		menu.m_social.twitterCopy = Text(main, "StatusText");
		// TopBanner is a root object and not a panel, so changing panels never turns it off.
		GameObject banner = Obj("TopBanner", null);
		Obj("iPadAd", banner);
		Obj("iPhoneAd", banner);
		menu.m_topBanner = banner;
		SoundButtons(menu, options);
		CoinShop(menu, coinShop);

		// PlayStage looks four parents up for SetLevels, and for its sibling StageLock.
		SetLevels setLevels = stageSelect.AddComponent<SetLevels>();
		stageSelect.AddComponent<SetScrollList>();
		// The chain is StageSelect, StageList, Items, item, button, so the stage button's fourth
		// parent is StageSelect.
		GameObject list = Obj("StageList", stageSelect);
		menu.m_stageScroll = list.AddComponent<UIScrollList>();
		GameObject items = Obj("Items", list);
		for (int i = 0; i < Stages.Length; i++)
		{
			GameObject item = Obj(Stages[i] + "Item", items);
			Obj("StageLock", item);
			// The button is made with no script because PlayStage can only be added once the
			// button's object exists. The script is then set to it by hand.
			UIButton play = Button(item, Stages[i], null, "Play");
			PlayStage stage = play.gameObject.AddComponent<PlayStage>();
			stage.m_stageIdx = i;
			play.scriptWithMethodToInvoke = stage;
		}

		setLevels.m_stageName = Obj("StageName", levelSelect);
		setLevels.m_stageName.AddComponent<PackedSprite>();
		GameObject levels = Obj("Levels", levelSelect);
		Button(levelSelect, "ShowTime", levels.AddComponent<ShowTimes>(), "ShowTime");
		// One tile for each of the 21 levels. m_levelNumber is zero-based, so tile "Level1" gets
		// 0.
		for (int i = 0; i < 21; i++)
		{
			GameObject tile = Button<UIActionBtn>(levels, "Level" + (i + 1), null, null).gameObject;
			for (int star = 0; star < 3; star++)
				Obj("levelReward", tile).AddComponent<PackedSprite>();
			Obj("Lock", tile);
			LevelSelect select = tile.AddComponent<LevelSelect>();
			select.m_levelNumber = i;
			select.m_levelNumberText = Text(tile, "Number");
			select.m_timesText = Text(tile, "Time");
		}

		// Made with new GameObject and not Obj, so it has no Renderer and Player.Shown leaves it
		// out. Player.Frames prints its pick once its ads list is set.
		NADSManager nads = new GameObject("NADS").AddComponent<NADSManager>();
		nads.nadsIdentifier = "example";
		nads.defaultNADSTexture = new Texture2D(512, 256);
	}

	// A start pad, a floor and a rock to fly over, a baddie, spinning stars and the end platform 180 ahead.
	static void Level()
	{
		// The helicopter starts at y 5, above the StartPad at y 4. The pad has no collider, so
		// resting on it is not a crash.
		GameObject heli = Obj("Helecopter", null, 0, 5, 0);
		heli.tag = "Player";
		heli.AddComponent<BoxCollider>();
		heli.AddComponent<Helecopter>();
		BaddieBlaster blaster = heli.AddComponent<BaddieBlaster>();
		Sounds(heli, 3);
		blaster.m_leftRocket = Rocket(heli, "LeftRocket", -1);
		blaster.m_rightRocket = Rocket(heli, "RightRocket", 1);

		Obj("StartPad", null, 0, 4, 0).transform.localScale = new Vector3(4, 0.5f, 4);
		// The floor spans z from -10 to 190 with its top at y 0. The rock spans y from 0 to 8 and
		// z from 95 to 105, so the helicopter must climb above 8 before it gets there.
		Rock("Floor", new Vector3(0, -5, 90), new Vector3(20, 10, 200));
		Rock("Rock", new Vector3(0, 4, 100), new Vector3(10, 8, 10));
		// It sits at the helicopter's height, so flying on without firing means meeting it. Its
		// tag is what PlayerMissile destroys.
		GameObject baddie = Obj("Baddie", null, 0, 5, 40);
		baddie.tag = "Baddie";
		baddie.transform.localScale = new Vector3(2, 2, 2);
		baddie.AddComponent<BoxCollider>();
		Obj("Star", null, 0, 15, 60).AddComponent<StarScript>();
		Obj("Star", null, 0, 15, 120).AddComponent<StarScript>();
		Obj("RenderSettings", null).AddComponent<GlobalRenderSettings>();

		// At z 180, so Helecopter.GetLevelDistance gives 180 − 0 = 180. Helecopter.OnTriggerEnter
		// ignores anything with this tag.
		GameObject end = Obj("EndPlatform", null, 0, 0, 180);
		end.tag = "EndPlatform";
		end.transform.localScale = new Vector3(10, 1, 10);
		end.AddComponent<BoxCollider>();
		end.AddComponent<Ending>();
		Sounds(Obj("EndSounds", end), 5);

		GameObject ui;
		MenuInvokeMethods menu = PanelManager(out ui);
		ui.transform.position = new Vector3(0, -1000, 0); // the UI's colliders stay apart from the level
		// GamePanel is made first, so it is the panel shown when the level starts.
		GameObject game = Obj("GamePanel", ui), win = Obj("WinPanal", ui), lose = Obj("LosePanal", ui), options = Obj("Options", ui);
		GameObject bubble = Obj("BuyBubble", ui), coinShop = Obj("CoinShop", ui), change = Obj("ChangeStage", ui);

		UIController controls = Obj("Controls", game).AddComponent<UIController>();
		controls.m_leftButton = Pad(game, "LeftButton");
		controls.m_rightButton = Pad(game, "RightButton");
		controls.m_liftButton = Pad(game, "LiftButton");
		// Only its tag identifies it; it is not set on UIController.
		Pad(game, "BlasterButton").tag = "BlasterButton";
		Timing(game, "Time").m_runningLevelTime = true;
		LevelTiming best = Timing(game, "Best");
		best.m_besLevelTime = best.m_runningBestTime = true;
		Timing(game, "Level").m_levelNumberFlag = true;
		Button(game, "PauseButton", menu, "Pause", "Options");

		GameObject stars = Obj("Stars", win);
		UIStarScript starScript = stars.AddComponent<UIStarScript>();
		foreach (string star in new[] { "StarOne", "StarTwo", "StarThree" })
			Obj(star, stars);
		Button(stars, "EmailButton", menu, "ShareIngameEmail");
		Button(win, "ShareSwitch", starScript, "SwitchStars");
		Timing(win, "WinTime").m_winningBestTime = true;
		// The lose panel gets no children before this loop, so its first child is its NextLevel
		// button.
		foreach (GameObject panel in new[] { win, lose })
		{
			Button(panel, "NextLevel", menu, "NextLevel");
			Button(panel, "TryAgain", menu, "TryAgain");
			Button(panel, "MainMenuButton", menu, "MainMenu");
			Button(panel, "BubbleShopButton", menu, "BringinBubble");
		}
		ShowSkips skips = Obj("Skips", lose).AddComponent<ShowSkips>();
		skips.m_nextLevelButton = lose.transform.GetChild(0).gameObject; // the lose panel's NextLevel
		// With its renderer off, Player.Shown skips the button, so the host cannot tap it.
		skips.m_nextLevelButton.renderer.enabled = false;
		UIButton skip = Button(skips.gameObject, "SkipButton", menu, "SkipLevel");
		skip.gameObject.AddComponent<BoxCollider>();
		skip.gameObject.AddComponent<SkipText>().m_textObj = Text(skips.gameObject, "SkipNumber").gameObject;

		Button(options, "Unpause", menu, "Unpause", "GamePanel");
		Button(options, "MainMenuButton", menu, "MainMenu");
		SoundButtons(menu, options);
		menu.m_playerAccountObj = Text(bubble, "Coins").gameObject;
		Button(bubble, "BuyBubbleButton", menu, "BuyBubble");
		Button(bubble, "CloseButton", menu, "CloseButton");
		CoinShop(menu, coinShop);
		Button(coinShop, "BackButton", menu, "BackButton");
		menu.m_ChangeStageAnim = Obj("StageAnim", change);
		menu.m_ChangeStageAnim.AddComponent<PackedSprite>();
		Button(change, "GoToNextStage", menu, "GoToNextStage");
		Button(change, "MainMenuButton", menu, "MainMenu");
	}

	/// <summary>
	/// The rocket is the helicopter's child, so Engine.Triggers treats the pair as related and
	/// raises no trigger between them.
	/// </summary>
	static GameObject Rocket(GameObject _heli, string _name, float _x)
	{
		GameObject rocket = Obj(_name, _heli, _x);
		rocket.transform.localScale = new Vector3(0.5f, 0.5f, 1);
		rocket.AddComponent<BoxCollider>();
		rocket.AddComponent<PlayerMissile>();
		return rocket;
	}

	// Faces in the order RockTextureScript takes them: front, back, right, left, top, bottom.
	static void Rock(string _name, Vector3 _at, Vector3 _size)
	{
		// Each face has zero size on its own axis. For the floor, size (20, 10, 200), front gets
		// (20, 10, 0), right gets (0, 10, 200) and top gets (20, 0, 200).
		GameObject rock = Obj(_name, null, _at.x, _at.y, _at.z);
		rock.transform.localScale = _size;
		rock.AddComponent<BoxCollider>();
		foreach (string face in new[] { "front", "back", "right", "left", "top", "bottom" })
		{
			bool side = face == "right" || face == "left", flat = face == "top" || face == "bottom";
			Obj(face, rock).transform.localScale = new Vector3(side ? 0 : _size.x, flat ? 0 : _size.y, side || flat ? _size.z : 0);
		}
		rock.AddComponent<RockTextureScript>();
	}

	static GameObject Pad(GameObject _panel, string _name)
	{
		UIActionBtn pad = Button<UIActionBtn>(_panel, _name, null, null);
		pad.width = pad.height = 150;
		return pad.gameObject;
	}

	/// <summary>
	/// The LevelTiming shares its object with a SpriteText. The caller sets which of its flags
	/// apply.
	/// </summary>
	static LevelTiming Timing(GameObject _panel, string _name)
	{
		return Text(_panel, _name).gameObject.AddComponent<LevelTiming>();
	}
}

// The start's scene: builds in code what the game's Unity scene holds, with every public field wired.
// Art is blank placeholders; prefabs wait under an inactive holder.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
	public static string PromoUrl = new Uri(AppContext.BaseDirectory + "promo/").AbsoluteUri;
	public GameObject Player, TapToStart, GameOverDialog, Background;
	public Image LevelBar;
	public List<GameObject> Screens = new List<GameObject>();
	public Dictionary<string, Button> Buttons = new Dictionary<string, Button>();

	// The promo object comes before the game scene and stays.
	public static void Server(string url)
	{
		var server = new GameObject("ServerController").AddComponent<ServerController>();
		server.ServerUrl = url;
		for (int i = 0; i < 180 && !server.IsDownloaded; i++) Engine.Frame();
	}

	public static Scene Build()
	{
		var scene = new Scene();
		Engine.Load(scene.Make);
		return scene;
	}

	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged", bool active = true)
	{
		var go = new GameObject(name) { tag = tag };
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y, z);
		go.SetActive(active);
		return go;
	}

	static GameObject Box<T>(GameObject go, float x, float y, float z, bool trigger) where T : Collider
	{
		var box = go.AddComponent<T>();
		box.size = new Vector3(x, y, z);
		box.isTrigger = trigger;
		return go;
	}

	static Texture[] Art(params string[] names) => Array.ConvertAll(names, n => new Texture { name = n });

	static T With<T>(GameObject go, Action<T> wire) where T : Component
	{
		var component = go.AddComponent<T>();
		wire(component);
		return component;
	}

	GameObject Screen(string name, GameObject parent, bool active)
	{
		var go = Obj(name, parent, active: active);
		Screens.Add(go);
		return go;
	}

	void Click(string key, GameObject go, Action<Button> action)
	{
		var button = Buttons[key] = go.AddComponent<Button>();
		button.onClick.AddListener(() => action(button));
	}

	// A level's only children are its hurdles: five segments round the centre (the lowest on the racer's
	// path), a Pass trigger just behind them, on some a Diamond or Hammer before them.
	static GameObject Level(int number, GameObject holder)
	{
		var level = Obj("Level" + number, holder);
		var hurdles = new GameObject[3 + number];
		for (int i = 0; i < hurdles.Length; i++)
		{
			var hurdle = hurdles[i] = Obj(i.ToString(), level, 0, 3, 10 * i);
			for (int k = 0; k < 5; k++)
			{
				double angle = (k * 72 - 90) * Math.PI / 180;
				var segment = Obj("Segment", hurdle, 2 * (float)Math.Cos(angle), 2 * (float)Math.Sin(angle), 0, number % 3 == 2 ? "Hex" : "Ring");
				Box<MeshCollider>(segment, 1.6f, 1.6f, 0.5f, false).AddComponent<MeshRenderer>();
			}
			Box<BoxCollider>(Obj("Pass", hurdle, 0, 0, 0.8f, "Pass"), 6, 6, 0.3f, true);
			if (i % 3 == 1) Box<BoxCollider>(Obj("Diamond", hurdle, 0, 0, -4, "Diamond"), 1, 6, 1, true);
			else if (i % 3 == 0 && number > 0) Box<BoxCollider>(Obj("Hammer", hurdle, 0, 0, -4, "Hammer"), 1, 6, 1, true);
		}
		With<PoolManager>(level, p => p.Hurdles = hurdles);
		With<Rotate>(level, r => { r.Rings = hurdles; r.angle = 360; });
		return level;
	}

	void Make()
	{
		var prefabs = Obj("Prefabs", active: false);
		var levels = new GameObject[10];
		for (int i = 0; i < levels.Length; i++) levels[i] = Level(i, prefabs);
		GameObject Effect(string name, int shards = 0)
		{
			var effect = Obj(name, prefabs);
			for (int i = 0; i < shards; i++) Obj("Shard", effect).AddComponent<Rigidbody>().gameObject.AddComponent<MeshRenderer>();
			return effect;
		}
		GameObject Grass(string name, float z)
		{
			var grass = Obj(name, null, 0, 0, z);
			Box<BoxCollider>(Obj("GrassDetector", grass, 0, 1, 20), 6, 6, 1, true).AddComponent<GrassDetector>();
			return grass;
		}
		var racerTextures = Art("Red", "Yellow", "Green", "Blue", "Purple");
		var ringAnim = Effect("RingAnim");

		var plane = Obj("Plane").AddComponent<MeshRenderer>().gameObject;
		Background = Obj("Background", null, 0, 0, 300).AddComponent<MeshRenderer>().gameObject;
		With<BackgroundController>(Background, b => { b.textures = Art("Background1", "Background2", "Background3"); b.Plane = plane; });

		var canvas = Obj("Canvas");
		LevelBar = Obj("LevelBar", canvas).AddComponent<Image>();
		LevelBar.fillAmount = 0;
		TapToStart = Screen("TapToStart", canvas, true);
		foreach (var child in new[] { "Hand", "TapText", "Menu" }) Obj(child, TapToStart);
		var arrow = Screen("Arrow", canvas, true);
		var great = Screen("GreatLabel", canvas, false);
		var spaceEffect = Obj("SpaceEffect", active: false);
		var powerBar = Screen("PowerBar", canvas, false);
		var restartTime = Screen("RestartTime", canvas, false).AddComponent<Text>();
		var download = Screen("DownloadImage", canvas, false).AddComponent<Image>();
		var continueDialog = Screen("ContinueDialog", canvas, false);
		GameOverDialog = Screen("GameOverDialog", canvas, false);
		var panel = Obj("Panel", GameOverDialog);
		Obj("ReplayHolder", GameOverDialog);
		var replay = Effect("ReplayPrefab").AddComponent<Button>().gameObject;

		Player = Box<BoxCollider>(Obj("Player", null, 0, 1, 0, "Player"), 0.8f, 0.8f, 1, false);
		Player.AddComponent<Rigidbody>();
		var racer = Obj("Racer", Player).AddComponent<SkinnedMeshRenderer>().gameObject;
		var booster = Obj("PlayerBooster", Player);
		var hammer = Obj("HammerParticle", Player, active: false);
		// The detector rides ahead of the racer, so a ring's Pass comes just before its segment.
		With<DetectRing>(Box<BoxCollider>(Obj("Detector", Player, 0, 0, 2), 0.5f, 0.5f, 0.5f, true), d =>
		{
			d.Racer = racer; d.Textures = racerTextures; d.Levels = levels; d.RingAnim = ringAnim; d.TaptoStart = TapToStart; d.Arrow = arrow;
		});
		var cam = Obj("Main Camera", null, 0, 4, -8);
		var player = With<PlayerController>(Player, p =>
		{
			p.Cam = cam; p.Flare = Effect("Flare"); p.Bombhit = Effect("Bombhit"); p.ParticleCube = Effect("ParticleCube", 4);
			p.ParticleHex = Effect("ParticleHex", 4); p.GemsParticle = Effect("GemsParticle"); p.ContinueDialog = continueDialog;
			p.Levels = levels; p.SpaceEffect = spaceEffect; p.RestartTime = restartTime; p.PlayerBooster = booster;
			p.HammerParticle = hammer; p.Textures = racerTextures; p.Racer = racer; p.PowerBar = powerBar; p.DownloadImage = download;
			p.Arrow = arrow; p.Grass1 = Grass("Grass1", 0); p.Grasss2 = Grass("Grasss2", 83); p.GreatLabel = great;
		});
		With<FollowScript>(cam, f => f.ObjectToFollow = Player);
		cam.AddComponent<CameraShake>();

		var managers = Obj("Managers");
		managers.AddComponent<AudioSource>();
		AudioClip Clip(string name) => new AudioClip { name = name };
		With<SoundManager>(managers, s => { s.GameOverClip = Clip("GameOver"); s.HitClip = Clip("Hit"); s.PowerClip = Clip("Power"); });
		var leaderBoard = managers.AddComponent<LeaderBoard>();
		var purchaser = managers.AddComponent<Purchaser>();
		With<UIController>(canvas, u => u.LevelBar = LevelBar);

		With<PowerController>(powerBar, p => p.fillImage = powerBar.AddComponent<Image>());
		Click("tap", TapToStart, b => { TapToStart.SetActive(false); player.StartGame(); });
		Click("promo", download.gameObject, b => player.OpenAppLink());
		var continueController = With<ContiuneController>(continueDialog, c =>
		{
			c.TimerImage = Obj("Timer", continueDialog).AddComponent<Image>(); c.GameOverDialog = GameOverDialog;
		});
		Click("continue", Obj("Continue", continueDialog), b => continueController.ContinueGame());

		Text Label(string name) => Obj(name, panel).AddComponent<Text>();
		var gameOver = With<GameOverController>(GameOverDialog, g =>
		{
			g.TotalGems = Label("TotalGems"); g.LevelInfo = Label("LevelInfo"); g.CurrentScore = Label("CurrentScore");
			g.BestScore = Label("BestScore"); g.CurrentGems = Label("CurrentGems"); g.ReplayPrefab = replay;
		});
		GameOverDialog.AddComponent<InterstitialAdScene>();
		void DialogButton(string key, Action<Button> action) => Click(key, Obj(key, panel), action);
		DialogButton("home", b => { gameOver.HomeBtn(); GameOverDialog.SetActive(false); TapToStart.SetActive(true); });
		DialogButton("rate", gameOver.Rate);
		DialogButton("share", gameOver.Share);
		DialogButton("reward", gameOver.Reward);
		DialogButton("more", b => gameOver.ShowMoreGames());
		DialogButton("leaderboard", b => leaderBoard.ShowLeaderboard());
		DialogButton("achievements", b => leaderBoard.ShowAchievements());
		DialogButton("adfree", b => purchaser.BuyAdFree());
		DialogButton("restore", b => purchaser.RestorePurchases());
	}
}

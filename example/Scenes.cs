/*
 * The scenes that Unity would load from its scene files, built in code: the menu scene with every
 * persistent object, and the level scenes "Level1" and "Level2" laid out along the x axis so that
 * turns of holding and releasing Jump fly through them. Art and sound are blank placeholders: an
 * empty Sprite or AudioClip with a name.
 */
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {

	/// <summary>
	/// Each builder runs at the end of the frame in which LoadLevel names it; both scenes share one
	/// layout and differ only in the time goal (20 or 15) and the crash limit (1 or 0).
	/// </summary>
	public static void Register () {
		Engine.RegisterScene("Level1", () => Level(20, 1));
		Engine.RegisterScene("Level2", () => Level(15, 0));
	}

	/// <summary>
	/// Every object here starts active, so each AddComponent runs that script's Awake and OnEnable
	/// at once, in the order written; fields set afterwards are first seen in Start, on the next
	/// frame.
	/// </summary>
	public static void Menu () {
		Make("Camera", 0, 0, null).AddComponent<IxdalioPSCamera>();
		GameObject fx = Make("FX", 0, 0, null);
		// The seven particle children are made before the controller is added, so they are already
		// under FX when its Awake runs.
		foreach( string n in new[] { "Crash", "Hit", "Pickup", "GhostSmoke", "Checkpoint", "GhostDeath", "GhostStart" } )
			Make(n, 0, 0, fx.transform).AddComponent<ParticleSystem>();
		fx.AddComponent<IxdalioPSFXController>();
		Make("Sound", 0, 0, null).AddComponent<SoundController>();

		GameObject ui = Make("Game", 0, 0, null);
		// The controller wakes here while all the fields set below are still null; they are all
		// set before the first frame calls its Start.
		IxdalioPSGameController game = ui.AddComponent<IxdalioPSGameController>();
		Sprite gold = Art("GoldStar"), gray = Art("GrayStar");
		game.goldStar = gold;
		game.grayStar = gray;
		game.menuMusic = Clip("MenuMusic");
		game.gameMusic = Clip("GameMusic");
		game.fadeUI = Make("Fade", 0, 0, ui.transform).AddComponent<Animator>();
		game.startScreen = Make("StartScreen", 0, 0, ui.transform).transform;
		game.pauseScreen = Make("PauseScreen", 0, 0, ui.transform).transform;
		game.pauseButton = Make("PauseButton", 0, 0, ui.transform).transform;
		Transform score = game.scoreScreen = Make("ScoreScreen", 0, 0, ui.transform).transform;
		game.UITimeNumbersText = Label("Time", score);
		game.UITimeGoalNumbersText = Label("TimeGoal", score);
		game.UIStarNumberText = Label("Stars", score);
		Transform complete = game.completeScreen = Make("CompleteScreen", 0, 0, ui.transform).transform;
		game.completeLevelText = Label("Level", complete);
		game.completeScreenTimeText = Label("Time", complete);
		game.completeScreenStarsText = Label("Stars", complete);
		game.completeScreenCrashText = Label("Crashes", complete);
		game.completeScreenAllText = Label("Goals", complete);
		game.starTimeGoal = Picture("TimeStar", complete, gray);
		game.starStarGoal = Picture("StarStar", complete, gray);
		game.starCrashGoal = Picture("CrashStar", complete, gray);
		game.starAllGoal = Picture("AllStar", complete, gray);
		GameObject overlay = Make("GameOverlay", 0, 0, ui.transform);
		// The overlay is made inactive before its script is added, so IxdalioPSGameOverlay wakes
		// only when the overlay is first activated, by which time fadeImage is set.
		overlay.SetActive(false);
		game.gameOverlay = overlay.transform;
		Image dim = Picture("Dim", overlay.transform, null);
		dim.color = new Color(0, 0, 0, 0);
		overlay.AddComponent<IxdalioPSGameOverlay>().fadeImage = dim;
		GameObject select = Make("SelectScreen", 0, 0, ui.transform);
		// The select screen is inactive too: the buttons below wake only when it is shown, and
		// only then can a level command find them.
		select.SetActive(false);
		game.selectScreen = select.transform;
		for( int lvl = 1; lvl <= 2; lvl++ ) {
			Transform b = Make("Level" + lvl + "Button", 0, 0, select.transform).transform;
			IxdalioPSLevelButton button = b.gameObject.AddComponent<IxdalioPSLevelButton>();
			button.levelToLoad = lvl;
			button.unlockStars = lvl - 1;
			button.lockGO = Make("Lock", 0, 0, b);
			button.levelGO = Make("Level", 0, 0, b);
			button.timeScore = Label("Time", b);
			button.starTimeGoal = Picture("TimeStar", b, gray);
			button.starStarGoal = Picture("StarStar", b, gray);
			button.starCrashGoal = Picture("CrashStar", b, gray);
			button.starAllGoal = Picture("AllStar", b, gray);
			button.goldStar = gold;
		}

		GameObject plane = Make("Plane", 0, 0, null, "Player");
		Rigidbody2D rb = plane.AddComponent<Rigidbody2D>();
		// Mass and drag as a scene would set them: light enough that holding Jump climbs.
		rb.mass = 0.35f;
		rb.drag = 3;
		// With gravityScale 0 the physics step adds no gravity and also computes zero friction, so
		// the plane never slows by friction while resting on the ground.
		rb.gravityScale = 0;
		// fixedAngle keeps the physics step from turning the plane by torque; it turns only when a
		// script sets its rotation.
		rb.fixedAngle = true;
		plane.AddComponent<BoxCollider2D>().size = new Vector2(1, 0.4f);
		plane.AddComponent<AudioSource>();
		IxdalioPSPlayer player = plane.AddComponent<IxdalioPSPlayer>();
		// Make places children in world coordinates, so the smoke sits 0.5 to the left of the
		// plane's centre at the origin.
		player.smokeTR = Make("Smoke", -0.5f, 0, plane.transform).transform;
		player.smokeTR.gameObject.AddComponent<ParticleSystem>();
		player.hitSound = Clip("Hit");
		player.crashSound = Clip("Crash");
		player.engineSound = Clip("Engine");
		Make("Recorder", 0, 0, null).AddComponent<IxdalioPSRecorder>();
		// Ghosts start at y 100, above every box the levels build; the tallest, Wind, reaches y
		// 15.
		GameObject ghosts = Make("Ghosts", 0, 100, null);
		ghosts.AddComponent<IxdalioPSGhostContainer>();
		for( int i = 1; i <= 3; i++ )
			Make("Ghost" + i, 0, 100, ghosts.transform).AddComponent<IxdalioPSGhost>();
	}

	static void Level ( float timeGoal, int crashMax ) {
		IxdalioPSLevel level = Make("Level", 0, 0, null).AddComponent<IxdalioPSLevel>();
		level.timeGoal = timeGoal;
		level.crashMax = crashMax;
		// Each scene holds a camera; the menu's stays and this copy destroys itself.
		Make("Camera", 0, 0, null).AddComponent<IxdalioPSCamera>();
		Make("Background", 0, 0, null).AddComponent<IxdalioPSBackground>();
		// The ground is 400 wide and centred at x 40, so it spans x -160 to 240, with its top at y
		// -12.
		Box(Make("Ground", 40, -13, null, "Ground"), 400, 2, false);
		Box(Make("Platform", 7, -9.75f, null, "Platform"), 3, 0.5f, false);
		Pickup("Star", 4, -1.1f);
		Pickup("Star", 8, -2.1f);
		Pickup("Speed", 11, -3.1f);
		Transform checkpoint = Flag("Checkpoint", 18);
		// This bird and the star below become children of the first checkpoint, so they move and
		// are destroyed with it; SetParent keeps their world positions.
		Bird(Make("Bird", 22, -0.65f, checkpoint, "Bird"));
		Pickup("Star", 20.5f, -0.85f).transform.SetParent(checkpoint);
		// The wind trigger spans x 22.5 to 25.5 and y -15 to 15.
		Box(Make("Wind", 24, 0, null), 3, 30, true).gameObject.AddComponent<IxdalioPSWind>();
		Bird(Make("Bird", 28.7f, 1, null, "Bird"));
		Flag("Checkpoint", 35);
		Flag("Goal", 38);
	}

	/// <summary>
	/// The position is set before parenting, and SetParent keeps the world position, so x and y are
	/// world coordinates whatever the parent.
	/// </summary>
	static GameObject Make ( string name, float x, float y, Transform parent, string tag = "Untagged" ) {
		GameObject g = new GameObject(name);
		g.tag = tag;
		g.transform.position = new Vector3(x, y, 0);
		g.transform.SetParent(parent);
		return g;
	}

	static BoxCollider2D Box ( GameObject g, float width, float height, bool trigger ) {
		BoxCollider2D box = g.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
		return box;
	}

	static IxdalioPSPickup Pickup ( string type, float x, float y ) {
		GameObject g = Make(type, x, y, null, "Pickup");
		Box(g, 0.6f, 0.6f, true);
		g.AddComponent<Animator>();
		IxdalioPSPickup pickup = g.AddComponent<IxdalioPSPickup>();
		pickup.type = type;
		pickup.goldPickupSound = Clip(type + "Sound");
		return pickup;
	}

	static Transform Flag ( string tag, float x ) {
		GameObject g = Make(tag, x, 0, null, tag);
		// A flag is a trigger 10 tall centred at y 0; the plane's 0.4-high box overlaps it only
		// while the plane's y is within 5.2 of zero, so a plane at y 5.3 flies past untouched.
		Box(g, 1, 10, true);
		IxdalioPSCheckpoint checkpoint = g.AddComponent<IxdalioPSCheckpoint>();
		checkpoint.activeSprite = Art("FlagUp");
		checkpoint.checkpointSound = Clip(tag + "Sound");
		checkpoint.resetPosition = new Vector2(0, 1);
		Make("Flag", x, -2, g.transform).AddComponent<SpriteRenderer>().sprite = Art("FlagDown");
		return g.transform;
	}

	static void Bird ( GameObject g ) {
		// The bird is kinematic, so the physics step never moves it, yet it still counts as having
		// a rigidbody in the overlap checks.
		g.AddComponent<Rigidbody2D>().isKinematic = true;
		g.AddComponent<Animator>();
		Box(g, 0.5f, 0.5f, true);
		g.AddComponent<IxdalioPSBird>();
	}

	static Text Label ( string name, Transform parent ) {
		return Make(name, 0, 0, parent).AddComponent<Text>();
	}

	static Image Picture ( string name, Transform parent, Sprite sprite ) {
		Image image = Make(name, 0, 0, parent).AddComponent<Image>();
		image.sprite = sprite;
		return image;
	}

	static Sprite Art ( string name ) {
		return new Sprite { name = name };
	}

	static AudioClip Clip ( string name ) {
		return new AudioClip { name = name };
	}
}

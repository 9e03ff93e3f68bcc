/*
 * The start: does the engine's part. It builds the menu scene, registers the level scenes, then
 * reads commands from standard input, one a line, and after each prints one status line of what
 * the screen shows; "look" prints every active object, like a screenshot.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program {

	const string Commands = "commands: mode NAME (Start, Select, Pause, Game), level N, restart, press, release, wait SECONDS, look, quit";

	/// <summary>
	/// Register comes before Menu so every scene name has a builder before any frame can load a
	/// level; the single frame then gives each menu script its Start and first Update before the
	/// first status line.
	/// </summary>
	public static void Main () {
		Scenes.Register();
		Scenes.Menu();
		Engine.Frame();
		Console.WriteLine(Status());
		string line;
		// The loop ends at the end of input or at a line that reads "quit" once trimmed;
		// Application.Quit then sends OnApplicationQuit and clears every object.
		while( ( line = Console.ReadLine() ) != null && line.Trim() != "quit" ) {
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// A blank line prints nothing, and a command that Do rejects prints the command list
			// instead of a status line.
			if( w.Length > 0 && ! Do(w) ) Console.WriteLine(Commands);
			else if( w.Length > 0 ) Console.WriteLine(Status());
		}
		Application.Quit();
	}

	static bool Do ( string[] w ) {
		IxdalioPSGameController game = IxdalioPSGameController.instance;
		float f;
		// The key joins the command with its word count, so the number of arguments is checked
		// too: "level 2" splits into two words and matches "level 2", while "level 2 x" gives
		// "level 3" and falls through to false.
		switch( w[0] + " " + w.Length ) {
			case "mode 2": game.Mode(w[1]); return true;
			case "restart 1": game.RestartLevel(); return true;
			// Press and release each run one frame, the only frame in which GetButtonDown or
			// GetButtonUp sees the change, since Frame clears both flags at its end.
			case "press 1": Engine.Press(); Engine.Frame(); return true;
			case "release 1": Engine.Release(); Engine.Frame(); return true;
			case "look 1": Look(); return true;
			case "level 2":
				// Buttons are matched by the text of levelToLoad, so "01" finds none;
				// FindObjectsOfType sees only active objects, so a button is found only while the
				// select screen is active.
				IxdalioPSLevelButton button = Object.FindObjectsOfType(typeof(IxdalioPSLevelButton)).Cast<IxdalioPSLevelButton>().FirstOrDefault(b => w[1] == b.levelToLoad.ToString());
				if( button ) button.Click();
				else Console.WriteLine("no level button " + w[1] + " on the screen");
				return true;
			case "wait 2":
				if( ! float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out f) ) return false;
				// The seconds are rounded to a whole count of 0.01 s frames: "wait 0.125" gives
				// 12.5, which Math.Round takes to 12 frames.
				Engine.Run(f);
				return true;
		}
		return false;
	}

	static string Status () {
		IxdalioPSGameController game = IxdalioPSGameController.instance;
		AudioSource music = SoundController.instance.musicSource;
		// The two arrays pair up by index, so a new screen needs an entry in both; activeSelf
		// ignores whether a parent is active.
		string[] names = { "Start", "Select", "Pause", "Complete", "Score", "PauseButton", "Overlay" };
		Transform[] screens = { game.startScreen, game.selectScreen, game.pauseScreen, game.completeScreen, game.scoreScreen, game.pauseButton, game.gameOverlay };
		string s = string.Format(CultureInfo.InvariantCulture, "t={0:0.00} mode={1} screens={2} music={3} timeScale={4}", Time.time, game.mode,
			string.Join(",", names.Where((n, i) => screens[i].gameObject.activeSelf)), music.isPlaying ? music.clip.name : "none", Time.timeScale);
		// Level details appear only while game.level is set; the plane values are read from the
		// player's rigidbody.
		if( game.level ) {
			IxdalioPSPlayer player = IxdalioPSPlayer.instance;
			s += string.Format(CultureInfo.InvariantCulture, " | time {0} {1} stars {2} | plane x={3:0.00} y={4:0.00} rot={5:0} engine={6}", game.UITimeNumbersText.text,
				game.UITimeGoalNumbersText.text, game.UIStarNumberText.text, player.cacheRB.position.x, player.cacheRB.position.y, player.cacheRB.rotation, player.engineOn ? "on" : "off");
		}
		return s;
	}

	static void Look () {
		// Objects are listed in creation order, not tree order, so a child can print far from its
		// parent.
		foreach( Transform t in Object.FindObjectsOfType(typeof(Transform)) ) {
			int depth = 0;
			// Depth counts parents: "Time" under "ScoreScreen" under "Game" has depth 2 and is
			// indented four spaces.
			for( Transform p = t.parent; p; p = p.parent ) depth++;
			string s = string.Format(CultureInfo.InvariantCulture, "{0}{1} ({2:0.00}, {3:0.00}) rot {4:0}", new string(' ', depth * 2), t.gameObject.name,
				t.position.x, t.position.y, t.eulerAngles.z);
			Text text = t.GetComponent<Text>();
			Image image = t.GetComponent<Image>();
			SpriteRenderer sprite = t.GetComponent<SpriteRenderer>();
			Animator anim = t.GetComponent<Animator>();
			ParticleSystem particles = t.GetComponent<ParticleSystem>();
			if( text ) s += " text \"" + text.text + "\"";
			if( image && image.enabled ) s += string.Format(CultureInfo.InvariantCulture, " image {0} alpha {1:0.00}", image.sprite ? image.sprite.name : "none", image.color.a);
			if( sprite ) s += " sprite " + sprite.sprite.name;
			if( anim ) s += " animator " + ( anim.state ?? "none" );
			if( particles ) s += string.Format(" particles {0}, {1} emitted", particles.isPlaying ? "playing" : "stopped", particles.particleCount);
			foreach( AudioSource a in t.gameObject.GetComponents<AudioSource>() )
				s += string.Format(CultureInfo.InvariantCulture, " audio {0} {1} vol {2:0.00} pitch {3:0.00}{4}", a.clip ? a.clip.name : "none", a.isPlaying ? "playing" : "stopped",
					a.volume, a.pitch, a.oneShots.Count > 0 ? ", last one-shot " + a.oneShots.Last().name : "");
			Console.WriteLine(s);
		}
	}
}

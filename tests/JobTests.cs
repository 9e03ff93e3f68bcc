/*
 * One test for each job of the game, played through the example's scenes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests : World {

	/// <summary>
	/// Tests read the clips played as one-shots from this source's oneShots list, with the latest
	/// one last.
	/// </summary>
	static AudioSource Effects { get { return SoundController.instance.effectsSource; } }

	static void AllGold ( params Image[] stars ) {
		Assert.All(stars, s => Assert.Same(Game.goldStar, s.sprite));
	}

	[Fact]
	public void StartOpensOnTheStartScreenWithMenuMusicAndADimOverlay () {
		// Half a second lets the opening fade start, and the overlay's alpha is then expected near
		// a quarter, between 0.245 and 0.261.
		Engine.Run(0.5f);
		Assert.Equal("Start", Game.mode);
		Assert.True(Game.startScreen.gameObject.activeSelf);
		Assert.Same(Game.menuMusic, SoundController.instance.musicSource.clip);
		Assert.True(SoundController.instance.musicSource.isPlaying);
		Assert.Equal("FadeOut", Game.fadeUI.state);
		Assert.True(Game.gameOverlay.gameObject.activeSelf);
		Assert.InRange(Game.gameOverlay.GetComponent<IxdalioPSGameOverlay>().fadeImage.color.a, 0.245f, 0.261f);
	}

	[Fact]
	public void EachModeShowsItsOwnScreens () {
		Game.Mode("Select");
		Assert.True(Game.selectScreen.gameObject.activeSelf);
		Assert.False(Game.startScreen.gameObject.activeSelf);
		// The engine sound is made audible first, so the zero volume asserted after Pause can only
		// come from pausing.
		Plane.sound.volume = Plane.engineVolume;
		Game.Mode("Pause");
		Assert.True(Game.pauseScreen.gameObject.activeSelf);
		Assert.False(Game.selectScreen.gameObject.activeSelf);
		// Pause is expected to slow time to 0.001 rather than stop it, and Game brings it back to
		// 1.
		Assert.Equal(0.001f, Time.timeScale);
		Assert.Equal(0, Plane.sound.volume);
		Game.Mode("Game");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Game.pauseButton.gameObject.activeSelf && Game.scoreScreen.gameObject.activeSelf && Plane.gameObject.activeSelf);
		Assert.False(Game.pauseScreen.gameObject.activeSelf);
		Assert.Same(Game.gameMusic, SoundController.instance.musicSource.clip);
		Engine.Run(0.5f);
		Assert.False(Game.gameOverlay.gameObject.activeSelf);
	}

	[Fact]
	public void LevelSelectShowsBestRunsAndUnlocksLevelsByStars () {
		Game.Mode("Select");
		Engine.Run(0.1f);
		// one and two are the first two buttons in found order; the asserts expect one to show
		// level 1's saved time and two to stay locked until level 1's stars are saved.
		IxdalioPSLevelButton one = All<IxdalioPSLevelButton>()[0], two = All<IxdalioPSLevelButton>()[1];
		Assert.Equal("0:00:00", one.timeScore.text);
		Assert.False(one.lockGO.activeSelf);
		Assert.True(two.lockGO.activeSelf);
		// Level 2 is locked, so the click is expected to load nothing and leave the mode at Select
		// after two seconds.
		Click(2);
		Engine.Run(2);
		Assert.Equal("Select", Game.mode);
		// A perfect level 1: time 3 under the goal of 20, 3 of 3 stars, crash 1 against crashMax 1
		// and all set, which should give four gold stars and unlock level 2.
		foreach( var key in new[] { ("time", 3), ("timeGoal", 20), ("stars", 3), ("starMax", 3), ("crash", 1), ("crashMax", 1), ("all", 1) } )
			PlayerPrefs.SetInt("level_1_" + key.Item1, key.Item2);
		PlayerPrefs.SetString("level_1_niceTime", "0:03:00");
		// Leaving Select and coming back is how the buttons are expected to pick up the new saves.
		Game.Mode("Start");
		Game.Mode("Select");
		Engine.Run(0.1f);
		Assert.Equal("0:03:00", one.timeScore.text);
		AllGold(one.starTimeGoal, one.starStarGoal, one.starCrashGoal, one.starAllGoal);
		Assert.True(one.starAllGoal.enabled);
		Assert.False(two.lockGO.activeSelf);
		Click(2);
		Engine.Run(2);
		Assert.Equal(2, Game.currentLvl);
		Assert.Equal("Game", Game.mode);
	}

	[Fact]
	public void LoadingReplacesTheLevelAndKeepsThePersistentObjects () {
		IxdalioPSCamera cam = IxdalioPSCamera.instance;
		IxdalioPSPlayer plane = Plane;
		Game.Mode("Select");
		Engine.Run(0.1f);
		Click(1);
		// A second load asked for while the first is still fading in is expected to be ignored, so
		// level 1, with its time goal of 20, ends up loaded.
		Game.LoadLevel(2);
		Assert.Equal("FadeIn", Game.fadeUI.state);
		Engine.Run(2);
		Assert.Equal(1, Game.currentLvl);
		Assert.Equal(20, Game.level.timeGoal);
		Assert.Equal("FadeOut", Game.fadeUI.state);
		Assert.Equal("Game", Game.mode);
		// The camera and plane survive the load as the same instances, and a second camera or
		// plane added later is expected to destroy its own game object.
		Assert.Same(cam, IxdalioPSCamera.instance);
		Assert.Same(plane, Plane);
		Assert.False(new GameObject("Camera").AddComponent<IxdalioPSCamera>().gameObject);
		Assert.False(new GameObject("Plane").AddComponent<IxdalioPSPlayer>().gameObject);
		IxdalioPSLevel first = Game.level;
		// One turn moves the plane, so after the restart the old level must be gone, a new one in
		// place and the plane back at the origin with the engine off.
		Fly(1);
		Game.RestartLevel();
		Engine.Run(2);
		Assert.False(first);
		Assert.True(Game.level);
		Assert.Equal(Vector2.zero, Body.position);
		Assert.False(Plane.engineOn);
	}

	[Fact]
	public void HudShowsTheGoalTheRunningTimerAndTheStars () {
		Load(1);
		Assert.Equal("/ 0:20:00", Game.UITimeGoalNumbersText.text);
		Assert.Equal("0 / 3", Game.UIStarNumberText.text);
		Engine.Run(1);
		Assert.Equal("0:00:00", Game.UITimeNumbersText.text);
		Engine.Press();
		// The timer starts with the press, not the load: 1.5 s later it should read 1.48 or 1.49
		// s.
		Engine.Run(1.5f);
		Assert.Matches("^0:01:4[89]$", Game.UITimeNumbersText.text);
		// Frames of 0.02 s of game time: the timer still keeps game time.
		Time.timeScale = 2;
		// At a scale of 2 the next 0.5 s adds a second of game time: 1.48 + 1.0 = 2.48.
		Engine.Run(0.5f);
		Assert.Matches("^0:02:4[89]$", Game.UITimeNumbersText.text);
	}

	[Fact]
	public void HoldingClimbsReleasingDivesAndTheCameraFollows () {
		Load(1);
		Engine.Press();
		Engine.Frame();
		Assert.True(Plane.engineOn);
		Assert.True(Plane.smokeTR.GetComponent<ParticleSystem>().isPlaying);
		// After 0.3 s of holding, the nose should be past 30 degrees at gravity scale 1 with a
		// raised pitch; 1.5 s after release it dives at scale 2 with a lower pitch.
		Engine.Run(0.3f);
		Assert.True(Body.rotation > 30);
		Assert.Equal(1, Body.gravityScale);
		Assert.Equal(Plane.engineVolume, Plane.sound.volume);
		Assert.InRange(Plane.sound.pitch, 2.5f, 3.5f);
		Engine.Release();
		Engine.Run(1.5f);
		Assert.Equal(2, Body.gravityScale);
		Assert.InRange(Body.rotation, -46, -30);
		Assert.InRange(Plane.sound.pitch, 1.75f, 2.75f);
		float camX = IxdalioPSCamera.instance.transform.position.x;
		// The camera trails the plane by at most 5 units, and the background sits at 0.7 of the
		// camera's x, to three decimals.
		Assert.InRange(camX, Body.position.x - 5, Body.position.x);
		Assert.Equal(camX * 0.7f, Find("Background").position.x, 3);
	}

	[Fact]
	public void TheGroundCrashesThePlaneAndItRespawnsOnceAtRest () {
		Load(1);
		Dive();
		// After the dive the nose should come up past 10 degrees within 3 s, by then below y -9 on
		// the ground.
		Assert.True(RunUntil(() => Body.rotation > 10, 3));
		Assert.True(Body.position.y < -9);
		Assert.True(RunUntil(() => ! Plane.engineOn, 5));
		Assert.Same(Plane.crashSound, Effects.oneShots.Last());
		Assert.Contains(Plane.hitSound, Effects.oneShots);
		Assert.True(Effect(0).isPlaying && Effect(1).isPlaying);
		// The timer text is kept so the check after respawn shows the clock did not run while the
		// plane was down.
		string time = Game.UITimeNumbersText.text;
		Assert.True(RunUntil(() => Body.position.Equals(Vector2.zero), 30));
		Assert.Equal(time, Game.UITimeNumbersText.text);
		// A scene without a ghost recorder crashes and respawns the same way.
		Plane.recorder = null;
		// Dive is tried each frame until a press turns the engine on, for at most 30 s of frames.
		Assert.True(RunUntil(() => { Dive(); return Plane.engineOn; }, 30));
		Assert.True(RunUntil(() => ! Plane.engineOn, 5));
		Assert.True(RunUntil(() => Body.position.Equals(Vector2.zero), 30));
		Plane.Goal();
		// Two crashes were made above, and the goal is expected to save 3, one more than the crash
		// count.
		Assert.Equal(3, PlayerPrefs.GetInt("currentLevel_0_crash"));
	}

	[Fact]
	public void StarsCountAndTheSpeedPickupPushesThePlane () {
		Load(1);
		// The speed pickup is found before flying, since passing it hides it.
		IxdalioPSPickup speed = All<IxdalioPSPickup>().First(p => p.type == "Speed");
		Fly(2);
		// Two turns take two stars, leaving one star pickup, with the star sound last and effect 2
		// moved to x 8.
		Assert.Equal("2 / 3", Game.UIStarNumberText.text);
		Assert.Equal(1, All<IxdalioPSPickup>().Count(p => p.type == "Star"));
		Assert.Equal("StarSound", Effects.oneShots.Last().name);
		Assert.Equal(8, Effect(2).transform.position.x);
		float before = Body.velocity.x;
		// The third turn reaches the speed pickup, which should hide and more than double the
		// horizontal speed read before.
		Fly(1);
		Assert.False(speed.gameObject.activeSelf);
		Assert.True(Body.velocity.x > before * 2);
	}

	[Fact]
	public void CheckpointsActivateAndRespawnResetsTheirChildren () {
		Load(1);
		Fly(3);
		IxdalioPSCheckpoint checkpoint = All<IxdalioPSCheckpoint>()[0];
		// The checkpoint's third child is a star; after the crash it stays collected at 2 / 3, and
		// respawning at the checkpoint (18, 1) brings it back.
		Transform star = checkpoint.transform.GetChild(2);
		Assert.Same(checkpoint.activeSprite, checkpoint.flag.GetComponent<SpriteRenderer>().sprite);
		Assert.False(checkpoint.collider2D.enabled);
		Assert.Equal(1, Effect(4).particleCount);
		Assert.Contains(checkpoint.checkpointSound, Effects.oneShots);
		Dive();
		Assert.True(RunUntil(() => ! Plane.engineOn, 5));
		Assert.False(star.gameObject.activeSelf);
		Assert.Equal("2 / 3", Game.UIStarNumberText.text);
		Assert.True(RunUntil(() => Body.position.Equals(new Vector2(18, 1)), 30));
		Assert.True(star.gameObject.activeSelf);
		Engine.Run(0.1f);
		Body.position = new Vector2(35, 0);
		Engine.Frame();
		Assert.False(star.gameObject.activeSelf);
	}

	[Fact]
	public void TheGoalSavesTheRunAndShowsTheResults () {
		Load(1);
		// Nine turns reach the goal, where the plane stops with the engine off and a kinematic
		// body before the complete screen opens.
		Fly(9);
		Assert.False(Plane.engineOn);
		Assert.True(Body.isKinematic);
		Assert.True(RunUntil(() => Game.mode == "Complete", 4));
		Assert.Equal("Level 1 Complete", Game.completeLevelText.text);
		Assert.Equal(PlayerPrefs.GetString("level_1_niceTime"), Game.completeScreenTimeText.text);
		Assert.Equal("3 / 3", Game.completeScreenStarsText.text);
		// 0 / 1 is shown for a run with no crashes against a crash goal of 1.
		Assert.Equal("0 / 1", Game.completeScreenCrashText.text);
		Assert.Equal("3 / 3", Game.completeScreenAllText.text);
		AllGold(Game.starTimeGoal, Game.starStarGoal, Game.starCrashGoal, Game.starAllGoal);
		Assert.Equal(new[] { 3, 3, 1, 1 }, new[] { "time", "stars", "crash", "all" }.Select(k => PlayerPrefs.GetInt("level_1_" + k)));
		// Effect 4 is expected to keep emitting on the complete screen, two more particles in a
		// second.
		int emitted = Effect(4).particleCount;
		Engine.Run(1);
		Assert.Equal(emitted + 2, Effect(4).particleCount);
	}

	[Fact]
	public void BirdsFlapAwayHideAndReturnToTheirPerch () {
		Load(1);
		Fly(3);
		Dive();
		Transform bird = All<IxdalioPSBird>()[0].transform;
		// The dive is expected to scare the first bird into Flap within 1 s; half a second later
		// its collider is off and it has risen right of and above its perch at (22, -0.65).
		Assert.True(RunUntil(() => bird.GetComponent<Animator>().state == "Flap", 1));
		Engine.Run(0.5f);
		Assert.False(bird.GetComponent<Collider2D>().enabled);
		Assert.True(bird.position.x > 22 && bird.position.y > -0.65f && bird.GetComponent<Rigidbody2D>().rotation > 0);
		// Respawning at the checkpoint puts the bird back on its perch, Idle, and touching it
		// again should hide it within 5.1 s.
		Assert.True(RunUntil(() => Body.position.Equals(new Vector2(18, 1)), 30));
		Assert.True(bird.gameObject.activeSelf);
		Assert.Equal(new Vector3(22, -0.65f, 0), bird.position);
		Assert.Equal("Idle", bird.GetComponent<Animator>().state);
		Body.position = bird.position;
		Engine.Frame();
		Assert.True(RunUntil(() => ! bird.gameObject.activeSelf, 5.1f));
	}

	[Fact]
	public void WindPushesThePlaneAlongTheZonesUp () {
		Load(1);
		Body.position = new Vector2(24, 0);
		// No press is made, so the engine stays off and only the zone at x 24 can lift the plane
		// above 0.1 without moving it sideways.
		Engine.Run(0.5f);
		Assert.True(Body.position.y > 0.1f);
		Assert.Equal(24, Body.position.x, 3);
	}

	[Fact]
	public void TheGhostReplaysTheRunUntilTheLevelRestarts () {
		Load(1);
		Dive();
		Assert.True(RunUntil(() => ! Plane.engineOn, 5));
		Assert.True(RunUntil(() => Body.position.Equals(Vector2.zero), 30));
		IxdalioPSGhost[] ghosts = Enumerable.Range(0, 3).Select(i => IxdalioPSGhostContainer.instance.transform.GetChild(i).GetComponent<IxdalioPSGhost>()).ToArray();
		Assert.True(ghosts[0].gameObject.activeSelf);
		// After the first crash and respawn, ghost 0 replays and the camera follows it instead of
		// the plane.
		Assert.Same(ghosts[0].transform, IxdalioPSCamera.instance.follow);
		Engine.Run(0.5f);
		// Half a second of replay is expected to put ghost 0 at recorded position 49, the 50th
		// point.
		Assert.Equal((Vector3) ghosts[0].ghostPositions[49], ghosts[0].transform.position);
		Assert.True(Effect(6).isPlaying && Effect(3).particleCount > 0);
		Assert.True(RunUntil(() => Effect(5).isPlaying, 10));
		// A press is tried every 0.2 s, at most 50 times, until one starts the engine; the next
		// crash should then bring up ghost 1 with its own recording.
		for( int i = 0; i < 50 && ! Plane.engineOn; i++ ) {
			Key(true);
			Key(false);
			Engine.Run(0.2f);
		}
		Assert.True(RunUntil(() => ! Plane.engineOn, 10));
		Assert.True(RunUntil(() => ghosts[1].gameObject.activeSelf, 30));
		Assert.NotNull(ghosts[1].ghostPositions);
		// A restart is expected to hide every ghost and clear its recording.
		Game.RestartLevel();
		Engine.Run(2);
		Assert.All(ghosts, g => Assert.False(g.gameObject.activeSelf || g.ghostPositions != null));
	}

	[Fact]
	public void SoundPlaysEffectsAsAskedAndLeavesTheRunningTrack () {
		SoundController sound = SoundController.instance;
		// Play with volume and pitch sets both on the effects source, and a later Play without
		// them returns both to 1.
		sound.Play(Plane.hitSound, 0.5f, 1.2f);
		Assert.Same(Plane.hitSound, Effects.oneShots.Last());
		Assert.Equal((0.5f, 1.2f), (sound.effectsSource.volume, sound.effectsSource.pitch));
		sound.Play(Plane.crashSound);
		Assert.Equal((1f, 1f), (sound.effectsSource.volume, sound.effectsSource.pitch));
		Game.Mode("Game");
		Assert.Same(Game.gameMusic, sound.musicSource.clip);
		Assert.True(sound.musicSource.loop);
		// Asking for the track already playing leaves it alone, so the volume stays 1 rather than
		// taking 0.5.
		sound.PlayMusic(Game.gameMusic, 0.5f, 2, false);
		Assert.Equal(1, sound.musicSource.volume);
		Game.Mode("Select");
		Assert.Same(Game.menuMusic, sound.musicSource.clip);
	}
}

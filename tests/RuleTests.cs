/*
 * The rules the jobs rest on: star goals from saved scores, the star count that unlocks levels,
 * the time format, which records a finished run keeps, and when Jump may start the engine.
 */
using UnityEngine;
using Xunit;

public class RuleTests : World {

	[Fact]
	public void GetLevelStars_ComparesSavedResultsWithTheLevelsGoals () {
		// Time must beat the goal strictly, 20 against 20 earning no star and 19 earning one; the
		// stars star also needs starMax saved, and MaxLvl is expected to rise to 1.
		PlayerPrefs.SetInt("level_1_timeGoal", 20);
		PlayerPrefs.SetInt("level_1_time", 20);
		PlayerPrefs.SetInt("level_1_stars", 2);
		PlayerPrefs.SetInt("level_1_crashMax", 2);
		bool[] stars = Game.GetLevelStars(1, false);
		Assert.False(stars[0]);
		Assert.False(stars[1]);
		Assert.False(stars[2]);
		Assert.Equal(1, PlayerPrefs.GetInt("MaxLvl"));
		PlayerPrefs.SetInt("level_1_time", 19);
		PlayerPrefs.SetInt("level_1_starMax", 2);
		// A saved crash value is one more than the crashes, so 3 against crashMax 2 passes, 4
		// fails and an unsaved 0 fails.
		PlayerPrefs.SetInt("level_1_crash", 3);
		Assert.Equal(new[] { true, true, true, false }, Game.GetLevelStars(1, false));
		PlayerPrefs.SetInt("level_1_crash", 4);
		Assert.False(Game.GetLevelStars(1, false)[2]);
		// With true the current run's keys are read: 25 misses the goal of 20, 2 stars meet
		// starMax 2, no crash value is saved and all is set.
		PlayerPrefs.SetInt("currentLevel_0_time", 25);
		PlayerPrefs.SetInt("currentLevel_0_stars", 2);
		PlayerPrefs.SetInt("currentLevel_0_all", 1);
		Assert.Equal(new[] { false, true, false, true }, Game.GetLevelStars(1, true));
	}

	[Fact]
	public void GetLevelStarCount_SumsTheLevelsUpToMaxLvl () {
		PlayerPrefs.SetInt("level_0_levelStars", 1);
		PlayerPrefs.SetInt("level_1_levelStars", 2);
		PlayerPrefs.SetInt("level_2_levelStars", 4);
		PlayerPrefs.SetInt("MaxLvl", 2);
		// Levels 0 to MaxLvl are summed inclusive, 1 + 2 + 4 = 7, and dropping level 0 or 2 would
		// give 6 or 3.
		Game.GetLevelStarCount();
		Assert.Equal(7, Game.allStarCounter);
	}

	[Fact]
	public void NiceTime_ShowsMinutesSecondsAndHundredths () {
		IxdalioPSLevel level = new GameObject("Level").AddComponent<IxdalioPSLevel>();
		Assert.Equal("0:00:00", level.NiceTime(0));
		// 61.25 s is 1 minute, 1 second and 25 hundredths, and 0.999 s shows 99 hundredths, cut
		// rather than rounded up.
		Assert.Equal("1:01:25", level.NiceTime(61.25f));
		Assert.Equal("0:00:99", level.NiceTime(0.999f));
	}

	[Fact]
	public void Goal_KeepsOnlyBetterRecordsAndAlwaysTheLatestRun () {
		Load(1);
		PlayerPrefs.SetInt("level_1_time", 1);
		PlayerPrefs.SetInt("level_1_stars", 5);
		PlayerPrefs.SetInt("level_1_crash", 3);
		Dive();
		// The dive starts the timer, so about 1.2 s saves a time of 1; the saved time and 5 stars
		// stay, while crash 3 gives way to this run's 1.
		Engine.Run(1.2f);
		Plane.Goal();
		Assert.Equal(1, PlayerPrefs.GetInt("level_1_time"));
		Assert.Equal(5, PlayerPrefs.GetInt("level_1_stars"));
		Assert.Equal(1, PlayerPrefs.GetInt("level_1_crash"));
		Assert.Equal(1, PlayerPrefs.GetInt("currentLevel_0_time"));
		Assert.Equal(0, PlayerPrefs.GetInt("currentLevel_0_stars"));
		Assert.Equal(0, PlayerPrefs.GetInt("currentLevel_0_all"));
	}

	[Fact]
	public void Jump_StartsTheEngineOnlyNearTheCameraAndClimbsOnlyBelowTheMaximumHeight () {
		Load(1);
		// With the camera at x 20 a press starts nothing; after 4 s a press does, and at height
		// 2.5 holding no longer climbs, leaving gravity scale 2.
		IxdalioPSCamera.instance.transform.position = new Vector3(20, 0, 0);
		Engine.Press();
		Engine.Frame();
		Engine.Release();
		Assert.False(Plane.engineOn);
		Engine.Run(4);
		Engine.Press();
		Engine.Frame();
		Assert.True(Plane.engineOn);
		Body.position = new Vector2(0, 2.5f);
		Engine.Run(0.1f);
		Assert.Equal(2, Body.gravityScale);
	}
}

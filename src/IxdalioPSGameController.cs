/*
 * A persistent controller that switches menu screens, time scale and music according to a mode
 * string, loads levels behind a fade and works out star goals from saved scores. Mode always hides
 * every screen first, then ModeActivate shows the screens for the new mode. LoadLevel,
 * LoadLevelInvoke and LoadingLevel form a timed chain that ends by restarting the player in "Game"
 * mode. Scores are read from PlayerPrefs keys built from the level number, and "currentLevel_0"
 * holds the latest run.
 */
using UnityEngine;
using UnityEngine.UI;
using Boo.Lang.Runtime;

public class IxdalioPSGameController : MonoBehaviour {

	public string mode;
	public bool useGameOverlay;
	
	[HideInInspector]
	public int currentLvl,	allStarCounter;
	
	public Animator fadeUI;
	public IxdalioPSPlayer player;
	public Text	UITimeNumbersText,
				UITimeGoalNumbersText,
				UIStarNumberText;
	public IxdalioPSLevel level;
	public Transform selectScreen;
	public Transform startScreen;
	public Transform pauseScreen;
	public Transform completeScreen;
	public Transform scoreScreen;
	public Transform gameOverlay;
	public Transform pauseButton;
	public Image	starTimeGoal,
					starStarGoal,
					starCrashGoal,
					starAllGoal;
	public Sprite	goldStar,
					grayStar;
	public Text		completeScreenTimeText,
					completeScreenStarsText,
					completeScreenCrashText,
					completeScreenAllText,
					completeLevelText;
	public AudioClip gameMusic;
	public AudioClip menuMusic;
	public bool playMusic;
	
	private bool loadingLevel;
	
	public IxdalioPSGameController() {
		mode = "Start";
		useGameOverlay = true;
		playMusic = true;
	}
	
	private int currentLevel;
	
	[System.NonSerialized]
	public static IxdalioPSGameController instance;
	
	public virtual void OnApplicationQuit () {
		instance = null;
	}
	
	public virtual void Awake () {
		if( instance ) {
			Destroy(gameObject);
		} else {
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}
	
	public virtual void Start () {
		player = IxdalioPSPlayer.instance;
		Mode("Start");
		fadeUI.Play("FadeOut");
	}
	
	public virtual void Mode ( string m ) {
		mode = m;
		ModeDisable();
		ModeActivate();
	}
	
	public virtual void ModeDisable () {
		pauseScreen.gameObject.SetActive(false);
		selectScreen.gameObject.SetActive(false);
		pauseButton.gameObject.SetActive(false);
		completeScreen.gameObject.SetActive(false);
		scoreScreen.gameObject.SetActive(false);
		startScreen.gameObject.SetActive(false);
	}

	public virtual void ModeActivate () {
		pauseButton.gameObject.SetActive(false);
		// Every mode starts at normal speed; only Pause lowers it.
		Time.timeScale = 1;
		if( mode == "Start") {
			startScreen.gameObject.SetActive(true);
			if( playMusic )
				SoundController.instance.PlayMusic(menuMusic, 1, 1, true);
			if( useGameOverlay )
				gameOverlay.gameObject.SetActive(true);
		} else if( mode == "Select") {
			selectScreen.gameObject.SetActive(true);
			if( playMusic )
				SoundController.instance.PlayMusic(menuMusic, 1, 1, true);
			if( useGameOverlay  )
				gameOverlay.gameObject.SetActive(true);
		} else if( mode == "Pause" ) {
			// Slows the game almost to a stop rather than freezing it outright.
			Time.timeScale = 0.001f;
			if ( useGameOverlay )
				gameOverlay.gameObject.SetActive(true);
			// Silences the player's sound while paused.
			player.sound.volume = 0;
			pauseScreen.gameObject.SetActive(true);
			if( playMusic )
				SoundController.instance.PlayMusic(menuMusic, 1, 1, true);	
		} else if( mode == "Game") {
			pauseButton.gameObject.SetActive(true);
			player.gameObject.SetActive(true);
			scoreScreen.gameObject.SetActive(true);
			if( useGameOverlay )
				((IxdalioPSGameOverlay) gameOverlay.GetComponent( typeof (IxdalioPSGameOverlay))).Disable();
			if( playMusic )
				SoundController.instance.PlayMusic(gameMusic, 1, 1, true);
		} else if( mode == "Complete") {
			if( playMusic )
				SoundController.instance.PlayMusic(menuMusic, 1, 1, true);
			if( useGameOverlay )
				gameOverlay.gameObject.SetActive(true);
			completeScreen.gameObject.SetActive(true);
			completeLevelText.text = "Level " + currentLvl + " Complete";
			// Counts the three goals met (time, stars and crashes); the fourth star comes from the
			// saved "_all" flag and is not added to this count.
			int starFactor = 0;
			bool[] checkStars = GetLevelStars( currentLvl , true);
			completeScreenTimeText.text = PlayerPrefs.GetString("currentLevel_" +0 + "_niceTime");
			if( checkStars[0] == true) {
				starTimeGoal.sprite = goldStar;
				starFactor += 1;
			} else
				starTimeGoal.sprite = grayStar;
			completeScreenStarsText.text = string.Empty + PlayerPrefs.GetInt("currentLevel_" +0 + "_stars") + " / " + PlayerPrefs.GetInt("level_" + currentLvl  +
										"_starMax");
			if( checkStars[1] == true) {
				starStarGoal.sprite = goldStar;
				starFactor += 1;
			} else
				starStarGoal.sprite = grayStar;
			// Shows the stored crash value minus one, the same offset GetLevelStars uses when it
			// tests the crash goal.
			completeScreenCrashText.text = string.Empty + (PlayerPrefs.GetInt("currentLevel_" +0 + "_crash") - 1) + " / " + PlayerPrefs.GetInt("level_" + currentLvl  +
										"_crashMax");
			if( checkStars[2] == true) {
				starCrashGoal.sprite = goldStar;
				starFactor += 1;
			} else
				starCrashGoal.sprite = grayStar;
			completeScreenAllText.text = string.Empty + starFactor + " / 3";
			if( checkStars[3] == true) {
				starAllGoal.sprite = goldStar;
			} else
				starAllGoal.sprite = grayStar;
		}
	}
	
	public virtual void RestartLevel () {
		LoadLevel( currentLvl );
		// Freezes the player's physics while the reload fades in.
		player.cacheRB.isKinematic = true;
		Time.timeScale = 1;
	}
	
	public virtual void LoadLevel ( int lvl ) {
		// The flag ignores further calls until LoadingLevel finishes, so repeated presses load the
		// level only once.
		if( ! loadingLevel) {
			loadingLevel = true;
			currentLvl = lvl;
			fadeUI.Play("FadeIn");
			// The scene loads after the one-second fade-in, and the first check on loading comes
			// half a second later.
			Invoke("LoadLevelInvoke", 1);
			Invoke ("LoadingLevel", 1.5f);
		}
	}
	
	public virtual void LoadLevelInvoke () {
		Application.LoadLevel( "Level" + currentLvl );
	}
	
	

	public virtual void LoadingLevel () {
		// Polls every 0.1 seconds until the scene has loaded, then fades back out and starts play.
		if(	Application.isLoadingLevel ) {
			Invoke ("LoadingLevel", 0.1f);
		} else {
			fadeUI.Play("FadeOut");
			loadingLevel = false;
			player.Restart();
			Mode ("Game");
		}
	}
	
	public virtual void GetLevelStarCount () {
		var maxLvl =  PlayerPrefs.GetInt("MaxLvl");
		var tempCounter = 0;
		// Sums saved stars for levels 0 up to MaxLvl; with MaxLvl 3 that is levels 0, 1, 2 and 3.
		for( int i = 0; i <= maxLvl; ++i) {
			tempCounter += PlayerPrefs.GetInt("level_" + i + "_levelStars");
		}
		allStarCounter = tempCounter;
	}
	
	public virtual bool[] GetLevelStars ( int _lvl , bool currentLevel) {
		// As a side effect, raises the saved highest level to _lvl.
		if( PlayerPrefs.GetInt("MaxLvl")  < _lvl ) PlayerPrefs.SetInt("MaxLvl", _lvl);
		string preFix = "level_";
		int index = _lvl;
		// With currentLevel set, results come from the latest run in "currentLevel_0", while the
		// goals still come from the level's own keys.
		if( currentLevel) {
			preFix = "currentLevel_";
			index = 0;
		}
		bool[] starGoals = new bool[4];
		var time =  PlayerPrefs.GetInt(preFix + index +"_time");
		var timeGoal =  PlayerPrefs.GetInt("level_" + _lvl +"_timeGoal");
		// The time must be strictly under the goal; an equal time misses the star.
		if( time < timeGoal ) starGoals[0] = true;
		var stars =  PlayerPrefs.GetInt( preFix + index + "_stars");
		var starMax =  PlayerPrefs.GetInt( "level_" + _lvl + "_starMax");
		// A level with no saved star maximum never awards this star.
		if( starMax > 0 && stars >= starMax ) starGoals[1] = true;
		var crash =  PlayerPrefs.GetInt( preFix + index + "_crash");
		var crashMax =  PlayerPrefs.GetInt( "level_" + _lvl + "_crashMax");
		// A crash value of 0 never earns the star; otherwise one is subtracted, so crash 3 with
		// crashMax 2 gives 2 <= 2 and earns it.
		if( crash != 0 && (crash - 1) <= crashMax  ) starGoals[2] = true;
		var all =  PlayerPrefs.GetInt( preFix + index + "_all");
		if( all == 1 ) starGoals[3] = true;
		return starGoals;
	}
}

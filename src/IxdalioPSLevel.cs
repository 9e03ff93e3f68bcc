using UnityEngine;

[System.Serializable]
public class IxdalioPSLevel : MonoBehaviour
{
	private float levelTimer;
	public float timeGoal = 20;
	
	public string niceTimeGoal;
	
	//invisible references, don't assign them
	//private references
	private IxdalioPSCamera cam;

	// reference to FX controller
    private IxdalioPSFXController FX;

	//reference to game controller
	private IxdalioPSGameController game;

	// star counter
	public int starCounter;
	private int starMax;
	
	//crash counter
	private int crashCounter;
	public int crashMax;
	
	// saving data
	private bool recordTime;
	private bool recordStars;
	private bool recordCrash;
	
	//nice time for it is displayed in ui
	private string niceTime;
	
	//called once at the start to assign references
	public void GetReferencesToSingletons ()
	{
		cam = IxdalioPSCamera.instance;
        game = IxdalioPSGameController.instance;
        FX = IxdalioPSFXController.instance;
	}
	
	void Start ()
	{
		GetReferencesToSingletons ();
		
		//if there is no controller, there cannot be UI, so disable updates
		if (!game)
		{
			enabled = false;
			return;
		}
		niceTimeGoal = NiceTime (timeGoal);
		game.UITimeGoalNumbersText.text = "/ " + niceTimeGoal;
		
		// stars
		CountStarsInLevel ();
		// ui
		game.UITimeNumbersText.text = "0:00:00";
		
		// current player instance
		IxdalioPSPlayer.instance.Restart ();
		
		// stars ui
		UpdateStars ();
		
		//tell the game controller that this is in the current level
		game.level = this;
		
		crashCounter = 1;
	}
	
	public void CountStarsInLevel ()
	{
		// count pickups
		IxdalioPSPickup[] stars = (IxdalioPSPickup[]) FindObjectsOfType (typeof (IxdalioPSPickup));
		
		//count stars
		for (int i = 0 ; i < stars.Length ; i ++)
		{
			if (stars[i].type == "Star")
				starMax ++;
		}
	}
	
	public void UpdateStars ()
	{
		game.UIStarNumberText.text = starCounter + " / " + starMax;
	}
	
	public void TimeLevel ()
	{
		levelTimer = Time.time - timerStart;

		//timer
		niceTime = NiceTime (levelTimer);
		game.UITimeNumbersText.text = niceTime;
		
		Invoke ("TimeLevel", timerUpdate);
	}
	
	public string NiceTime (float f)
	{
		int minutes = Mathf.FloorToInt (f / 60F);
		int seconds = Mathf.FloorToInt (f - minutes * 60);
		int hundredths = Mathf.FloorToInt (f*100%100);
		
		return System.String.Format ("{0:0}:{1:00}:{2:00}", minutes, seconds, hundredths);
	}
	
	public void StopTimer ()
	{
		CancelInvoke ("TimeLevel");
	}
	
	public void StartTimer ()
	{
		timerStart = Time.time - levelTimer;
		Invoke ("TimeLevel", timerUpdate);
	}

	public void Crash ()
	{
		StopTimer ();
		
		crashCounter ++;
	}
	
	private float timerUpdate = 0.01F;
	// game time at which the timer would have read zero
	private float timerStart;
	
	public void Goal ()
	{
		StopTimer ();
		
		// load last level data
		float lastLevelTime = PlayerPrefs.GetFloat ("level_" + game.currentLvl + "_bestTime", PlayerPrefs.GetInt ("level_" + game.currentLvl + "_time"));

		// record to level stats
		if (lastLevelTime > levelTimer || lastLevelTime == 0)
		{
			PlayerPrefs.SetInt ("level_" + game.currentLvl + "_time", (int) levelTimer);
			PlayerPrefs.SetFloat ("level_" + game.currentLvl + "_bestTime", levelTimer);
			PlayerPrefs.SetInt ("level_" + game.currentLvl + "_timeGoal", (int) timeGoal);
			PlayerPrefs.SetString ("level_" + game.currentLvl + "_niceTime", niceTime);
			recordTime = true;
		}
		
		float lastLevelStars = PlayerPrefs.GetInt ("level_" + game.currentLvl + "_stars");

		if (lastLevelStars < starCounter)
		{
			PlayerPrefs.SetInt ("level_" + game.currentLvl + "_stars", starCounter);
			PlayerPrefs.SetInt ("level_" + game.currentLvl + "_starMax", starMax);
			recordStars = true;
		}
		
		int lastLevelCrash = PlayerPrefs.GetInt ("level_" + game.currentLvl + "_crash");
		
		if (lastLevelCrash > crashCounter || lastLevelCrash == 0)
		{
			PlayerPrefs.SetInt ("level_" + game.currentLvl + "_crash", crashCounter);
			PlayerPrefs.SetInt ("level_" + game.currentLvl + "_crashMax", crashMax);
			recordCrash = true;
		}
		
		// record to current level
		int accomplished = 0;
		
		if (!(timeGoal < levelTimer))
			accomplished ++;

		if (starMax == starCounter)
			accomplished ++;
			
		if (crashMax >= crashCounter-1)
			accomplished ++;
		
		
		PlayerPrefs.SetInt ("currentLevel_" + 0 + "_time", (int) levelTimer);
		PlayerPrefs.SetString ("currentLevel_" + 0 + "_niceTime", niceTime);
		PlayerPrefs.SetInt ("currentLevel_" + 0 + "_stars", starCounter);
		PlayerPrefs.SetInt ("currentLevel_" + 0 + "_crash", crashCounter);
		
		if (accomplished == 3)
		{
			PlayerPrefs.SetInt ("level_" + game.currentLvl + "_all", 1);
			PlayerPrefs.SetInt ("currentLevel_" + 0 + "_all", 1);
		}
		else
		{
			PlayerPrefs.SetInt ("currentLevel_" + 0 + "_all", 0);
		}
		
		Invoke ("GoalAfter", 3);
	}
	
	public void GoalAfter ()
	{
		game.Mode ("Complete");
	}

	
	void Main ()
	{
	}
}

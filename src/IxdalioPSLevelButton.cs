/*
 * Drives one level-select button. Each time it is enabled, it shows the saved best time and turns
 * met goals gold, then decides whether the level is locked. UpdateScore saves this level's star
 * total and calls GetLevelStarCount on the game controller. CheckIfUnlocked then compares the
 * controller's allStarCounter with unlockStars. Clicking loads the level only while the lock
 * object is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class IxdalioPSLevelButton : MonoBehaviour
{
	public int unlockStars;

	public GameObject lockGO;
	public GameObject levelGO;
	
    [Tooltip("Reference to the time score")]
	public Text timeScore;

    [Tooltip("Level this button loads")]
	public int levelToLoad;

	[Tooltip("Reference to time goal star")]
	public Image starTimeGoal;
	[Tooltip("Reference to star goal star")]
	public Image starStarGoal;
	[Tooltip("Reference to crash goal star")]
	public Image starCrashGoal;
	[Tooltip("Reference to all goal star")]
	public Image starAllGoal;

	[Tooltip("Reference to gold star prefab")]
	public Sprite goldStar;
	
	
	public void UpdateScore ()
	{
		timeScore.text = PlayerPrefs.GetString ("level_" + levelToLoad + "_niceTime", "0:00:00");
		
		// display goals accomplished
		bool[] accomplished = IxdalioPSGameController.instance.GetLevelStars (levelToLoad, false);
		
		// display this star golden
		int stars = 0;
		
		// Indexes 0 to 2 map to the time, star and crash goals, and index 3 to the all-goals star.
		// Each met goal adds one, so stars ranges from 0 to 4.
		if (accomplished [0])
		{
			starTimeGoal.sprite = goldStar;
			
			stars ++;
		}
		
		if (accomplished [1])
		{
			starStarGoal.sprite = goldStar;
			
			stars ++;
		}
		
		if (accomplished [2])
		{
			starCrashGoal.sprite = goldStar;
			
			stars ++;
		}
		
		if (accomplished [3])
		{
			starAllGoal.enabled = true;
			starAllGoal.sprite = goldStar;
			
			stars ++;
		}
		
		// record how many stars this level has
		PlayerPrefs.SetInt ("level_" + levelToLoad + "_levelStars", stars);
		
		// reference it to controller
		IxdalioPSGameController.instance.GetLevelStarCount ();
	}
	
	public void Start ()
	{
		// The all-goals star stays hidden unless UpdateScore finds that goal met.
		starAllGoal.enabled = false;
	}
	
	public void Click ()
	{
		if (!lockGO.activeInHierarchy)
			IxdalioPSGameController.instance.LoadLevel (levelToLoad);
	}
	
	void OnEnable ()
	{
		// The 0.01 and 0.02 second delays order the calls, so the lock check runs after this
		// button's star total has been saved.
		Invoke ("UpdateScore", 0.01F);
		Invoke ("CheckIfUnlocked", 0.02F);
	}
	
	public void CheckIfUnlocked ()
	{
		if (IxdalioPSGameController.instance.allStarCounter >= unlockStars)
		{
			lockGO.SetActive (false);
			
			levelGO.SetActive (true);
		}
		else
		{
			lockGO.SetActive (true);
			
			levelGO.SetActive (false);
		}

	}
	
	void Main ()
	{
	}
}

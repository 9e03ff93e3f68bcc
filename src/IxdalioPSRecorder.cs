using UnityEngine;
using System.Collections;

/// <summary>
/// Ixdalio ps recorder.
/// </summary>
[System.Serializable]
public class IxdalioPSRecorder : MonoBehaviour
{
	// containers for transform data
	private ArrayList positions;
	private ArrayList rotations;
	
	// if recording has begun, don't allow it to happen twice
	private bool recordOn;
	
	// to do a circle of ghosts
	private int ghostCounter;
	
	public Transform ghostPlaneContainer;
	
	public Transform playerTR;
	
	public float recordSpeed = 0.01F;
	
	public bool resetAllGhosts = true;
	
	public bool autoStartImidiatly = true;
	
	public bool clearOnCheckpoint;
	
	//invisible references, don't assign them
	//private references
	private IxdalioPSCamera cam;
	
	//reference to game controller
	private IxdalioPSGameController game;
	
	//additional functions
	// reference to itself
	[System.NonSerialized]
	public static IxdalioPSRecorder instance;
	
	void OnApplicationQuit ()
	{
		instance = null;
	}
	
	void Awake ()
	{
		if (instance)
		{
			Destroy (gameObject);
		}
		else
		{
			instance = this;
			DontDestroyOnLoad (gameObject);
		}
	}
	
	// called once at start
	void Start ()
	{
		cam = IxdalioPSCamera.instance;
		
		//create arrays for storing rotation and position keys
		positions = new ArrayList ();
		rotations = new ArrayList ();
		
		game = IxdalioPSGameController.instance;
		
		playerTR = IxdalioPSPlayer.instance.transform;
	}
	
	// when checkpoint is passed
	public void Checkpoint ()
	{
		if (clearOnCheckpoint)
		{
			Clear ();
		}
	}
	
	// when flight begins
	public void StartRecord ()
	{	
		// record only once
		if (recordOn == false)
		{
			recordOn = true;
			
			if (positions.Count > 0)
			{
				StartPlayback ();
			}
			
			// record every _ seconds
			Invoke ("Record", recordSpeed);
		}
	}
	
	// when player crashes, tell ghost that it's death was here
	public void SetDeathTime ()
	{				
		//ghost container is the target of transform
		IxdalioPSGhost g = (IxdalioPSGhost) ghostPlaneContainer.GetChild (ghostCounter).GetComponent (typeof (IxdalioPSGhost));
		
		g.deathTime = positions.Count;
	}
	
	// reset ghosts
	public void Clear ()
	{
		// start counting from beginning
		ghostCounter = 0;
		
		// clear arrays
		NewRecorderArrays ();
		
		// ghost container and it's childs
		for (int i = 0 ; i < ghostPlaneContainer.childCount ; i ++)
		{
			IxdalioPSGhost g = (IxdalioPSGhost) ghostPlaneContainer.GetChild (i).GetComponent (typeof (IxdalioPSGhost));
			
			// stop its rutine and clear its arrays
			g.Clear ();
		}
	}
	
	// make new arrays for storing records
	public void NewRecorderArrays ()
	{
		// clear arrays
		positions = new ArrayList ();
		rotations = new ArrayList ();
	}
	
	// make a new ghost, which is this plane's childcount
	// start it's flight and move to the next ghost.
	public void StartPlayback ()
	{
		NewRecorderArrays ();
		
		ghostCounter ++;
		
		if (ghostCounter > ghostPlaneContainer.childCount-1)
			ghostCounter = 0;
		
		// flight all ghosts on first play
		if (resetAllGhosts)
		{	
			for (int i = 0 ; i < ghostPlaneContainer.childCount ; i ++)
			{
				IxdalioPSGhost g = (IxdalioPSGhost) ghostPlaneContainer.GetChild (i).GetComponent (typeof (IxdalioPSGhost));
				
				g.StartPlayback ();
				
				g.autoRepeat = false;
			}
		}
	}
	
	// make new ghost and start its playback
	public void StopRecord ()
	{
		if (recordOn)
		{			
			recordOn = false;
			
			// passing references
			IxdalioPSGhost g = (IxdalioPSGhost) ghostPlaneContainer.GetChild (ghostCounter).GetComponent (typeof (IxdalioPSGhost));
			
			g.ghostPositions = new ArrayList (positions);
			g.ghostRotations = new ArrayList (rotations);
			
			// move to current
			if (autoStartImidiatly)
			{
				g.StartPlayback ();
				
				cam.Follow (g.transform);
			}
			
			// stop recording
			CancelInvoke ("Record");
		}
	}
	
	// record events. add positions n rotations continuously to the arrays
	public void Record ()
	{
		positions.Add (playerTR.position);
		rotations.Add (playerTR.rotation);
		
		// record every _ seconds
		Invoke ("Record", recordSpeed);
	}
	
	void Main ()
	{
	}
}

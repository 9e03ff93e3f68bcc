/*
 * Replays a recorded run as a ghost, stepping through stored positions and rotations at the
 * recorder's record interval while trailing smoke. StartPlayback starts the self-repeating
 * Playback and EmitSmoke timers, and Clear stops them, drops the recording and hides the ghost.
 * The effect indexes refer to the order of the FX controller's child particle systems.
 */
using System.Collections;
using UnityEngine;

public class IxdalioPSGhost : MonoBehaviour {

	[HideInInspector]
	public ArrayList ghostPositions;
	[HideInInspector]
	public ArrayList ghostRotations;

	public bool autoRepeat;
	[HideInInspector]
	public int deathTime;
	private float smokeEmitEverySecond;
	private int playbackCounter;
	private IxdalioPSCamera cam;
	private IxdalioPSFXController FX;
	private IxdalioPSRecorder recorder;
	
	public IxdalioPSGhost() {
		smokeEmitEverySecond = 0.05f;
	}
	
	public virtual void Start () {
		GetReferencesToSingletons();
	}
	
	public virtual void GetReferencesToSingletons () {
		cam = IxdalioPSCamera.instance;
		FX = IxdalioPSFXController.instance;
		recorder = IxdalioPSRecorder.instance;
	}
	
	public virtual void Clear () {
		CancelInvoke();
		ghostPositions = null;
		// Moves the ghost out of view at y = 100 before hiding it.
		transform.position = new Vector2( transform.position.x, 100);
		gameObject.SetActive(false);
	}
		
	public virtual void StartPlayback () {
		// Does nothing until a recording has been assigned.
		if( ghostPositions != null) {
			gameObject.SetActive(true);
			playbackCounter = 0;
			CancelInvoke( "Playback" );
			CancelInvoke( "EmitSmoke" );
			Invoke( "Playback", recorder.recordSpeed );
			if( smokeEmitEverySecond > 0)
				Invoke( "EmitSmoke", smokeEmitEverySecond );
		}
	}
	
	public virtual void EmitSmoke () {
		FX.Emit(3, transform.position, 1);
		Invoke( "EmitSmoke", smokeEmitEverySecond );
	}
	
	public virtual void Playback () {
		// Past the last frame, playback either loops from frame 0 or holds the final frame and
		// stops both timers.
		if( playbackCounter > ghostPositions.Count - 1) {
			if( autoRepeat ) {
				if( cam.follow == transform ) cam.Follow(transform);
				playbackCounter = 0;
			}
			else {
				playbackCounter = ghostPositions.Count - 1;
				CancelInvoke("Playback");
				CancelInvoke("EmitSmoke");
				return;
			}
		}
		// The frame at deathTime gets one effect and frame 0 gets another; if deathTime is 0, only
		// the death effect plays on that frame.
		if( deathTime == playbackCounter) {
			FX.Play(5, transform.position);
		} else if( playbackCounter == 0 ) {
			FX.Play(6, transform.position);
		}
		transform.position = (Vector3) ghostPositions[playbackCounter];
		// ghostRotations must have at least as many entries as ghostPositions.
		transform.rotation = (Quaternion) ghostRotations[playbackCounter];
		playbackCounter++;
		Invoke( "Playback", recorder.recordSpeed );
	}
}

/*
 * A checkpoint flag that, when activated, shows its active sprite, plays a sound and a particle
 * effect, and stops colliding. Reset switches its child objects back on, resets them and places
 * the player at the respawn point. That point is resetPosition offset from the checkpoint, and the
 * gizmo marks it in the editor.
 */
using UnityEngine;

public class IxdalioPSCheckpoint : MonoBehaviour {

	public Transform flag;
	public Sprite activeSprite;
	public AudioClip checkpointSound;
	public Vector2 resetPosition;
	public int FXIndex;
	
	private Rigidbody2D playerRB;
	private IxdalioPSFXController FX;
	private SoundController SFX;
	
	public IxdalioPSCheckpoint() {
		FXIndex = 4;
	}
	
	public virtual void Start () {
		FX = IxdalioPSFXController.instance;
		SFX = SoundController.instance;
		playerRB = IxdalioPSPlayer.instance.rigidbody2D;
		if( ! flag )
			flag = transform.FindChild("Flag");
	}
	
	public virtual void Reset () {
		// Children deactivated during play, such as birds that flew away, are switched back on
		// before being told to reset; children without a Reset method are skipped silently.
		for( int i = 0; i < transform.childCount; i++ ) {
			Transform c = transform.GetChild(i);
			GameObject cGO = c.gameObject;
			if( ! cGO.activeInHierarchy)
				cGO.SetActive(true);
			cGO.SendMessage("Reset", SendMessageOptions.DontRequireReceiver );
		}
		playerRB.position = transform.position + new Vector3( resetPosition.x, resetPosition.y, 0);
	}
	
	public virtual void Activate () {
		// A goal keeps emitting every half second, while an ordinary checkpoint emits once.
		if( transform.CompareTag("Goal") )
			InvokeRepeating("EndFX", 0, 0.5f);
		else
			EndFX();
		((SpriteRenderer) flag.GetComponent(typeof(SpriteRenderer))).sprite = activeSprite;
		// Keeps the same checkpoint from firing again.
		collider2D.enabled = false;
		SFX.Play ( checkpointSound, 0.95f, 1.1f );
	}
	
	public virtual void EndFX () {
		// An FXIndex below zero turns the effect off.
		if( FXIndex > -1)
			FX.Emit(FXIndex, transform.position + new Vector3( resetPosition.x, resetPosition.y, 0), 1
		);
	}
	
	public virtual void Disable () {	// CUSTOMOBJECT DISABLING
		for( int i = 0; i < transform.childCount; i++ ) {
			Transform c = transform.GetChild(i);
			GameObject cGO = c.gameObject;
			cGO.SendMessage("Disable", SendMessageOptions.DontRequireReceiver );
		}
	}
	
	public virtual void OnDrawGizmos () {
		Gizmos.color = Color.yellow;
		Gizmos.DrawSphere(transform.position + new Vector3( resetPosition.x, resetPosition.y, 0),  0.1f);
	}
}

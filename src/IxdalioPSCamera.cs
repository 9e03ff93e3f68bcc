/*
 * Keeps a single persistent camera that tracks its follow target horizontally with SmoothDamp and
 * leaves its height and depth untouched. Start snaps it to the target, which defaults to the
 * player, and Update eases it toward the target every frame.
 */
using UnityEngine;

public class IxdalioPSCamera : MonoBehaviour {

	public Transform follow;
	public Vector2 cameraOffset;
	public float cameraSpeed;
	public float cameraSmooth;
	
	private float currentVel;
	private IxdalioPSPlayer player;
	private Transform playerTR;
	private Transform cacheTR;
	
	[System.NonSerialized]
	public static IxdalioPSCamera instance;
	
	public IxdalioPSCamera() {
		cameraSpeed = 5;
		cameraSmooth = 0.1f;
	}
	
	public virtual void OnApplicationQuit () {
		instance = null;
	}
	
	public virtual void Awake () {
		// A camera from a newly loaded scene destroys itself, so the first camera survives across
		// levels.
		if( instance ) {
			Destroy(gameObject);
		} else {
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}
	
	public virtual void Start () {
		player = IxdalioPSPlayer.instance;
		playerTR = player.transform;
		cacheTR = transform;
		if( ! follow )
			follow = playerTR;
		StartPosition(follow.position);
	}
	
	public virtual void Update () {
		LerpCameraPos();
	}
	
	public virtual void Follow ( Transform f ) {
		follow = f;
	}
	
	public virtual void StartPosition ( Vector2 pos ) {
		// Jumps instantly without smoothing, so play starts centred on the target.
		cacheTR.position = new Vector3( pos.x + cameraOffset.x,  cacheTR.position.y, cacheTR.position.z);
	}
	
	public virtual void LerpCameraPos () {
		// cameraSmooth sets roughly how long the catch-up takes and cameraSpeed caps its speed;
		// currentVel carries the velocity between frames.
		float interpolX = Mathf.SmoothDamp( cacheTR.position.x, follow.position.x + cameraOffset.x, ref currentVel, cameraSmooth, cameraSpeed);
		cacheTR.position = new Vector3( interpolX,  cacheTR.position.y, cacheTR.position.z);
	}
}

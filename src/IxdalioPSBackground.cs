/*
 * Moves the background horizontally at a fraction of the camera's x and keeps its own height,
 * giving a parallax effect.
 */
using UnityEngine;

public class IxdalioPSBackground : MonoBehaviour {

	public float cameraPosMultiplier;
	public Transform cacheTR;
	public Transform cameraTR;
	
	public IxdalioPSBackground() {
		cameraPosMultiplier = 0.7f;
	}
	
	public virtual void Start () {
		cacheTR = transform;
		cameraTR = IxdalioPSCamera.instance.transform;
	}
	
	public virtual void LateUpdate () {
		// With the multiplier at 0.7, a camera at x = 10 puts the background at x = 7.
		transform.position = new Vector2( cameraTR.position.x * cameraPosMultiplier, cacheTR.position.y );
	}
}

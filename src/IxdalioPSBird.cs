/*
 * A perched bird that flies off along a rising, tilting path once Activate is called, then hides
 * itself after five seconds. The flight is driven by a self-repeating timer. Start saves the perch
 * pose, and Reset restores it.
 */
using UnityEngine;

public class IxdalioPSBird : MonoBehaviour {

	public float flightSpeed;
	private bool flapping;
	private float speed;
	private bool goRight;
	private float lerpCounter;
	private Vector2 savePos;
	private float saveRot;
	
	// CACHE
	private Rigidbody2D cacheRB;
	private Animator cAnim;
	
	public IxdalioPSBird() {
		flightSpeed = 6;
	}
	
	public virtual void Start () {
		cacheRB = (Rigidbody2D) GetComponent(typeof(Rigidbody2D));
		// Each bird gets its own speed; with flightSpeed 6 it falls between 4.5 and 10.5.
		speed = Random.Range( flightSpeed * 0.75f, flightSpeed * 1.75f );
		cAnim = (Animator) GetComponent(typeof(Animator));
		savePos = cacheRB.position;
		saveRot = cacheRB.rotation;
		cAnim.Play("Idle", 0, Random.Range(0, 1.0f) );
	}
	
	public virtual void Activate () {
		// Only the first call takes effect while flapping, and disabling the collider stops repeat
		// touches.
		if( !flapping) {
			Invoke("FlapAway" , 0.01f);
			collider2D.enabled = false;
			// A non-negative x scale means the bird faces right, so it flies right.
			if( transform.localScale.x >= 0)
				goRight = true;
			else
				goRight = false;
			cAnim.Play("Flap");
			flapping = true;
			Invoke("AutoStopFlap" , 5);
		}
	}
	
	public virtual void AutoStopFlap () {
		CancelInvoke("FlapAway");
		gameObject.SetActive(false);
	}
	
	public virtual void Reset () {
		if( flapping) {
			flapping = false;
			lerpCounter = 0;
			// Cancels both the flight timer and the five-second hide timer.
			CancelInvoke();
			cAnim.Play("Idle", 0, Random.Range(0, 1.0f) );
			cacheRB.position = savePos;
			cacheRB.rotation = saveRot;
			collider2D.enabled = true;
		}
	}
	
	public virtual void FlapAway () {
		// Ramps up by 0.035 per tick, so the bird reaches full speed after about 29 ticks.
		lerpCounter = Mathf.Clamp01( lerpCounter + 0.035f );
		Vector2 pos = transform.right * 0.007f * speed * lerpCounter;
		float rotAngle;
		if( goRight) {
			// At speed 6 the bird tilts 0.84 degrees per tick, up to 75; the left branch mirrors
			// this.
			rotAngle = cacheRB.rotation + 0.14f * speed;
			cacheRB.rotation = Mathf.Clamp( rotAngle, 0, 75);
			cacheRB.position = cacheRB.position + pos;
		} else {
			rotAngle = cacheRB.rotation - 0.14f * speed;
			cacheRB.rotation = Mathf.Clamp( rotAngle, -75, 0);
			cacheRB.position = cacheRB.position - pos;
		}
		// Re-arms itself, so the flight continues until AutoStopFlap or Reset cancels it.
		Invoke("FlapAway" , 0.01f);
	}
}

using UnityEngine;

/// <summary>
/// Ixdalio ps wind.
/// </summary>
[System.Serializable]
public class IxdalioPSWind : MonoBehaviour
{
	//wind force
	public float force = 250;

	//random or constant movement effect
	public bool random = false;
	
	//when player enters the trigger, add force in parent's up direction
	void OnTriggerStay2D (Collider2D other)
	{
		if (other.CompareTag ("Player"))
		{
			Vector2 forceVector = new Vector2 ();
			
			if (random)
			{
				forceVector = transform.up * Random.value;
			}
			else
			{
				forceVector = transform.up;
			}
			
			other.rigidbody2D.AddForce (forceVector * force * Time.deltaTime * (Mathf.Sin (Time.time * 2) + 1.25F));
		}
	}
	
	void Main ()
	{
	}
}

using UnityEngine;

/// <summary>
/// Ixdalio ps pickup.
/// </summary>
[System.Serializable]
public class IxdalioPSPickup : MonoBehaviour
{
	public string type = "Star";
	
	// power of boost
	public float boostPower = 500;
	public float enginePower = 3;
	
	// sound to play when player collects this item
	public AudioClip goldPickupSound;

	private bool pickedUp;
	
	public Animator anim;
	
	// reference to FX controller
    private IxdalioPSFXController FX;

	//reference to game controller
	private IxdalioPSGameController game;
	
	void Start ()
	{
        FX = IxdalioPSFXController.instance;
		game = IxdalioPSGameController.instance;
		
		anim = (Animator) GetComponent (typeof (Animator));
	}
	
	public void PickMeUp ()
	{
		gameObject.SetActive (false);
		
		pickedUp = true;
		
		if (type == "Star")
		{
			SoundController.instance.Play (goldPickupSound, Random.Range (0.75F, 0.5F), Random.Range (1.1F, 0.9F));
			
            FX.Play (2, transform.position);
		}
		else if (type == "Speed")
		{
			SoundController.instance.Play (goldPickupSound, Random.Range (0.75F, 0.5F), Random.Range (1.1F, 0.9F));
			
            FX.Play (2, transform.position);
		}
		
	}
	
	public void Disable ()
	{
		gameObject.SetActive (false);
	}
	
	void Main ()
	{
	}
}

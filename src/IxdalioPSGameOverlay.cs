/*
 * Fades a dimming image in toward 25% alpha when the overlay is enabled, and fades it back out
 * before deactivating on Disable. Each fade steps alpha by 0.01 through repeated short Invoke
 * calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class IxdalioPSGameOverlay : MonoBehaviour	{
	
	public Image fadeImage;
	
	public virtual void OnEnable () {
		// Stops any fade still running in the other direction before this one starts.
		CancelInvoke();
		Invoke("Fade", 0.01f * Time.timeScale);
	}
	
	public virtual void Disable () {
		CancelInvoke();
		Invoke("FadeDown", 0.01f * Time.timeScale);
	}
	
	public virtual void Fade () {
		var fadeAlpha = fadeImage.color.a;
		if( fadeAlpha < 0.25f) {
			fadeAlpha += 0.01f;
		} else
			CancelInvoke();
		ChangeColorAlpha( fadeAlpha );
		Invoke("Fade", 0.01f * Time.timeScale);
	}
	
	public virtual void FadeDown () {
		var fadeAlpha = fadeImage.color.a;
		if( fadeAlpha > 0) {
			fadeAlpha -= 0.01f;
		} else {
			// Once alpha reaches zero, the overlay hides itself.
			gameObject.SetActive(false);
			CancelInvoke();
		}
		ChangeColorAlpha( fadeAlpha );
		Invoke("FadeDown", 0.01f * Time.timeScale);
	}
	
	public virtual void ChangeColorAlpha ( float a ) {
		Color tempCol = fadeImage.color;
		tempCol.a = a;
		fadeImage.color = tempCol;
	}
}

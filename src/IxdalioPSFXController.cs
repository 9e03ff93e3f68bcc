/*
 * Keeps one persistent pool of particle systems, one per child, addressed by child order. Other
 * scripts pick an effect by that index and move it into place rather than creating new effects.
 */
using UnityEngine;

public class IxdalioPSFXController : MonoBehaviour {

	private ParticleSystem[] FX;
	
	[System.NonSerialized]
	public static IxdalioPSFXController instance;
	
	public IxdalioPSFXController() {
	}
	
	public virtual void OnApplicationQuit () {
		instance = null;
	}
	
	public virtual void Awake () {
		if( instance ) {
			Destroy(gameObject);
		} else {
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}
	
	public virtual void Start () {
		GetFXtoArray();
	}
	
	public virtual void GetFXtoArray () {	// CONVERTS CHILD PARTICLES TO AN ARRAY
		// Expects every direct child, and each of their children, to carry a ParticleSystem; all
		// are stopped and set not to loop, so they fire only when asked.
		FX = new ParticleSystem[transform.childCount];
		for( var i = 0; i < transform.childCount; i++) {
			FX[i] = (ParticleSystem) transform.GetChild(i).GetComponent( typeof(ParticleSystem) );
			FX[i].Stop();
			FX[i].loop = false;
			for( int g = 0; g < FX[i].transform.childCount; g++) {
				ParticleSystem childFX = (ParticleSystem) FX[i].transform.GetChild(g).GetComponent( typeof(ParticleSystem) );
				childFX.loop = false;
			}
		}
	}
	
	public virtual void Emit ( int f, Vector2 pos, int amount) {
		FX[f].transform.position = pos;
		FX[f].Emit(amount);
	}
	
	public virtual void Play ( int f, Vector2 pos) {
		FX[f].transform.position = pos;
		// The tiny simulate step with restart rewinds the system before it plays along with its
		// children.
		FX[f].Simulate(0.005f, true);
		FX[f].Play (true);
	}
}

/*
 * A persistent controller that plays every script's sound: effects one-shot on one AudioSource at
 * the volume and pitch asked, music on a second AudioSource. The game controller asks for music on
 * every screen change, so a call with the track already playing leaves it running.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {

	public AudioSource effectsSource;
	public AudioSource musicSource;
	
	[System.NonSerialized]
	public static SoundController instance;
	
	public virtual void OnApplicationQuit () {
		instance = null;
	}
	
	public virtual void Awake () {
		if( instance ) {
			Destroy(gameObject);
		} else {
			instance = this;
			DontDestroyOnLoad(gameObject);
			effectsSource = gameObject.AddComponent<AudioSource>();
			musicSource = gameObject.AddComponent<AudioSource>();
		}
	}
	
	public virtual void Play ( AudioClip clip ) {
		Play(clip, 1, 1);
	}
	
	public virtual void Play ( AudioClip clip, float volume, float pitch ) {
		effectsSource.volume = volume;
		effectsSource.pitch = pitch;
		effectsSource.PlayOneShot(clip);
	}
	
	public virtual void PlayMusic ( AudioClip clip, float volume, float pitch, bool loop ) {
		if( musicSource.isPlaying && musicSource.clip == clip )
			return;
		musicSource.clip = clip;
		musicSource.volume = volume;
		musicSource.pitch = pitch;
		musicSource.loop = loop;
		musicSource.Play();
	}
}

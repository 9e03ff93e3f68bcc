/*
 * A plain stand-in for the Unity engine, not Unity itself: particles, animators, sound, sprites
 * and the UI's Text and Image. Nothing is drawn and no sound is played; each keeps the state a
 * script or a look at the screen asks for.
 */
using System.Collections.Generic;

namespace UnityEngine {

	public class ParticleSystem : Component {
		public bool loop = true;
		public bool isPlaying { get; private set; }
		public int particleCount { get; private set; }

		public void Play () {
			Play(true);
		}

		public void Play ( bool withChildren ) {
			isPlaying = true;
		}

		public void Stop () {
			isPlaying = false;
		}

		public void Emit ( int count ) {
			particleCount += count;
		}

		// Nothing is simulated: there is nothing to draw.
		public void Simulate ( float t, bool withChildren ) {
		}
	}

	public class Animator : Behaviour {
		public string state;

		public void Play ( string stateName ) {
			state = stateName;
		}

		public void Play ( string stateName, int layer, float normalizedTime ) {
			state = stateName;
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop;
		public bool isPlaying { get; private set; }
		// The stand-in's own record of the one-shots heard, in order.
		public List<AudioClip> oneShots = new List<AudioClip>();

		public void Play () {
			isPlaying = clip != null;
		}

		public void PlayOneShot ( AudioClip shot ) {
			oneShots.Add(shot);
		}
	}

	public class Sprite : Object {
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
	}
}

namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text;
	}

	public class Image : Behaviour {
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
	}
}

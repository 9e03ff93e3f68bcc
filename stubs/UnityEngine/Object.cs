/*
 * A plain stand-in for the Unity engine, not Unity itself: objects, components and transforms.
 * Messages (Awake, OnEnable, Start, Update, ...) are found by name with reflection on every
 * MonoBehaviour, as Unity does. World positions are kept per transform; moving a parent moves its
 * children by the same amount. Nothing is drawn.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		public static implicit operator bool ( Object o ) {
			return o != null && ! o.destroyed;
		}

		/// <summary>
		/// Only a GameObject can be destroyed here, and it goes at once without OnDestroy; Unity
		/// also destroys components and waits until the end of the frame.
		/// </summary>
		public static void Destroy ( Object o ) {
			((GameObject) o).Kill();
		}

		/// <summary>
		/// A component passed here fails the cast, whereas Unity accepts one and keeps its
		/// GameObject.
		/// </summary>
		public static void DontDestroyOnLoad ( Object o ) {
			Transform t = ((GameObject) o).transform;
			while( t.parentT != null ) t = t.parentT;
			t.gameObject.keep = true;
		}

		public static Object[] FindObjectsOfType ( System.Type type ) {
			Component[] found = GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).Where(type.IsInstanceOfType).ToArray();
			System.Array result = System.Array.CreateInstance(type, found.Length);
			found.CopyTo(result, 0);
			return (Object[]) result;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object {
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> comps = new List<Component>();
		internal bool self = true, keep;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject ( string name ) {
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && ( transform.parentT == null || transform.parentT.gameObject.activeInHierarchy ); } }

		public T AddComponent<T> () where T : Component, new() {
			T c = new T();
			c.go = this;
			comps.Add(c);
			if( transform != null && activeInHierarchy ) Wake(c as MonoBehaviour);
			return c;
		}

		public Component GetComponent ( System.Type type ) {
			return comps.FirstOrDefault(type.IsInstanceOfType);
		}

		public T GetComponent<T> () where T : Component {
			return (T) GetComponent(typeof(T));
		}

		public T[] GetComponents<T> () where T : Component {
			return comps.OfType<T>().ToArray();
		}

		/// <summary>
		/// Deactivating sends no OnDisable here, unlike Unity.
		/// </summary>
		public void SetActive ( bool value ) {
			bool was = activeInHierarchy;
			self = value;
			if( ! was && activeInHierarchy ) Activate(transform);
		}

		// Awake the first time, then OnEnable, down the newly active part of the hierarchy.
		static void Activate ( Transform t ) {
			if( ! t.gameObject.self ) return;
			foreach( Component c in t.gameObject.comps.ToArray() ) Wake(c as MonoBehaviour);
			foreach( Transform k in t.kids.ToArray() ) Activate(k);
		}

		static void Wake ( MonoBehaviour b ) {
			if( ! b || ! b.gameObject ) return;
			if( ! b.awoken ) {
				b.awoken = true;
				b.Call("Awake");
			}
			if( b && b.enabled ) b.Call("OnEnable");
		}

		/// <summary>
		/// The options are ignored, so a missing receiver passes silently even with
		/// RequireReceiver, where Unity logs an error.
		/// </summary>
		public void SendMessage ( string method, SendMessageOptions options ) {
			foreach( MonoBehaviour b in comps.OfType<MonoBehaviour>().ToArray() ) b.Call(method);
		}

		internal void Kill () {
			foreach( Transform k in transform.kids.ToArray() ) k.gameObject.Kill();
			transform.SetParent(null);
			destroyed = true;
			foreach( Component c in comps ) c.destroyed = true;
			all.Remove(this);
		}
	}

	public class Component : Object {
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public Component GetComponent ( System.Type type ) {
			return go.GetComponent(type);
		}

		public T GetComponent<T> () where T : Component {
			return go.GetComponent<T>();
		}

		public bool CompareTag ( string tag ) {
			return go.tag == tag;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		static Dictionary<(System.Type, string, System.Type), MethodInfo> methods = new Dictionary<(System.Type, string, System.Type), MethodInfo>();

		// Calls the method of that name, public or private, if the script has one.
		internal void Call ( string method, object arg = null ) {
			var key = (GetType(), method, arg == null ? null : arg.GetType());
			MethodInfo m;
			if( ! methods.TryGetValue(key, out m) )
				methods[key] = m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
					arg == null ? System.Type.EmptyTypes : new[] { arg.GetType() }, null);
			if( m == null ) return;
			try {
				m.Invoke(this, arg == null ? null : new[] { arg });
			} catch( TargetInvocationException e ) {
				// As in Unity, a script's exception is logged and the frame goes on.
				System.Console.Error.WriteLine(e.InnerException);
			}
		}

		public void Invoke ( string method, float time ) {
			Engine.invokes.Add(new Engine.Pending { behaviour = this, method = method, due = Engine.now + time, repeat = -1 });
		}

		public void InvokeRepeating ( string method, float time, float repeatRate ) {
			Engine.invokes.Add(new Engine.Pending { behaviour = this, method = method, due = Engine.now + time, repeat = repeatRate });
		}

		public void CancelInvoke () {
			foreach( Engine.Pending p in Engine.invokes.Where(p => p.behaviour == this) ) p.dead = true;
		}

		public void CancelInvoke ( string method ) {
			foreach( Engine.Pending p in Engine.invokes.Where(p => p.behaviour == this && p.method == method) ) p.dead = true;
		}
	}

	public class Transform : Component {
		internal Transform parentT;
		internal List<Transform> kids = new List<Transform>();
		Vector3 pos;
		internal float angle;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position {
			get { return pos; }
			set {
				Vector3 delta = value - pos;
				pos = value;
				foreach( Transform k in kids ) k.position = k.position + delta;
			}
		}

		/// <summary>
		/// Turning a transform here leaves its children's positions and angles as they were; in
		/// Unity they turn with it.
		/// </summary>
		public Quaternion rotation {
			get { return Quaternion.Euler(0, 0, angle); }
			set { angle = value.Angle; }
		}

		public Vector3 right { get { float r = angle * Mathf.Deg2Rad; return new Vector3(Mathf.Cos(r), Mathf.Sin(r), 0); } }
		public Vector3 up { get { float r = angle * Mathf.Deg2Rad; return new Vector3(-Mathf.Sin(r), Mathf.Cos(r), 0); } }
		public Vector3 eulerAngles { get { return new Vector3(0, 0, ( angle % 360 + 360 ) % 360); } }
		public Transform parent { get { return parentT; } }
		public int childCount { get { return kids.Count; } }

		public Transform GetChild ( int index ) {
			return kids[index];
		}

		/// <summary>
		/// Only a direct child's exact name matches here; Unity's lookup also takes paths such as
		/// "a/b".
		/// </summary>
		public Transform FindChild ( string name ) {
			return kids.FirstOrDefault(k => k.gameObject.name == name);
		}

		public void SetParent ( Transform p ) {
			if( parentT != null ) parentT.kids.Remove(this);
			parentT = p;
			if( p != null ) p.kids.Add(this);
		}
	}
}

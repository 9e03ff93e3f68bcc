/*
 * A plain stand-in for the Unity engine, not Unity itself: 2D physics with axis-aligned boxes.
 * Each step moves the dynamic bodies; one that moves into a solid collider without a rigidbody
 * is put back and stopped along that axis, and slides to rest on it by friction. Overlapping pairs with a rigidbody get the trigger or collision
 * messages, Enter in the first step and Stay after.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float drag, gravityScale = 1, mass = 1;
		public bool isKinematic, fixedAngle;
		internal Vector2 force;
		internal float torque, angularVelocity;

		public Vector2 position {
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}

		public float rotation {
			get { return transform.angle; }
			set { transform.angle = value; }
		}

		public void AddForce ( Vector2 f ) {
			force = force + f;
		}

		public void AddTorque ( float t ) {
			torque += t;
		}
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1), offset;

		internal bool Overlaps ( BoxCollider2D o ) {
			Vector2 d = (Vector2) transform.position + offset - (Vector2) o.transform.position - o.offset;
			return Mathf.Abs(d.x) * 2 < size.x + o.size.x && Mathf.Abs(d.y) * 2 < size.y + o.size.y;
		}
	}

	public class Collision2D {
		public Transform transform;
	}

	public static class Physics2D {
		public static Vector2 gravity = new Vector2(0, -9.81f);
		internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		static bool Live ( Collider2D c ) {
			return c && c.enabled && c.gameObject.activeInHierarchy;
		}

		internal static void Step () {
			float dt = Time.deltaTime;
			BoxCollider2D[] cols = GameObject.all.SelectMany(g => g.comps).OfType<BoxCollider2D>().Where(Live).ToArray();
			var contacts = new HashSet<(Collider2D, Collider2D)>();
			foreach( Rigidbody2D rb in GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).OfType<Rigidbody2D>().Where(r => ! r.isKinematic).ToList() ) {
				Vector2 old = rb.position;
				rb.velocity = ( rb.velocity + ( gravity * rb.gravityScale + rb.force * ( 1 / rb.mass ) ) * dt ) * ( 1 / ( 1 + rb.drag * dt ) );
				if( ! rb.fixedAngle ) {
					rb.angularVelocity += rb.torque / rb.mass * dt * Mathf.Rad2Deg;
					rb.rotation += rb.angularVelocity * dt;
				}
				rb.force = Vector2.zero;
				rb.torque = 0;
				// Moves along x, then along y; an axis that runs into a solid collider without a
				// rigidbody is put back and stopped, and a body resting on one slows by friction.
				Vector2 move = rb.velocity * dt;
				BoxCollider2D box = rb.GetComponent<BoxCollider2D>();
				bool solid = box && Live(box) && ! box.isTrigger;
				rb.position = old + new Vector2(move.x, 0);
				if( solid && Blocked(box, cols, contacts) ) {
					rb.position = old;
					rb.velocity.x = 0;
				}
				old = rb.position;
				rb.position = old + new Vector2(0, move.y);
				if( solid && Blocked(box, cols, contacts) ) {
					rb.position = old;
					float friction = 0.4f * -gravity.y * rb.gravityScale * dt, vx = rb.velocity.x;
					rb.velocity = new Vector2(Mathf.Abs(vx) <= friction ? 0 : vx > 0 ? vx - friction : vx + friction, 0);
				}
			}
			var now = new HashSet<(Collider2D, Collider2D)>();
			for( int i = 0; i < cols.Length; i++ )
				for( int j = i + 1; j < cols.Length; j++ ) {
					BoxCollider2D a = cols[i], b = cols[j];
					if( a.gameObject == b.gameObject || a.rigidbody2D == null && b.rigidbody2D == null ) continue;
					if( contacts.Contains((a, b)) || contacts.Contains((b, a)) || a.Overlaps(b) ) now.Add((a, b));
				}
			foreach( var (a, b) in now ) {
				string stage = touching.Contains((a, b)) ? "Stay" : "Enter";
				if( a.isTrigger || b.isTrigger ) {
					Send(a, "OnTrigger" + stage + "2D", b);
					Send(b, "OnTrigger" + stage + "2D", a);
				} else {
					Send(a, "OnCollision" + stage + "2D", new Collision2D { transform = b.transform });
					Send(b, "OnCollision" + stage + "2D", new Collision2D { transform = a.transform });
				}
			}
			touching = now;
		}

		static bool Blocked ( BoxCollider2D box, BoxCollider2D[] cols, HashSet<(Collider2D, Collider2D)> contacts ) {
			bool blocked = false;
			foreach( BoxCollider2D wall in cols.Where(c => ! c.isTrigger && c.rigidbody2D == null && c.Overlaps(box)) ) {
				contacts.Add((box, wall));
				blocked = true;
			}
			return blocked;
		}

		static void Send ( Component c, string message, object arg ) {
			if( c.gameObject.activeInHierarchy )
				foreach( MonoBehaviour b in c.gameObject.comps.OfType<MonoBehaviour>().ToArray() ) b.Call(message, arg);
		}
	}
}

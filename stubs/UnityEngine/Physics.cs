// Stand-in for the Unity engine (UnityEngine): rigidbodies, colliders, joints, Physics2D queries, contacts; plain, simulates nothing
namespace UnityEngine
{
	public enum ForceMode2D { Impulse = 1 }

	// stores what is set; nothing moves it, forces included
	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity, gravityScale = 1f, mass = 1f;
		public bool isKinematic, fixedAngle;
		public void AddForce(Vector2 force, ForceMode2D mode) { }
		public void AddForceAtPosition(Vector2 force, Vector2 position) { }
		public void AddTorque(float torque) { }
	}

	public class Collider : Component { public bool enabled = true; }
	public sealed class BoxCollider : Collider { }

	// a contact happens only when the example or a test calls the script's OnTrigger*/OnCollision*
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		// world box from the collider's shape, position and scale, ignoring rotation
		public Bounds bounds { get { return new Bounds(transform.position + Vector3.Scale(Offset, transform.lossyScale), Vector3.Scale(Size, transform.lossyScale)); } }
		internal virtual Vector2 Offset { get { return Vector2.zero; } }
		internal virtual Vector2 Size { get { return Vector2.zero; } }
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f), center;
		internal override Vector2 Offset { get { return center; } }
		internal override Vector2 Size { get { return size; } }
	}

	public sealed class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override Vector2 Size { get { return new Vector2(radius * 2f, radius * 2f); } }
	}

	public sealed class PolygonCollider2D : Collider2D { public Vector2[] points = new Vector2[0]; }

	public class Joint2D : Behaviour { }
	public class AnchoredJoint2D : Joint2D { public Vector2 anchor, connectedAnchor; }
	public struct JointTranslationLimits2D { public float min, max; }
	public sealed class SliderJoint2D : AnchoredJoint2D { public JointTranslationLimits2D limits; }

	public struct RaycastHit2D
	{
		public Vector2 point;
		public Collider2D collider;
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public class Collision2D
	{
		public Collider2D collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	// no physics world: every query hits nothing
	public class Physics2D
	{
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) { return default(RaycastHit2D); }
		public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask) { return 0; }
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) { return default(RaycastHit2D); }
		public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask) { return 0; }
	}
}

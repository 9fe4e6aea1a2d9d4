// Stand-in for the Unity engine (UnityEngine): renderers, sprites, materials, meshes, camera, particles, text, gizmos; plain, simulates nothing
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TransparencySortMode { Orthographic = 2 }

	public class Renderer : Component
	{
		Material shared;
		[System.NonSerialized] bool own;
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		// nothing is drawn: an enabled renderer on an active object counts as seen
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public Material sharedMaterial { get { return shared; } set { shared = value; own = false; } }
		// as in Unity, the first use gives this renderer its own copy of the shared material
		public Material material
		{
			get { if (!own) { shared = shared != null ? new Material(shared) : new Material((Shader)null); own = true; } return shared; }
		}
		/// <summary>
		/// Always one element, the renderer's own material, while Unity returns one per material
		/// slot.
		/// </summary>
		public Material[] materials { get { return new[] { material }; } }
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public sealed class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public sealed class LineRenderer : Renderer
	{
		/// <summary>
		/// Both calls do nothing, so no points are stored, unlike Unity's LineRenderer.
		/// </summary>
		public void SetVertexCount(int count) { }
		public void SetPosition(int index, Vector3 position) { }
	}

	public sealed class Sprite : Object
	{
		public Rect rect, textureRect;
		public Bounds bounds;
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
		public static int PropertyToID(string name)
		{
			if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
			return id;
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Material(Shader shader) { }
		public Material(Material source) { color = source.color; name = source.name; }
		/// <summary>
		/// Ignored, so SetColor with _Color leaves color unchanged here, while in Unity color reads
		/// and writes that same property.
		/// </summary>
		public void SetColor(string name, Color c) { }
		public void SetFloat(string name, float v) { }
		public void SetFloat(int id, float v) { }
		public void SetTextureOffset(string name, Vector2 o) { }
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices;
		public int[] triangles;
		public Vector2[] uv;
		public Color[] colors;
		public void RecalculateNormals() { }
	}

	public sealed class MeshFilter : Component { public Mesh mesh; }

	// projection is plain orthographic/perspective math on the camera's position, ignoring its rotation and viewport rect
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f, fieldOfView = 60f, farClipPlane = 1000f;
		public bool orthographic = true;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public TransparencySortMode transparencySortMode;

		// the first enabled camera tagged MainCamera on an active object
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c != null && c.enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		static float W { get { return Screen.width > 0 ? Screen.width : 1f; } }
		static float H { get { return Screen.height > 0 ? Screen.height : 1f; } }
		public float aspect { get { return W / H; } }
		float HalfHeight(float depth) { return orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 p = transform.position;
			float h = HalfHeight(v.z);
			return new Vector3(p.x + (v.x - 0.5f) * 2f * h * aspect, p.y + (v.y - 0.5f) * 2f * h, p.z + v.z);
		}

		Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 p = transform.position;
			float d = w.z - p.z, h = HalfHeight(d);
			return h == 0f ? new Vector3(0.5f, 0.5f, d) : new Vector3((w.x - p.x) / (2f * h * aspect) + 0.5f, (w.y - p.y) / (2f * h) + 0.5f, d);
		}

		public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / W, s.y / H, s.z); }
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
		public Vector3 WorldToScreenPoint(Vector3 w) { Vector3 v = WorldToViewportPoint(w); return new Vector3(v.x * W, v.y * H, v.z); }
	}

	public sealed class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public float startDelay;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true once Play is called, and Emit and Clear do nothing, while Unity
		/// spawns and clears particles and reports when playback stops.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Clear() { }
		public void Emit(int count) { }
	}

	public sealed class TextMesh : Component { }

	public sealed class GUIText : Behaviour
	{
		public string text;
		public Color color = Color.white;
	}

	public sealed class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}

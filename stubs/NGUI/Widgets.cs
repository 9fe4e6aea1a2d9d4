// Stand-in for the NGUI-style UI toolkit: rects, widgets (labels, sprites), panels, anchors and the UI camera; they keep what is set and draw nothing
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public class AnchorPoint
	{
		public int absolute;
		public int absolute_wrapper { get { return absolute; } set { absolute = value; } }
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint();
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint();

	public abstract float alpha { get; set; }

	// The nearest rect above this one.
	public UIRect parent { get { return Nearest<UIRect>(transform.parent); } }

	// Anchored to t with no offsets; nothing is laid out, so t is not kept.
	public void SetAnchor(Transform t)
	{
		foreach (AnchorPoint a in new[] { leftAnchor, rightAnchor, bottomAnchor, topAnchor }) a.absolute = 0;
	}

	// The first T on t or above it, inactive objects included.
	internal static T Nearest<T>(Transform t) where T : Component
	{
		for (; t != null; t = t.parent)
		{
			T c = t.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}

	public void ResetAnchors() { }
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public int depth;
	public Vector2 pivotOffset = new Vector2(0.5f, 0.5f);
	public Material material { get; set; }
	public Shader shader { get; set; }

	public override float alpha { get { return color.a; } set { color.a = Mathf.Clamp01(value); } }

	// The panel this widget is drawn by: the nearest one on it or above it.
	public UIPanel panel { get { return Nearest<UIPanel>(transform); } }

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	public Vector2 GetDimensions() { return new Vector2(width, height); }
	public void ResizeCollider() { }
	public void SetDirty() { }
}

public abstract class UIBasicSprite : UIWidget
{
	float mFill = 1f;
	public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp01(value); } }
}

public class UISpriteData { }

public class UISprite : UIBasicSprite
{
	public string spriteName;
	public UISpriteData GetAtlasSprite() { return new UISpriteData(); }
}

public class UI2DSprite : UIBasicSprite
{
	public Sprite sprite2D;
	public Sprite nextSprite { get { return sprite2D; } set { sprite2D = value; } }
}

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 16;
}

public class UIPanel : UIRect
{
	float mAlpha = 1f;
	public int depth;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public float width { get { return Screen.width; } }
	public float height { get { return Screen.height; } }

	// Drawing is not simulated: these keep nothing.
	public void Refresh() { }
	public void RebuildAllDrawCalls() { }
	public void AddWidget(UIWidget w) { }
	public void RemoveWidget(UIWidget w) { }
	public void SortWidgets() { }
	public void SetDirty() { }
}

public class UIAnchor : MonoBehaviour
{
	public Vector2 relativeOffset;
}

public class UICamera : MonoBehaviour
{
	// The UI object under the pointer, as the host or a test sets it.
	public static GameObject hoveredObject;

	// Whether a pointer could reach the object: active, and its collider (if any) enabled.
	internal static bool Reachable(GameObject go)
	{
		Collider c = go.GetComponent<Collider>();
		return go.activeInHierarchy && (c == null || c.enabled);
	}
}

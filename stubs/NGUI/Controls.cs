// Stand-in for the NGUI-style UI toolkit: buttons, event listener, progress bars and sliders, grid, scroll views; controls call their delegates
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public GameObject tweenTarget;
	public Color defaultColor = Color.white;
	State mState;

	public State state { get { return mState; } set { SetState(value, false); } }

	protected virtual void Awake()
	{
		if (tweenTarget == null) tweenTarget = gameObject;
	}

	public virtual void SetState(State state, bool instant) { mState = state; }
}

// The host or a test clicks a button with OnClick(), as the UI camera would.
public class UIButton : UIButtonColor
{
	public static bool buttonIsPressed;

	public List<EventDelegate> onClick = new List<EventDelegate>();
	string mNormal;
	public string hoverSprite;
	public string pressedSprite;

	// Setting it shows it at once while the button is in its normal state.
	public string normalSprite
	{
		get { return mNormal; }
		set { mNormal = value; if (state == State.Normal) ShowSprite(value); }
	}

	// A button with a disabled collider (a disabled panel's) takes no input.
	public bool isEnabled
	{
		get { Collider c = GetComponent<Collider>(); return enabled && (c == null || c.enabled); }
		set
		{
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value; else enabled = value;
			SetState(value ? State.Normal : State.Disabled, true);
		}
	}

	protected override void Awake()
	{
		base.Awake();
		UISprite sprite = Sprite();
		if (mNormal == null && sprite != null) mNormal = sprite.spriteName;
	}

	public override void SetState(State state, bool instant)
	{
		base.SetState(state, instant);
		string name = state == State.Pressed ? pressedSprite : state == State.Hover ? hoverSprite : mNormal;
		ShowSprite(string.IsNullOrEmpty(name) ? mNormal : name);
	}

	public void OnClick()
	{
		if (isEnabled && UICamera.Reachable(gameObject)) EventDelegate.Execute(onClick);
	}

	UISprite Sprite() { return (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UISprite>(); }

	void ShowSprite(string name)
	{
		UISprite sprite = Sprite();
		if (sprite != null && !string.IsNullOrEmpty(name)) sprite.spriteName = name;
	}
}

// The host or a test clicks with OnClick(), as the UI camera would.
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	public void OnClick() { if (onClick != null && UICamera.Reachable(gameObject)) onClick(gameObject); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener != null ? listener : go.AddComponent<UIEventListener>();
	}
}

public class UIProgressBar : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	float mValue = 1f;

	// 0..1; a change calls onChange.
	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			EventDelegate.Execute(onChange);
		}
	}
}

public class UISlider : UIProgressBar { }

public class UIScrollBar : UISlider { }

// Arranges its children in rows of maxPerLine (0: one row), cellWidth apart to the right and cellHeight down.
public class UIGrid : MonoBehaviour
{
	public enum Sorting { None, Horizontal = 2, Custom = 4 }

	public Sorting sorting = Sorting.None;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public Comparison<Transform> onCustomSort;
	public bool repositionNow;

	// The active children in the grid's order.
	public BetterList<Transform> GetChildList()
	{
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (child.gameObject.activeSelf) children.Add(child);
		}
		IEnumerable<Transform> sorted = children;
		switch (sorting)
		{
			case Sorting.Horizontal: sorted = children.OrderBy(t => t.localPosition.x); break;
			case Sorting.Custom:
				if (onCustomSort != null) sorted = children.OrderBy(t => t, Comparer<Transform>.Create(onCustomSort));
				break;
		}
		BetterList<Transform> list = new BetterList<Transform>();
		foreach (Transform t in sorted) list.Add(t);
		return list;
	}

	public Transform GetChild(int index)
	{
		BetterList<Transform> list = GetChildList();
		return index >= 0 && index < list.size ? list[index] : null;
	}

	public void Reposition()
	{
		repositionNow = false;
		BetterList<Transform> list = GetChildList();
		for (int i = 0; i < list.size; i++)
		{
			int column = maxPerLine > 0 ? i % maxPerLine : i;
			int row = maxPerLine > 0 ? i / maxPerLine : 0;
			list[i].localPosition = new Vector3(column * cellWidth, -row * cellHeight, list[i].localPosition.z);
		}
	}

	void Start() { Reposition(); }

	void Update() { if (repositionNow) Reposition(); }
}

// Scrolling moves the scroll view's own transform; content bounds are not simulated.
public class UIScrollView : MonoBehaviour
{
	public UIProgressBar verticalScrollBar;
	Vector3 mStart;
	bool mStartKnown;

	void Awake() { Remember(); }

	void Remember()
	{
		if (mStartKnown) return;
		mStart = transform.localPosition;
		mStartKnown = true;
	}

	public bool RestrictWithinBounds(bool instant) { return false; }
	public void UpdateScrollbars() { }
	public void UpdatePosition() { }

	// Back to where the view was made.
	public void ResetPosition()
	{
		Remember();
		transform.localPosition = mStart;
	}

	public void MoveRelative(Vector3 relative)
	{
		Remember();
		transform.localPosition += relative;
	}

	// Called by a scroll bar's onChange delegate.
	public void OnScrollBar() { }
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;
	public GameObject centeredObject;

	public void CenterOn(Transform target)
	{
		centeredObject = target != null ? target.gameObject : null;
	}
}

// Moves its transform's local position to target, then disables itself.
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	void Update()
	{
		float step = Mathf.Clamp01(10f * RealTime.deltaTime);
		Vector3 position = Vector3.Lerp(transform.localPosition, target, step);
		if (Vector3.Distance(position, target) < 0.01f)
		{
			position = target;
			enabled = false;
		}
		transform.localPosition = position;
	}
}

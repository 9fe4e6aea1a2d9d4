// Stand-in for the NGUI-style UI toolkit: EventDelegate (calls its target's method by name), BetterList, NGUITools, RealTime
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;
	Callback mCallback;

	public EventDelegate() { }
	public EventDelegate(Callback call) { mCallback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

	public void Set(MonoBehaviour target, string methodName)
	{
		mCallback = null;
		this.target = target;
		this.methodName = methodName;
	}

	public void Clear()
	{
		mCallback = null;
		target = null;
		methodName = null;
	}

	// Calls the callback, or the target's method by name (found as the engine finds messages: the overload
	// with the fewest parameters; they get their default values). False when there is nothing to call.
	public bool Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return true;
		}
		if (target == null || string.IsNullOrEmpty(methodName)) return false;
		MethodInfo best = Engine.FindMethod(target.GetType(), methodName);
		if (best == null)
		{
			Debug.LogError("EventDelegate: " + target.GetType().Name + " has no method " + methodName);
			return false;
		}
		ParameterInfo[] ps = best.GetParameters();
		object[] args = new object[ps.Length];
		for (int i = 0; i < ps.Length; i++)
			args[i] = ps[i].HasDefaultValue ? ps[i].DefaultValue
				: ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
		best.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		return true;
	}

	// Adds a callback once; returns the delegate that holds it.
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		foreach (EventDelegate d in list)
			if (d.mCallback != null && d.mCallback.Equals(callback)) return d;
		EventDelegate added = new EventDelegate(callback);
		list.Add(added);
		return added;
	}

	// Runs every delegate of the list; the list may be changed by the calls.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray())
			if (d != null) d.Execute();
	}
}

public class BetterList<T>
{
	readonly List<T> mList = new List<T>();

	public int size { get { return mList.Count; } }
	public T this[int i] { get { return mList[i]; } }
	public void Add(T item) { mList.Add(item); }
	public int IndexOf(T item) { return mList.IndexOf(item); }
	public void Clear() { mList.Clear(); }
}

public static class NGUITools
{
	// Widgets find their panel when asked, so there is nothing to refresh.
	public static void MarkParentAsChanged(GameObject go) { }
}

// Time that ignores Time.timeScale.
public static class RealTime
{
	public static float time { get { return Time.realtimeSinceStartup; } }
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

// Stand-in for the Unity engine (UnityEngine): Behaviour, MonoBehaviour (the scripts' base: coroutines, invokes)
using System.Collections;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool enabledFlag = true;
		public bool enabled
		{
			get { return enabledFlag; }
			set { if (enabledFlag == value) return; enabledFlag = value; Sync(); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, enableCalled, started;

		internal override void Sync()
		{
			if (destroyed || gameObject == null || gameObject.isAsset || Engine.deferAwake > 0) return;
			bool active = gameObject.activeInHierarchy;
			if (!active) Engine.StopCoroutines(this, null);
			if (active && !awoken)
			{
				awoken = true;
				Engine.Send(this, "Awake");
				if (destroyed) return;
				active = gameObject.activeInHierarchy;
			}
			bool live = active && enabledFlag && awoken;
			if (live && !enableCalled) { enableCalled = true; Engine.Send(this, "OnEnable"); }
			else if (!live && enableCalled) { enableCalled = false; Engine.Send(this, "OnDisable"); }
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Engine.FindMethod(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var routine = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }) as IEnumerator;
			return Engine.StartCoroutine(this, routine);
		}
		public void StopCoroutine(IEnumerator routine) { if (routine != null) Engine.StopCoroutines(this, routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }

		public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time, 0f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.Invoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
		public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }
	}
}

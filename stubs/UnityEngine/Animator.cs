// Stand-in for the Unity engine (UnityEngine): Animator and AnimatorStateInfo; plain, simulates nothing (no state machine)
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	// Keeps the state last started by Play/CrossFade; parameters and triggers cause no transitions.
	// A state runs for one second of engine time (normalizedTime 0..1..).
	public class Animator : Behaviour
	{
		static readonly Dictionary<int, string> names = new Dictionary<int, string>();
		[System.NonSerialized] string state;
		[System.NonSerialized] float started;
		[System.NonSerialized] bool playback;
		public float speed = 1f;

		public void SetTrigger(string name) { }
		public void ResetTrigger(string name) { }
		public void SetBool(string name, bool value) { }
		public void SetFloat(string name, float value) { }
		public void SetInteger(string name, int value) { }

		public void Play(string stateName) { Start(stateName, 0f); }
		public void Play(int stateNameHash) { Play(stateNameHash, -1, 0f); }
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			string n;
			if (!names.TryGetValue(stateNameHash, out n)) n = "#" + stateNameHash;
			Start(n, normalizedTime);
		}
		public void CrossFade(string stateName, float t, int layer, float normalizedTime) { Start(stateName, normalizedTime); }
		void Start(string stateName, float normalizedTime)
		{
			state = stateName;
			started = Time.time - normalizedTime;
		}

		// an update in playback mode goes back to the default state
		public void Update(float deltaTime) { if (playback) state = null; }
		public void StartPlayback() { playback = true; }
		public void StopPlayback() { playback = false; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(state, state == null ? 0f : Time.time - started);
		}

		// CRC-32 of the name, as Unity hashes; the name is remembered so Play(hash) knows the state
		public static int StringToHash(string name)
		{
			uint c = 0xFFFFFFFF;
			foreach (byte b in Encoding.UTF8.GetBytes(name))
			{
				c ^= b;
				for (int k = 0; k < 8; k++) c = (c >> 1) ^ (0xEDB88320u & (uint)-(int)(c & 1));
			}
			int h = (int)~c;
			names[h] = name;
			return h;
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string state;
		public float normalizedTime { get; }
		public float length { get { return 1f; } }
		internal AnimatorStateInfo(string state, float normalizedTime) { this.state = state; this.normalizedTime = normalizedTime; }
		// a state is named "State" or "Layer.State"
		public bool IsName(string name)
		{
			return state != null && name != null && (state == name || state.EndsWith("." + name) || name.EndsWith("." + state));
		}
	}
}

// Stand-in for UnityEngine's Animator: stores parameters and the current state name; clips are art
// and not here, so the host registers the animation events the game waits for (see README.md).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		[System.NonSerialized] readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
		[System.NonSerialized] readonly Dictionary<string, int> m_ints = new Dictionary<string, int>();
		[System.NonSerialized] readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
		[System.NonSerialized] readonly HashSet<string> m_triggers = new HashSet<string>();
		[System.NonSerialized] string m_state = "";
		[System.NonSerialized] float m_normalizedTime;
		// Registered by the host; copied to clones.
		List<(string name, float seconds, string method)> m_events = new List<(string, float, string)>();

		// Host-facing: SetTrigger(name), SetBool(name, true) or Play(name) later sends `method` to
		// this object after `seconds` of game time (0: at the frame's animation-event step).
		public void AddEvent(string name, float seconds, string method)
		{
			m_events.Add((name, seconds, method));
		}

		void Fire(string name)
		{
			foreach (var e in m_events)
				if (e.name == name) Engine.ScheduleAnimationEvent(this, e.method, e.seconds);
		}

		public void SetBool(string name, bool value)
		{
			m_bools[name] = value;
			if (value) Fire(name);
		}

		public void SetTrigger(string name)
		{
			m_triggers.Add(name);
			Fire(name);
		}

		public void SetInteger(string name, int value) { m_ints[name] = value; }
		public void SetFloat(string name, float value) { m_floats[name] = value; }
		public float GetFloat(string name) { return m_floats.TryGetValue(name, out float v) ? v : 0f; }

		public void Play(string stateName)
		{
			m_state = stateName;
			m_normalizedTime = 0f;
			Fire(stateName);
		}

		public void ForceStateNormalizedTime(float normalizedTime) { m_normalizedTime = normalizedTime; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(m_state); }
	}

	public struct AnimatorStateInfo
	{
		readonly string m_name;

		internal AnimatorStateInfo(string name) { m_name = name ?? ""; }

		public bool IsName(string name) { return name == m_name || name == "Base Layer." + m_name; }
	}

	public class ScriptableObject : Object { }

	// Animator states do not run here, so these are never called by the stand-in.
	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}
}

// Stand-in for the Unity engine (UnityEngine): Animator, a code-built AnimatorController, StateMachineBehaviour and legacy Animation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string m_Name;
		internal string m_Layer;
		internal float m_NormalizedTime;
		internal float m_Length;
		internal bool m_Loop;

		public bool IsName(string name) { return m_Name != null && (name == m_Name || name == m_Layer + "." + m_Name); }
		public float normalizedTime { get { return m_NormalizedTime; } }
		public float length { get { return m_Length; } }
		public bool loop { get { return m_Loop; } }
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

		internal StateMachineBehaviour Copy() { return (StateMachineBehaviour)MemberwiseClone(); }
	}

	// Not Unity API: the controller asset, built in code. The first state added to a layer is its default state.
	public class AnimatorController
	{
		public enum ConditionMode { If = 1, IfNot = 2, Greater = 3, Less = 4, Equals = 6, NotEqual = 7 }

		internal class State
		{
			public string name;
			public float length;
			public bool loop;
			public int layer;
			public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
		}

		internal struct Condition
		{
			public ConditionMode mode;
			public float threshold;
			public string parameter;
		}

		public class Transition
		{
			internal string m_From;
			internal string m_To;
			internal int m_Layer;
			internal float m_ExitTime;
			internal List<Condition> m_Conditions = new List<Condition>();

			// If/IfNot test a bool or trigger; Greater/Less an int or float; Equals/NotEqual an int.
			public Transition AddCondition(ConditionMode mode, float threshold, string parameter)
			{
				m_Conditions.Add(new Condition { mode = mode, threshold = threshold, parameter = parameter });
				return this;
			}
		}

		internal readonly List<State> m_States = new List<State>();
		internal readonly List<Transition> m_Transitions = new List<Transition>();

		public void AddState(string name, float length, bool loop = false, int layer = 0)
		{
			m_States.Add(new State { name = name, length = length, loop = loop, layer = layer });
		}

		// from == null: a transition from any state. exitTime < 0: no exit time (conditions only).
		public Transition AddTransition(string from, string to, float exitTime = -1f, int layer = 0)
		{
			Transition t = new Transition { m_From = from, m_To = to, m_ExitTime = exitTime, m_Layer = layer };
			m_Transitions.Add(t);
			return t;
		}

		public void AddBehaviour(string state, StateMachineBehaviour b, int layer = 0)
		{
			Find(state, layer).behaviours.Add(b);
		}

		internal State Find(string name, int layer)
		{
			return m_States.Find(s => s.name == name && (layer < 0 || s.layer == layer));
		}
	}

	public sealed class Animator : Behaviour
	{
		class Layer
		{
			public AnimatorController.State state;
			public float time;
			public bool entered;
			public bool exitPending;
			public AnimatorController.State exitState;
			public AnimatorStateInfo exitInfo;
		}

		AnimatorController m_Controller;
		readonly Dictionary<string, float> m_Params = new Dictionary<string, float>();
		readonly HashSet<string> m_Triggers = new HashSet<string>();
		readonly SortedDictionary<int, Layer> m_Layers = new SortedDictionary<int, Layer>();
		readonly Dictionary<int, float> m_Weights = new Dictionary<int, float>();
		readonly Dictionary<AnimatorController.State, List<StateMachineBehaviour>> m_Behaviours = new Dictionary<AnimatorController.State, List<StateMachineBehaviour>>();
		float m_Speed = 1f;

		public float speed { get { return m_Speed; } set { m_Speed = value; } }

		public AnimatorController runtimeController
		{
			get { return m_Controller; }
			set { m_Controller = value; m_Behaviours.Clear(); Rebind(); }
		}

		/// <summary>
		/// This stub accepts any name and stores every parameter type as one float per name, so
		/// SetInteger followed by GetFloat reads the same value. Unity keeps each parameter's
		/// declared type and warns about a name the controller lacks.
		/// </summary>
		public void SetBool(string name, bool value) { m_Params[name] = value ? 1f : 0f; }
		public bool GetBool(string name) { return Get(name) != 0f; }
		public void SetFloat(string name, float value) { m_Params[name] = value; }
		public float GetFloat(string name) { return Get(name); }
		public void SetInteger(string name, int value) { m_Params[name] = value; }
		public int GetInteger(string name) { return (int)Get(name); }
		public void SetTrigger(string name) { m_Triggers.Add(name); m_Params[name] = 1f; }
		public void ResetTrigger(string name) { m_Params[name] = 0f; }

		float Get(string name)
		{
			float v;
			m_Params.TryGetValue(name, out v);
			return v;
		}

		/// <summary>
		/// Weights are only stored here and change nothing, and layer 0 keeps whatever value is set
		/// for it. Unity holds the base layer at weight 1.
		/// </summary>
		public void SetLayerWeight(int layerIndex, float weight) { m_Weights[layerIndex] = weight; }

		public float GetLayerWeight(int layerIndex)
		{
			float w;
			return m_Weights.TryGetValue(layerIndex, out w) ? w : (layerIndex == 0 ? 1f : 0f);
		}

		/// <summary>
		/// Always false in this stub, where a transition switches state at once. Unity blends over
		/// the transition's duration and reports true meanwhile.
		/// </summary>
		public bool IsInTransition(int layerIndex) { return false; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			EnsureLayers();
			Layer l;
			return m_Layers.TryGetValue(layerIndex, out l) ? Info(l, layerIndex) : default(AnimatorStateInfo);
		}

		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }

		public void Play(string stateName, int layer, float normalizedTime)
		{
			EnsureLayers();
			AnimatorController.State s;
			// Without a controller, this stub invents a state of length 1 on the requested layer.
			// Unity plays nothing in that case and warns that no controller is playing.
			if (m_Controller != null)
			{
				s = m_Controller.Find(stateName, layer);
				if (s == null)
				{
					Debug.LogWarning("Animator.GotoState: State could not be found");
					return;
				}
			}
			else
				s = new AnimatorController.State { name = stateName, length = 1f, layer = Math.Max(layer, 0) };
			Layer l;
			if (!m_Layers.TryGetValue(s.layer, out l))
				m_Layers[s.layer] = l = new Layer();
			if (float.IsNegativeInfinity(normalizedTime))
			{
				if (l.state != null && l.state.name == s.name)
					return;
				normalizedTime = 0f;
			}
			SetState(l, s, normalizedTime);
		}

		void SetState(Layer l, AnimatorController.State s, float normalizedTime)
		{
			if (l.entered)
			{
				l.exitPending = true;
				l.exitState = l.state;
				l.exitInfo = Info(l, s.layer);
			}
			l.state = s;
			l.time = normalizedTime * s.length;
			l.entered = false;
		}

		void Rebind()
		{
			m_Params.Clear();
			m_Triggers.Clear();
			m_Weights.Clear();
			m_Layers.Clear();
		}

		// Every layer starts in its default state (also in a copy made by Instantiate, whose layers start empty).
		void EnsureLayers()
		{
			if (m_Layers.Count > 0 || m_Controller == null)
				return;
			foreach (AnimatorController.State s in m_Controller.m_States)
				if (!m_Layers.ContainsKey(s.layer))
					m_Layers[s.layer] = new Layer { state = s };
		}

		// An Animator that is disabled or deactivated goes back to its default states and parameter values.
		internal override void OnEnabledChanged()
		{
			if (!isActiveAndEnabled)
				Rebind();
		}

		static float Normalized(Layer l) { return l.state.length > 0f ? l.time / l.state.length : 1f; }

		/// <summary>
		/// Layers after the first are named Layer plus the index in this stub, so IsName with a
		/// full path uses those names. Unity uses the layer names from the controller.
		/// </summary>
		AnimatorStateInfo Info(Layer l, int layerIndex)
		{
			return new AnimatorStateInfo
			{
				m_Name = l.state.name,
				m_Layer = layerIndex == 0 ? "Base Layer" : "Layer" + layerIndex,
				m_NormalizedTime = Normalized(l),
				m_Length = l.state.length,
				m_Loop = l.state.loop
			};
		}

		List<StateMachineBehaviour> Behaviours(AnimatorController.State s)
		{
			List<StateMachineBehaviour> list;
			if (!m_Behaviours.TryGetValue(s, out list))
			{
				list = new List<StateMachineBehaviour>();
				foreach (StateMachineBehaviour b in s.behaviours)
					list.Add(b.Copy());
				m_Behaviours[s] = list;
			}
			return list;
		}

		// Calls exit on a state left since the last step, then enter on the new one.
		void Flush(Layer l, int i)
		{
			if (l.exitPending)
			{
				l.exitPending = false;
				foreach (StateMachineBehaviour b in Behaviours(l.exitState).ToArray())
					b.OnStateExit(this, l.exitInfo, i);
			}
			if (!l.entered && l.state != null)
			{
				l.entered = true;
				foreach (StateMachineBehaviour b in Behaviours(l.state).ToArray())
					b.OnStateEnter(this, Info(l, i), i);
			}
		}

		void Step(float dt)
		{
			EnsureLayers();
			foreach (int i in new List<int>(m_Layers.Keys))
			{
				Layer l;
				if (!m_Layers.TryGetValue(i, out l) || l.state == null)
					continue;
				bool fresh = !l.entered;
				Flush(l, i);
				Layer cur;
				if (fresh || !m_Layers.TryGetValue(i, out cur) || cur != l)
					continue;
				l.time += dt * m_Speed;
				AnimatorController.Transition t = FindTransition(l, i);
				if (t != null)
				{
					foreach (AnimatorController.Condition c in t.m_Conditions)
						if (c.mode == AnimatorController.ConditionMode.If && m_Triggers.Contains(c.parameter))
							m_Params[c.parameter] = 0f;
					SetState(l, m_Controller.Find(t.m_To, i), 0f);
					Flush(l, i);
				}
				else
				{
					foreach (StateMachineBehaviour b in Behaviours(l.state).ToArray())
						b.OnStateUpdate(this, Info(l, i), i);
				}
			}
		}

		AnimatorController.Transition FindTransition(Layer l, int i)
		{
			if (m_Controller == null)
				return null;
			// Any-state transitions are tried first, as in Unity, but here they never lead into
			// the current state. Unity allows that unless the transition turns off transitioning
			// to self.
			foreach (AnimatorController.Transition t in m_Controller.m_Transitions)
				if (t.m_Layer == i && t.m_From == null && t.m_To != l.state.name && Ready(t, l))
					return t;
			foreach (AnimatorController.Transition t in m_Controller.m_Transitions)
				if (t.m_Layer == i && t.m_From == l.state.name && Ready(t, l))
					return t;
			return null;
		}

		bool Ready(AnimatorController.Transition t, Layer l)
		{
			if (t.m_Conditions.Count == 0 && t.m_ExitTime < 0f)
				return false;
			// Exit time is compared with the whole normalized time in this stub, so once it has
			// passed it stays met. Unity tests an exit time below 1 again in every loop of a
			// looping state.
			if (t.m_ExitTime >= 0f && Normalized(l) < t.m_ExitTime)
				return false;
			foreach (AnimatorController.Condition c in t.m_Conditions)
			{
				float v = Get(c.parameter);
				switch (c.mode)
				{
					case AnimatorController.ConditionMode.If: if (v == 0f) return false; break;
					case AnimatorController.ConditionMode.IfNot: if (v != 0f) return false; break;
					case AnimatorController.ConditionMode.Greater: if (!(v > c.threshold)) return false; break;
					case AnimatorController.ConditionMode.Less: if (!(v < c.threshold)) return false; break;
					case AnimatorController.ConditionMode.Equals: if (v != c.threshold) return false; break;
					case AnimatorController.ConditionMode.NotEqual: if (v == c.threshold) return false; break;
				}
			}
			return true;
		}

		internal static void StepAll(float dt)
		{
			foreach (Animator a in FindObjectsOfType<Animator>())
				if (a != null && a.isActiveAndEnabled)
					a.Step(dt);
		}
	}

	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

	// Unity computes length from the clip's curves; here it is set directly.
	public sealed class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();

		public float length { get; set; }
		public WrapMode wrapMode { get; set; }

		public void AddEvent(AnimationEvent evt) { m_Events.Add(evt); }
	}

	// An event calls the function by name on the components of the Animation's object when the clip passes its time,
	// with the parameter that the receiving method takes.
	public sealed class AnimationEvent
	{
		public string functionName { get; set; }
		public float time { get; set; }
		public string stringParameter { get; set; }
		public float floatParameter { get; set; }
		public int intParameter { get; set; }

		internal object ArgumentFor(GameObject target)
		{
			foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
			{
				System.Reflection.MethodInfo m = Engine.FindMessage(mb.GetType(), functionName);
				if (m == null || m.GetParameters().Length == 0) continue;
				Type type = m.GetParameters()[0].ParameterType;
				return type == typeof(string) ? stringParameter : type == typeof(float) ? floatParameter : type == typeof(int) ? intParameter
					: type == typeof(AnimationEvent) ? this : (object)null;
			}
			return null;
		}
	}

	public class TrackedReference
	{
	}

	[Serializable]
	public sealed class AnimationState : TrackedReference
	{
		float m_Time;
		float m_Start;
		float m_Speed = 1f;
		bool m_Enabled;
		internal float m_EventTime = -1f;

		internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; wrapMode = clip.wrapMode; }

		public string name { get; set; }
		public AnimationClip clip { get; private set; }
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip.length; } }
		public float time { get { return m_Enabled ? m_Time + (Time.time - m_Start) * m_Speed : m_Time; } set { m_Time = value; m_Start = Time.time; } }
		public float normalizedTime { get { return length > 0f ? time / length : 1f; } set { time = value * length; } }
		public float speed { get { return m_Speed; } set { time = time; m_Speed = value; } }
		public bool enabled { get { return m_Enabled; } set { time = time; m_Enabled = value; } }

		/// <summary>
		/// A Once or Clamp clip counts as stopped after its length here, but it stays enabled with
		/// its time still growing. Unity stops such a state and rewinds it to the start.
		/// </summary>
		internal bool playing { get { return m_Enabled && (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever || time < length); } }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> m_States = new List<AnimationState>();
		AnimationClip m_Clip;

		public AnimationClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; if (value != null && this[value.name] == null) AddClip(value, value.name); }
		}

		public AnimationState this[string name] { get { return m_States.Find(s => s.name == name); } }

		public bool isPlaying { get { return m_States.Exists(s => s.playing); } }

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.playing;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			m_States.RemoveAll(s => s.name == newName);
			m_States.Add(new AnimationState(clip, newName));
		}

		public bool Play() { return m_Clip != null && Play(m_Clip.name); }

		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
				return false;
			foreach (AnimationState s in m_States)
				if (s != state)
					Rewind(s);
			if (!state.playing)
			{
				state.enabled = false;
				if (state.time >= state.length)
					state.time = 0f;
				state.m_EventTime = state.time - 1e-5f;
			}
			state.enabled = true;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in m_States)
				Rewind(s);
		}

		static void Rewind(AnimationState s)
		{
			s.enabled = false;
			s.time = 0f;
		}

		// Sends the events that the enabled states passed since the last frame (a looping clip sends them on each pass).
		internal static void StepAll()
		{
			foreach (Animation a in FindObjectsOfType<Animation>())
				foreach (AnimationState s in a.m_States.ToArray())
				{
					if (!a.isActiveAndEnabled || !s.enabled || s.length <= 0f) continue;
					// PingPong is treated as Loop here, with time only growing, while Unity plays
					// every other pass backwards.
					bool loop = s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong;
					float now = loop ? s.time : Math.Min(s.time, s.length);
					foreach (AnimationEvent e in s.clip.m_Events.ToArray())
					{
						float t = loop ? e.time + (float)Math.Floor((s.m_EventTime - e.time) / s.length + 1f) * s.length : e.time;
						for (; t > s.m_EventTime && t <= now && a.isActiveAndEnabled; t = loop ? t + s.length : float.PositiveInfinity)
							a.gameObject.SendMessage(e.functionName, e.ArgumentFor(a.gameObject), SendMessageOptions.RequireReceiver);
					}
					s.m_EventTime = now;
				}
		}

		public IEnumerator GetEnumerator() { return m_States.GetEnumerator(); }
	}
}

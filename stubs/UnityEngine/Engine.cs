// Stand-in for the Unity engine (UnityEngine): the frame loop (Engine), Time, life-cycle messages, coroutines, Invoke, Destroy and SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Time
	{
		static float s_Time, s_DeltaTime, s_UnscaledTime, s_UnscaledDeltaTime, s_Realtime;
		static int s_FrameCount;
		static float s_TimeScale = 1f, s_FixedDeltaTime = 0.02f;
		internal static bool s_InFixedStep;

		/// <summary>
		/// Inside FixedUpdate this still returns the frame's scaled time, whereas Unity returns
		/// Time.fixedTime there. So every FixedUpdate run during one Step reads the same value.
		/// </summary>
		public static float time { get { return s_Time; } }
		public static float deltaTime { get { return s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime; } }
		public static float unscaledTime { get { return s_UnscaledTime; } }
		public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
		public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value; } }
		public static int frameCount { get { return s_FrameCount; } }
		public static float fixedDeltaTime { get { return s_FixedDeltaTime; } set { s_FixedDeltaTime = value; } }
		/// <summary>
		/// This advances only by the step lengths passed to Advance, never by wall-clock time as
		/// Unity's realtimeSinceStartup does, so it moves in step with unscaledTime and goes back
		/// to 0 on Reset.
		/// </summary>
		public static float realtimeSinceStartup { get { return s_Realtime; } }

		internal static void Advance(float dt)
		{
			s_FrameCount++;
			s_UnscaledDeltaTime = dt;
			s_UnscaledTime += dt;
			s_Realtime += dt;
			s_DeltaTime = dt * s_TimeScale;
			s_Time += s_DeltaTime;
		}

		internal static void Reset()
		{
			s_Time = s_DeltaTime = s_UnscaledTime = s_UnscaledDeltaTime = s_Realtime = 0f;
			s_FrameCount = 0;
			s_TimeScale = 1f;
			s_FixedDeltaTime = 0.02f;
			s_InFixedStep = false;
		}
	}

	public sealed class AsyncOperation : YieldInstruction
	{
		internal string m_Scene;
		bool m_IsDone;
		float m_Progress;

		public bool allowSceneActivation { get; set; } = true;
		public bool isDone { get { return m_IsDone; } }
		public float progress { get { return m_Progress; } }

		/// <summary>
		/// Engine.Step calls this for each pending load once per Step, before any Start runs. While
		/// allowSceneActivation is false, progress stays at 0.9. Otherwise the scene loads within
		/// this call, progress jumps to 1 and isDone turns true, with none of the intermediate
		/// progress Unity reports while a scene loads.
		/// </summary>
		internal bool Step()
		{
			if (!allowSceneActivation)
			{
				m_Progress = 0.9f;
				return false;
			}
			Engine.LoadSceneNow(m_Scene);
			m_Progress = 1f;
			m_IsDone = true;
			return true;
		}
	}

	public static class Engine
	{
		internal static readonly List<GameObject> s_GameObjects = new List<GameObject>();
		internal static readonly List<Component> s_Components = new List<Component>();
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeCall> s_Invokes = new List<InvokeCall>();
		static readonly List<KeyValuePair<Object, float>> s_PendingDestroys = new List<KeyValuePair<Object, float>>();
		static readonly List<AsyncOperation> s_PendingLoads = new List<AsyncOperation>();
		static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();
		static string s_PendingScene;
		static float s_FixedTime;
		static bool s_InStep;
		internal static string s_ActiveScene = "";

		class InvokeCall
		{
			public MonoBehaviour m_Owner;
			public string m_Method;
			public float m_Time;
			public int m_Frame;
		}

		public static void Step(float deltaTime = 1f / 60f)
		{
			s_InStep = true;
			try
			{
				Time.Advance(deltaTime);
				Input.BeginFrame();
				foreach (AsyncOperation op in s_PendingLoads.ToArray())
					if (op.Step()) s_PendingLoads.Remove(op);
				RunStarts();
				// Nothing caps the catch-up here. Step(1f) with fixedDeltaTime 0.02 runs
				// FixedUpdate about 50 times, where Unity limits a frame by Time.maximumDeltaTime,
				// a third of a second by default, and would run about 16.
				while (s_FixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
				{
					s_FixedTime += Time.fixedDeltaTime;
					Time.s_InFixedStep = true;
					try { CallAll("FixedUpdate"); }
					finally { Time.s_InFixedStep = false; }
				}
				CallAll("Update");
				StepCoroutines();
				StepInvokes();
				Animator.StepAll(Time.deltaTime);
				Animation.StepAll();
				Physics2D.StepTriggers();
				CallAll("LateUpdate");
				// OnGUI runs once per Step here, with no GUI events. Unity calls it at least twice
				// a frame, for layout and repaint, and once more for each input event.
				CallAll("OnGUI");
				Renderer.StepVisibility();
				StepDestroys();
				if (s_PendingScene != null)
				{
					string scene = s_PendingScene;
					s_PendingScene = null;
					LoadSceneNow(scene);
				}
				Purge();
			}
			finally
			{
				s_InStep = false;
			}
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds * 60f - 1e-3f);
			for (int i = 0; i < frames; i++)
				Step();
		}

		public static void Reset()
		{
			foreach (GameObject go in s_GameObjects.ToArray())
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null) DestroyNow(go);
			s_GameObjects.Clear();
			s_Components.Clear();
			s_Behaviours.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_PendingDestroys.Clear();
			s_PendingLoads.Clear();
			s_PendingScene = null;
			s_ActiveScene = "";
			s_FixedTime = 0f;
			Time.Reset();
			Random.InitState(0);
			Input.Reset();
			Physics2D.Reset();
			Application.ResetState();
		}

		public static void Touch(int fingerId, Vector2 screenPosition, TouchPhase phase) { Input.QueueTouch(fingerId, screenPosition, phase); }

		public static void PressKey(KeyCode key) { Input.PressKey(key); }

		public static void AddScene(string name, Action build) { s_Scenes[name] = build; }

		public static void LoadScene(string name) { SceneManager.LoadScene(name); }

		public static void Quit()
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (!mb.m_Destroyed) CallMessage(mb, "OnApplicationQuit", null);
			Application.RaiseQuitting();
		}

		internal static void RequestLoad(string name)
		{
			if (s_InStep) s_PendingScene = name;
			else LoadSceneNow(name);
		}

		internal static AsyncOperation RequestLoadAsync(string name)
		{
			if (!s_Scenes.ContainsKey(name))
			{
				LogUnknownScene(name);
				return null;
			}
			AsyncOperation op = new AsyncOperation();
			op.m_Scene = name;
			s_PendingLoads.Add(op);
			return op;
		}

		static void LogUnknownScene(string name)
		{
			Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
		}

		internal static void LoadSceneNow(string name)
		{
			Action build;
			if (!s_Scenes.TryGetValue(name, out build))
			{
				LogUnknownScene(name);
				return;
			}
			foreach (GameObject go in s_GameObjects.ToArray())
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_DontDestroyOnLoad) DestroyNow(go);
			s_ActiveScene = name;
			// As in a scene load, Awake and OnEnable run once the whole scene is built, in creation order.
			s_Loading = true;
			try { build(); }
			finally { s_Loading = false; }
			foreach (Component c in s_Deferred.ToArray())
				if ((object)c.m_GameObject != null && c.m_GameObject.activeInHierarchy) ActivateComponent(c);
			s_Deferred.Clear();
		}

		static bool s_Loading;
		static readonly List<Component> s_Deferred = new List<Component>();

		static void Purge()
		{
			s_GameObjects.RemoveAll(g => g.m_Destroyed);
			s_Components.RemoveAll(c => c.m_Destroyed);
			s_Behaviours.RemoveAll(c => c.m_Destroyed);
		}

		// Messages

		internal static MethodInfo FindMessage(Type type, string name)
		{
			(Type, string) key = (type, name);
			MethodInfo found;
			if (s_Messages.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1
						&& (found == null || m.GetParameters().Length < found.GetParameters().Length))
						found = m;
			s_Messages[key] = found;
			return found;
		}

		internal static bool CallMessage(Object target, string name, object arg)
		{
			MethodInfo m = FindMessage(target.GetType(), name);
			if (m == null) return false;
			Call(target, m, arg);
			return true;
		}

		static void Call(Object target, MethodInfo m, object arg)
		{
			try
			{
				// As in Unity, a message that returns IEnumerator (Start, SendMessage, an animation event) runs as a coroutine.
				IEnumerator routine = m.Invoke(target, m.GetParameters().Length == 1 ? new object[] { arg } : null) as IEnumerator;
				if (routine != null && target is MonoBehaviour) StartCoroutine((MonoBehaviour)target, routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
		}

		static void CallAll(string name)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (mb.m_Destroyed || !mb.m_Started || !mb.m_EffectiveEnabled) continue;
				MethodInfo m = FindMessage(mb.GetType(), name);
				if (m != null) Call(mb, m, null);
			}
		}

		static void RunStarts()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				{
					if (mb.m_Destroyed || mb.m_Started || !mb.m_Awoken || !mb.m_EffectiveEnabled) continue;
					mb.m_Started = true;
					any = true;
					CallMessage(mb, "Start", null);
				}
			}
		}

		// Activation

		internal static void ChangeActivity(GameObject root, Action change)
		{
			List<GameObject> all = new List<GameObject>();
			CollectHierarchy(root, all);
			bool[] before = new bool[all.Count];
			for (int i = 0; i < all.Count; i++)
				before[i] = all[i].activeInHierarchy;
			change();
			for (int i = 0; i < all.Count; i++)
			{
				GameObject go = all[i];
				bool now = go.activeInHierarchy;
				if (now == before[i]) continue;
				if (!now) StopCoroutines(go);
				foreach (Component c in go.m_Components.ToArray())
				{
					if (now && !go.activeInHierarchy) break;
					if (now) ActivateComponent(c);
					else if (c is Behaviour) UpdateEffectiveEnabled((Behaviour)c);
				}
			}
		}

		static void CollectHierarchy(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.m_Transform.m_Children)
				CollectHierarchy(child.m_GameObject, list);
		}

		internal static void ActivateComponent(Component c)
		{
			if (c.m_Destroyed || c.m_BeingDestroyed) return;
			if (s_Loading)
			{
				if (!s_Deferred.Contains(c)) s_Deferred.Add(c);
				return;
			}
			if (c is MonoBehaviour && !c.m_Awoken)
			{
				c.m_Awoken = true;
				CallMessage(c, "Awake", null);
			}
			if (c is Behaviour) UpdateEffectiveEnabled((Behaviour)c);
		}

		internal static void UpdateEffectiveEnabled(Behaviour b)
		{
			bool mono = b is MonoBehaviour;
			bool on = !b.m_Destroyed && !b.m_BeingDestroyed && b.enabled && (object)b.m_GameObject != null
				&& b.m_GameObject.activeInHierarchy && (!mono || b.m_Awoken);
			if (on == b.m_EffectiveEnabled) return;
			b.m_EffectiveEnabled = on;
			if (mono) CallMessage(b, on ? "OnEnable" : "OnDisable", null);
			b.OnEnabledChanged();
		}

		// Destroy

		internal static void ScheduleDestroy(Object obj, float t)
		{
			s_PendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		static void StepDestroys()
		{
			List<Object> due = new List<Object>();
			s_PendingDestroys.RemoveAll(p =>
			{
				if (p.Value > Time.time) return false;
				due.Add(p.Key);
				return true;
			});
			foreach (Object o in due)
				DestroyNow(o);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			GameObject go = obj as GameObject;
			if ((object)go != null)
			{
				if (go.m_BeingDestroyed) return;
				ChangeActivity(go, () => go.m_BeingDestroyed = true);
				List<GameObject> all = new List<GameObject>();
				CollectHierarchy(go, all);
				foreach (GameObject g in all)
					foreach (Component c in g.m_Components.ToArray())
						if (c is MonoBehaviour && c.m_Awoken && !c.m_Destroyed) CallMessage(c, "OnDestroy", null);
				foreach (GameObject g in all)
				{
					foreach (Component c in g.m_Components.ToArray())
						FinishComponent(c);
					g.m_Destroyed = true;
					g.OnDestroyInternal();
				}
				Transform parent = go.m_Transform.m_Parent;
				if (parent != null) parent.m_Children.Remove(go.m_Transform);
				return;
			}
			Component comp = obj as Component;
			if ((object)comp == null)
			{
				obj.m_Destroyed = true;
				obj.OnDestroyInternal();
				return;
			}
			if (comp is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + comp.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
				return;
			}
			if (comp.m_BeingDestroyed) return;
			comp.m_BeingDestroyed = true;
			if (comp is Behaviour) UpdateEffectiveEnabled((Behaviour)comp);
			if (comp is MonoBehaviour && comp.m_Awoken) CallMessage(comp, "OnDestroy", null);
			FinishComponent(comp);
			comp.m_GameObject.m_Components.Remove(comp);
		}

		static void FinishComponent(Component c)
		{
			if (c.m_Destroyed) return;
			c.m_BeingDestroyed = true;
			if (c is MonoBehaviour)
			{
				StopCoroutines((MonoBehaviour)c, null);
				s_Invokes.RemoveAll(i => i.m_Owner == c);
			}
			c.m_Destroyed = true;
			c.OnDestroyInternal();
		}

		// Coroutines and Invoke

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.m_Owner = owner;
			co.m_Routine = routine;
			s_Coroutines.Add(co);
			Resume(co);
			return co;
		}

		static void Resume(Coroutine co)
		{
			bool more;
			try
			{
				more = co.m_Routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (co.m_Done) return;
			if (!more)
			{
				co.m_Done = true;
				Coroutine parent = co.m_Parent;
				if (parent != null && !parent.m_Done && parent.m_Wait == co) Resume(parent);
				return;
			}
			object wait = co.m_Routine.Current;
			co.m_Wait = wait;
			co.m_Frame = Time.frameCount;
			if (wait is WaitForSeconds) co.m_WaitUntil = Time.time + ((WaitForSeconds)wait).m_Seconds;
			if (wait is Coroutine) ((Coroutine)wait).m_Parent = co;
		}

		static void StepCoroutines()
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done || co.m_Frame >= Time.frameCount) continue;
				object w = co.m_Wait;
				bool ready = w is WaitForSeconds ? Time.time >= co.m_WaitUntil
					: w is Coroutine ? ((Coroutine)w).m_Done
					: w is CustomYieldInstruction ? !((CustomYieldInstruction)w).keepWaiting
					: w is AsyncOperation ? ((AsyncOperation)w).isDone
					: true;
				if (ready) Resume(co);
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine co in s_Coroutines)
				if (co.m_Owner == owner && (routine == null || co.m_Routine == routine)) co.m_Done = true;
		}

		static void StopCoroutines(GameObject go)
		{
			foreach (Coroutine co in s_Coroutines)
				if ((object)co.m_Owner.m_GameObject == go) co.m_Done = true;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time)
		{
			InvokeCall call = new InvokeCall();
			call.m_Owner = owner;
			call.m_Method = method;
			call.m_Time = Time.time + time;
			call.m_Frame = Time.frameCount;
			s_Invokes.Add(call);
		}

		static void StepInvokes()
		{
			List<InvokeCall> due = new List<InvokeCall>();
			s_Invokes.RemoveAll(i =>
			{
				if (i.m_Owner.m_Destroyed) return true;
				if (i.m_Time > Time.time || i.m_Frame >= Time.frameCount) return false;
				due.Add(i);
				return true;
			});
			foreach (InvokeCall i in due)
			{
				if (i.m_Owner.m_Destroyed) continue;
				MethodInfo m = FindMessage(i.m_Owner.GetType(), i.m_Method);
				if (m == null || m.GetParameters().Length != 0)
					Debug.LogError("Trying to Invoke method: " + i.m_Owner.GetType().Name + "." + i.m_Method + " couldn't be called.");
				else
					Call(i.m_Owner, m, null);
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal string m_Name;

		public string name { get { return m_Name; } }
	}

	public static class SceneManager
	{
		/// <summary>
		/// Called outside Engine.Step, this loads the scene before returning; called during a Step,
		/// it loads at the end of that Step. Unity never loads within the call itself, only in the
		/// next frame.
		/// </summary>
		public static void LoadScene(string sceneName) { Engine.RequestLoad(sceneName); }

		public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.RequestLoadAsync(sceneName); }

		public static Scene GetActiveScene()
		{
			Scene s;
			s.m_Name = Engine.s_ActiveScene;
			return s;
		}
	}
}

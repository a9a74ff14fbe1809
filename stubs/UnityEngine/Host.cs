// Stand-in for the Unity engine (UnityEngine): the player loop. The host (the example or a test) calls
// Host.RunFrame to run one frame on simulated time. Plain: nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The host's entry: runs frames, sends host messages and clears the engine between tests.</summary>
	public static class Host
	{
		private struct PendingDestroy
		{
			internal Object target;
			internal float dueTime;
		}

		internal static readonly List<MonoBehaviour> Scripts = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		private static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
		private static float fixedAccumulator;

		/// <summary>Runs one frame of that many seconds of real time.</summary>
		public static void RunFrame(float seconds)
		{
			Input.BeginFrame();
			Time.Advance(seconds);
			RunFixedSteps();
			foreach (MonoBehaviour mb in Scripts.ToArray())
			{
				if (Runs(mb) && !mb.started)
				{
					mb.started = true;
					object result = Messages.Call(mb, "Start");
					if (result is IEnumerator routine && Runs(mb))
					{
						mb.StartCoroutine(routine);
					}
				}
			}
			Dispatch("Update");
			foreach (Coroutine c in Coroutines.ToArray())
			{
				c.Resume();
			}
			Coroutines.RemoveAll(c => c.done);
			Dispatch("LateUpdate");
			foreach (Component c in Scene.Components.ToArray())
			{
				if (!c.destroyed && c.owner != null && c.owner.activeInHierarchy && c.IsUpdating)
				{
					c.EngineUpdate();
				}
			}
			EndOfFrame();
		}

		/// <summary>Runs frames of that length until the given seconds of real time have passed.</summary>
		public static void RunFor(float seconds, float frameLength)
		{
			for (float t = 0f; t < seconds - 0.0001f; t += frameLength)
			{
				RunFrame(frameLength);
			}
		}

		/// <summary>Clears the scene (its scripts get OnDisable and OnDestroy), time, pending loads and logs, and seeds Random alike (between tests).</summary>
		public static void Reset()
		{
			foreach (GameObject go in Scene.Objects.ToArray())
			{
				if (!go.destroyed && go.transform.parent == null)
				{
					go.DestroyTree();
				}
			}
			foreach (GameObject go in Scene.Objects.ToArray())
			{
				go.destroyed = true;
			}
			foreach (Component c in Scene.Components.ToArray())
			{
				c.destroyed = true;
			}
			Scene.Clear();
			Scripts.Clear();
			Coroutines.Clear();
			destroys.Clear();
			fixedAccumulator = 0f;
			Time.Reset();
			Random.InitState(1);
			Application.ResetState();
			Input.ResetInput();
			Physics.ResetState();
			Debug.lines.Clear();
		}

		private static bool Runs(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.enabled && mb.awoken && mb.owner.activeInHierarchy;
		}

		private static void Dispatch(string message)
		{
			foreach (MonoBehaviour mb in Scripts.ToArray())
			{
				if (Runs(mb) && mb.started)
				{
					Messages.Call(mb, message);
				}
			}
		}

		private static void RunFixedSteps()
		{
			fixedAccumulator += Time.deltaTime;
			int steps = 0;
			while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f && steps < 50)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				steps++;
				Time.fixedTime += Time.fixedDeltaTime;
				Time.inFixedStep = true;
				try
				{
					Dispatch("FixedUpdate");
					Physics.FixedStep();
				}
				finally
				{
					Time.inFixedStep = false;
				}
			}
		}

		internal static void QueueDestroy(Object target, float dueTime)
		{
			destroys.Add(new PendingDestroy { target = target, dueTime = dueTime });
		}

		private static void EndOfFrame()
		{
			DestroyDue();
			Application.RunPendingLoad();
			// What a loaded level's Awake destroyed (a duplicate singleton) is gone before the next frame, as in Unity.
			DestroyDue();
		}

		private static void DestroyDue()
		{
			foreach (PendingDestroy d in destroys.ToArray())
			{
				if (d.dueTime <= Time.time)
				{
					destroys.Remove(d);
					Object.DestroyNow(d.target);
				}
			}
		}
	}

	/// <summary>The objects of the loaded scenes, in creation order.</summary>
	internal static class Scene
	{
		private static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<Component> components = new List<Component>();

		internal static List<GameObject> Objects
		{
			get { return objects; }
		}

		internal static List<Component> Components
		{
			get { return components; }
		}

		internal static void Register(GameObject go)
		{
			if (!go.isAsset && !objects.Contains(go))
			{
				objects.Add(go);
				foreach (Component c in go.AllComponents)
				{
					Register(c);
				}
			}
		}

		internal static void Register(Component c)
		{
			if (!c.owner.isAsset && !components.Contains(c))
			{
				components.Add(c);
			}
		}

		internal static void Unregister(GameObject go)
		{
			objects.Remove(go);
			foreach (Component c in go.AllComponents)
			{
				components.Remove(c);
			}
		}

		internal static void Unregister(Component c)
		{
			components.Remove(c);
		}

		internal static void Clear()
		{
			objects.Clear();
			components.Clear();
		}

		/// <summary>Live objects of the type on active objects, in creation order.</summary>
		internal static IEnumerable<Object> Find(Type type)
		{
			if (type == typeof(GameObject))
			{
				foreach (GameObject go in objects.ToArray())
				{
					if (go.activeInHierarchy)
					{
						yield return go;
					}
				}
				yield break;
			}
			foreach (Component c in components.ToArray())
			{
				if (!c.destroyed && type.IsInstanceOfType(c) && c.owner.activeInHierarchy)
				{
					yield return c;
				}
			}
		}
	}

	/// <summary>Finds and calls a script's message methods by name (private ones too), as the engine does.</summary>
	internal static class Messages
	{
		private static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		/// <summary>The most derived methods of that name, zero or one parameter.</summary>
		private static MethodInfo[] Methods(Type type, string name)
		{
			if (cache.TryGetValue((type, name), out MethodInfo[] found))
			{
				return found;
			}
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
					{
						list.Add(m);
					}
				}
				if (list.Count > 0)
				{
					break;
				}
			}
			found = list.ToArray();
			cache[(type, name)] = found;
			return found;
		}

		/// <summary>The method to call for a value: one that takes it, else one without parameters.</summary>
		internal static MethodInfo Find(Type type, string name, object value)
		{
			MethodInfo none = null;
			foreach (MethodInfo m in Methods(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0)
				{
					none = m;
				}
				else if (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))
				{
					return m;
				}
			}
			return none;
		}

		/// <summary>Calls the message on one script; an exception is logged, as the engine does.</summary>
		internal static object Call(MonoBehaviour target, string name)
		{
			MethodInfo m = Find(target.GetType(), name, null);
			return m == null ? null : Invoke(target, m, null);
		}

		/// <summary>SendMessage: every script of the object; returns how many had the method.</summary>
		internal static int Send(GameObject go, string name, object value)
		{
			int received = 0;
			foreach (Component c in go.AllComponents)
			{
				if (c is MonoBehaviour mb && !mb.destroyed)
				{
					MethodInfo m = Find(mb.GetType(), name, value);
					if (m != null)
					{
						received++;
						Invoke(mb, m, m.GetParameters().Length == 0 ? null : new object[] { value });
					}
				}
			}
			return received;
		}

		private static object Invoke(MonoBehaviour target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Exception inner = e.InnerException ?? e;
				Debug.Write(LogType.Exception, inner.GetType().Name + ": " + inner.Message + " (in " + target.GetType().Name + "." + m.Name + ")\n" + inner.StackTrace);
				return null;
			}
		}
	}
}

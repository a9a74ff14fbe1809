// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, the base of the game's scripts, with its
// messages and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The base of every script; the host sends it Awake, OnEnable, Start, Update and the rest.</summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool enableSent;
		internal bool started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public static void print(object message)
		{
			Debug.Log(message);
		}

		internal override void RefreshState(bool objectActive)
		{
			if (destroyed)
			{
				return;
			}
			if (objectActive && !awoken)
			{
				awoken = true;
				Host.Scripts.Add(this);
				Messages.Call(this, "Awake");
				objectActive = !destroyed && owner.activeInHierarchy;
			}
			bool wanted = objectActive && enabled && awoken && !destroyed;
			if (wanted && !enableSent)
			{
				enableSent = true;
				Messages.Call(this, "OnEnable");
			}
			else if (!wanted && enableSent)
			{
				enableSent = false;
				Messages.Call(this, "OnDisable");
			}
			if (!objectActive)
			{
				StopAllCoroutines();
			}
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartCoroutineNamed(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo method = Messages.Find(GetType(), methodName, value);
			if (method == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
			IEnumerator routine = method.Invoke(this, args) as IEnumerator;
			return routine == null ? null : StartCoroutineNamed(routine, methodName);
		}

		private Coroutine StartCoroutineNamed(IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				return null;
			}
			if (owner == null || !owner.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine(this, routine, methodName);
			coroutines.Add(coroutine);
			Host.Coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		/// <summary>Stops the coroutines started by that method name.</summary>
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.methodName == methodName)
				{
					c.Stop();
				}
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				c.Stop();
			}
		}
	}
}

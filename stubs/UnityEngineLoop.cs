// Stand-in for the Unity engine's player loop, which does not run here. The host (a test or a
// console) drives it itself: EngineLoop.Step(deltaTime) is one frame, EngineLoop.Clear() drops the
// whole scene.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The frame step and the scene (its root objects and running coroutines).
	/// </summary>
	public static class EngineLoop
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();

		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static int frame;
		static double time;

		/// <summary>
		/// Set by Application.Quit: the host's loop stops.
		/// </summary>
		public static bool QuitRequested { get; set; }

		/// <summary>
		/// One frame: sets Time.deltaTime, calls Start (once) then Update on the scripts of the active
		/// objects, resumes the coroutines whose wait has passed and advances the HOTween tweens.
		/// </summary>
		public static void Step(float deltaTime)
		{
			frame++;
			time += deltaTime;
			Time.deltaTime = deltaTime;

			var scripts = new List<MonoBehaviour>();
			foreach (GameObject root in roots.ToArray())
			{
				scripts.AddRange(root.GetComponentsInChildren<MonoBehaviour>());
			}
			foreach (MonoBehaviour script in scripts)
			{
				if (!script.started && script && script.gameObject.activeInHierarchy)
				{
					script.started = true;
					Call(script, "Start");
				}
			}
			foreach (MonoBehaviour script in scripts)
			{
				if (script.started && script && script.gameObject.activeInHierarchy)
				{
					Call(script, "Update");
				}
			}

			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.owner || !c.owner.gameObject.activeInHierarchy)
				{
					coroutines.Remove(c);
				}
				else if (frame > c.frame && time >= c.resumeAt)
				{
					coroutines.Remove(c);
					Run(c);
				}
			}

			Holoville.HOTween.HOTween.Update(deltaTime);
		}

		/// <summary>
		/// Destroys every object of the scene (their OnDisable and OnDestroy are called) and drops
		/// every coroutine and every tween: between tests.
		/// </summary>
		public static void Clear()
		{
			foreach (GameObject root in roots.ToArray())
			{
				Object.DestroyImmediate(root);
			}
			roots.Clear();
			coroutines.Clear();
			Holoville.HOTween.HOTween.Clear();
			Time.deltaTime = 0;
			QuitRequested = false;
		}

		/// <summary>
		/// Every object of the scene, depth first; or only the root objects.
		/// </summary>
		internal static IEnumerable<GameObject> Objects(bool rootsOnly)
		{
			var stack = new Stack<Transform>();
			for (int i = roots.Count - 1; i >= 0; i--)
			{
				stack.Push(roots[i].transform);
			}
			while (stack.Count > 0)
			{
				Transform t = stack.Pop();
				yield return t.gameObject;
				if (!rootsOnly)
				{
					for (int i = t.children.Count - 1; i >= 0; i--)
					{
						stack.Push(t.children[i]);
					}
				}
			}
		}

		/// <summary>
		/// Calls the parameterless method of that name, declared at any access level on the object's
		/// type or the nearest base type that has it; nothing if there is none.
		/// </summary>
		internal static void Call(object target, string methodName)
		{
			const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (System.Type t = target.GetType(); t != null; t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(methodName, flags, null, System.Type.EmptyTypes, null);
				if (m != null)
				{
					m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
					return;
				}
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Run(new Coroutine { owner = owner, routine = routine });
		}

		/// <summary>
		/// Runs the routine up to its next yield and waits: for a WaitForSeconds that many seconds,
		/// for anything else the next frame.
		/// </summary>
		static void Run(Coroutine c)
		{
			if (!c.routine.MoveNext())
			{
				return;
			}
			var wait = c.routine.Current as WaitForSeconds;
			c.frame = frame;
			c.resumeAt = wait != null ? time + wait.seconds : time;
			coroutines.Add(c);
		}

		sealed class Coroutine
		{
			public MonoBehaviour owner;
			public IEnumerator routine;
			public int frame;
			public double resumeAt;
		}
	}
}

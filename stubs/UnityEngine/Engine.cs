// Stand-in for the Unity engine's player loop: scenes registered by the host, Awake/OnEnable/
// Start/FixedUpdate/Update messages, coroutines and end-of-frame destruction, on simulated time.
// Also Time, Application, Debug and the other engine statics the scripts read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The host's side of the engine: it registers scenes, loads one and runs frames.</summary>
	public static class Engine
	{
		public const float FrameTime = 0.02f;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static bool building;
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static string pendingLevel;
		static long frameCount;
		internal static double time;

		/// <summary>The scene's active objects, in the order they were made.</summary>
		public static GameObject[] Objects() { return objects.Where(o => o.activeInHierarchy).ToArray(); }

		/// <summary>A new start of the player: the clock back to 0, no scene.</summary>
		public static void Reset()
		{
			objects.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			pendingLevel = null;
			time = 0;
		}

		public static void Register(string sceneName, Action build) { scenes[sceneName] = build; }

		/// <summary>Destroys the scene's objects, builds the named scene, then wakes its active objects.</summary>
		public static void Load(string sceneName)
		{
			foreach (GameObject o in objects)
				o.destroyed = true;
			objects.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			pendingLevel = null;
			Application.loadedLevelName = sceneName;
			Time.levelLoadTime = time;
			building = true;
			try { scenes[sceneName](); }
			finally { building = false; }
			foreach (GameObject o in objects.ToArray())
				if (o.activeInHierarchy)
					foreach (Component c in o.components.ToArray())
						if (c is MonoBehaviour mb && !mb.awoken)
							mb.Activate();
		}

		/// <summary>Runs frames for that many simulated seconds.</summary>
		public static void Run(float seconds)
		{
			long frames = (long)Math.Round(seconds / FrameTime);
			for (long i = 0; i < frames; i++)
				Frame();
		}

		public static void Frame()
		{
			frameCount++;
			time += FrameTime;
			Time.deltaTime = FrameTime;
			foreach (MonoBehaviour mb in Behaviours())
				if (!mb.started && mb.enabled)
				{
					mb.started = true;
					Call(mb, "Start");
				}
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.enabled)
					Call(mb, "FixedUpdate");
			foreach (GameObject o in objects.ToArray())
				if (o.activeInHierarchy && o.rigidbody != null)
					o.rigidbody.Step(FrameTime);
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.enabled && mb.started)
					Call(mb, "Update");
			foreach (Coroutine c in coroutines.ToArray())
				if (coroutines.Contains(c) && c.frame < frameCount && time >= c.resumeAt - 1e-6)
					Step(c);
			foreach (Object o in destroyQueue.ToArray())
				DestroyNow(o);
			destroyQueue.Clear();
			if (pendingLevel != null)
				Load(pendingLevel);
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(mb => mb.awoken).ToArray();
		}

		internal static void DestroyNow(Object o)
		{
			if (o is Component c)
			{
				c.gameObject.components.Remove(c);
				return;
			}
			GameObject g = (GameObject)o;
			g.transform.SetParent(null);
			foreach (Transform t in Subtree(g.transform))
			{
				t.gameObject.destroyed = true;
				objects.Remove(t.gameObject);
			}
		}

		static IEnumerable<Transform> Subtree(Transform t)
		{
			return new[] { t }.Concat(t.children.SelectMany(Subtree)).ToList();
		}

		internal static void LoadLevel(string sceneName) { pendingLevel = sceneName; }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { owner = owner, name = name, routine = routine };
			if (routine != null)
			{
				coroutines.Add(c);
				Step(c);
			}
			return c;
		}

		/// <summary>Runs a coroutine to its next yield; an exception is logged and ends it.</summary>
		static void Step(Coroutine c)
		{
			if (!c.owner.gameObject.activeInHierarchy)
			{
				coroutines.Remove(c);
				return;
			}
			c.frame = frameCount;
			try
			{
				if (!c.routine.MoveNext())
				{
					coroutines.Remove(c);
					return;
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				coroutines.Remove(c);
				return;
			}
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.resumeAt = time + (wait != null ? wait.seconds : 0);
		}

		public static MethodInfo Method(object target, string name)
		{
			Type type = target.GetType();
			if (!methods.TryGetValue((type, name), out MethodInfo m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[(type, name)] = m;
			}
			return m;
		}

		/// <summary>Calls a message method as Unity does: private ones too, a string argument converted
		/// to the parameter's type, an exception logged.</summary>
		public static object Call(object target, string name, object arg = null)
		{
			MethodInfo m = Method(target, name);
			if (m == null)
				return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
				args = new[] { arg is string s && ps[0].ParameterType != typeof(string)
					? Convert.ChangeType(s, ps[0].ParameterType, CultureInfo.InvariantCulture) : arg };
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}
	}

	public static class Time
	{
		internal static double levelLoadTime;
		public static float deltaTime = Engine.FrameTime;
		public static float timeScale = 1f;
		public static float realtimeSinceStartup { get { return (float)Engine.time; } }
		public static float timeSinceLevelLoad { get { return (float)(Engine.time - levelLoadTime); } }
	}

	public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, OSXEditor, Android, IPhonePlayer }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string loadedLevelName;

		/// <summary>Loads the scene the host registered under that name at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }

		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Random
	{
		/// <summary>Seeded for repeatable runs; a test may seed it again.</summary>
		public static System.Random generator = new System.Random(1);
		public static int Range(int min, int max) { return generator.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
	}
}

// A plain stand-in of the Unity engine's run time, written from what the project's scripts call;
// it is not the engine. Frames is the stand-in's own: the host builds a scene with it and runs
// the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Frames {
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<MonoBehaviour> pending = new List<MonoBehaviour>();
		internal static List<GameObject> destroyed = new List<GameObject>();
		internal static bool reload;
		static List<Coroutine> coroutines = new List<Coroutine>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static Action builder;

		internal class Coroutine {
			public MonoBehaviour owner;
			public IEnumerator routine;
			public float until;
		}

		/// <summary>Clears the scene and builds it with builder, which Application.LoadLevel calls again.</summary>
		public static void Load(Action builder) {
			Frames.builder = builder;
			scene.Clear();
			pending.Clear();
			destroyed.Clear();
			coroutines.Clear();
			touching.Clear();
			reload = false;
			builder();
		}

		/// <summary>Keeps the object out of the running scene; its clones join it.</summary>
		public static void Prefab(GameObject g) {
			scene.Remove(g);
		}

		/// <summary>Runs one frame in which the touches began and the keys were pressed.</summary>
		public static void Step(int touches, params KeyCode[] keys) {
			Input.touchCount = touches;
			Input.keys = keys;
			while (pending.Count > 0) {
				MonoBehaviour[] woken = pending.Where(b => scene.Contains(b.gameObject)).ToArray();
				pending.Clear();
				foreach (MonoBehaviour b in woken)
					Call(b, "Awake");
				foreach (MonoBehaviour b in woken)
					Call(b, "Start");
			}
			foreach (GameObject g in scene.ToArray())
				foreach (Component c in g.components.ToArray())
					if (g.active && c is MonoBehaviour)
						Call(c, "Update");
			foreach (Coroutine c in coroutines.ToArray())
				if (Time.time >= c.until) {
					coroutines.Remove(c);
					Resume(c);
				}
			SendTriggers();
			scene.RemoveAll(destroyed.Contains);
			destroyed.Clear();
			if (reload)
				Load(builder);
			Time.time += Time.deltaTime;
		}

		/// <summary>Sends OnTriggerEnter2D to both objects of each pair of colliders that begin to overlap.</summary>
		static void SendTriggers() {
			Collider2D[] colliders = scene.Where(g => g.active).SelectMany(g => g.components.OfType<Collider2D>()).ToArray();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Length; i++)
				for (int j = i + 1; j < colliders.Length; j++) {
					Collider2D a = colliders[i], b = colliders[j];
					Vector3 pa = a.transform.position, pb = b.transform.position;
					if (Math.Abs(pa.x - pb.x) * 2 < a.size.x + b.size.x && Math.Abs(pa.y - pb.y) * 2 < a.size.y + b.size.y) {
						now.Add((a, b));
						if (!touching.Contains((a, b))) {
							a.gameObject.SendMessage("OnTriggerEnter2D", b);
							b.gameObject.SendMessage("OnTriggerEnter2D", a);
						}
					}
				}
			touching = now;
		}

		/// <summary>Steps the coroutine to its next yield; a WaitForSeconds holds it that long.</summary>
		internal static void Resume(Coroutine c) {
			if (scene.Contains(c.owner.gameObject) && c.routine.MoveNext()) {
				WaitForSeconds wait = c.routine.Current as WaitForSeconds;
				c.until = Time.time + (wait == null ? 0 : wait.seconds);
				coroutines.Add(c);
			}
		}

		internal static void Call(Component c, string method, params object[] args) {
			MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null && m.GetParameters().Length == args.Length)
				m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public static class Time {
		public static readonly float deltaTime = 1f / 60;
		public static float time { get; internal set; }
	}

	public enum KeyCode { Space, R }

	public enum TouchPhase { Began }

	public struct Touch {
		public TouchPhase phase;
	}

	public static class Input {
		internal static KeyCode[] keys = new KeyCode[0];
		public static int touchCount { get; internal set; }

		public static bool GetKeyDown(KeyCode key) {
			return Array.IndexOf(keys, key) >= 0;
		}

		public static Touch GetTouch(int index) {
			return new Touch { phase = TouchPhase.Began };
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}

		public static void LogWarning(object message) {
			Console.WriteLine(message);
		}

		public static void LogError(object message) {
			Console.WriteLine(message);
		}
	}

	public enum RuntimePlatform { LinuxPlayer, WindowsEditor }

	public static class Application {
		/// <summary>The host or a test may set it before the library first uses it.</summary>
		public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity");
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static int loadedLevel;

		public static void OpenURL(string url) {
			Console.WriteLine("OpenURL: " + url);
		}

		/// <summary>At the end of the frame the scene is built again.</summary>
		public static void LoadLevel(int level) {
			Frames.reload = true;
		}
	}
}

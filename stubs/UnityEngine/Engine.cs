// A stand-in for the Unity engine, not the engine: the frame loop that the host drives, with time, input, the GUI and levels.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// The host's side: it registers the builders of levels, makes prefabs, and runs frames with the keys held and a click.
	public static class Engine
	{
		public static readonly List<GameObject> scene = new List<GameObject>();

		public static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();

		public static readonly List<string> drawn = new List<string>();

		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

		internal static string level;

		static Vector2? click;

		static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

		static readonly HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();

		// Takes an object out of the scene, to be copied by Instantiate.
		public static GameObject Prefab(GameObject original)
		{
			scene.Remove(original);
			return original;
		}

		public static void Load(string name)
		{
			level = null;
			scene.ForEach(g => g.destroyed |= !g.kept);
			scene.RemoveAll(g => g.destroyed);
			levels[name]();
		}

		public static void Frame(IEnumerable<string> keys, Vector2? clickAt)
		{
			Input.before = Input.held;
			Input.held = new HashSet<string>(keys);
			click = clickAt;
			Time.frameCount++;
			// Every frame lasts a fixed 1/60 second times timeScale, so a timeScale of 0 gives a
			// deltaTime of 0. Unity measures the real time between frames instead.
			Time.deltaTime = Time.timeScale / 60f;
			Send("Start", started.Add);
			Physics();
			Send("Update", started.Contains);
			foreach (Coroutine c in coroutines.ToArray())
			{
				c.done |= !c.owner;
				if (c.done || c.frame == Time.frameCount || (c.wait -= Time.deltaTime) > 1e-4f || c.routine.Current is Coroutine { done: false })
				{
					continue;
				}
				c.Step();
			}
			coroutines.RemoveAll(c => c.done);
			Send("LateUpdate", started.Contains);
			drawn.Clear();
			Send("OnGUI", started.Contains);
			scene.RemoveAll(g => g.destroyed);
			if (level != null)
			{
				Load(level);
			}
		}

		static void Send(string message, Func<MonoBehaviour, bool> which)
		{
			foreach (MonoBehaviour b in scene.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(which).ToArray())
			{
				if (b)
				{
					Send(b, message);
				}
			}
		}

		static void Send(MonoBehaviour b, string message, params object[] args)
		{
			// GetMethod(string) finds only public methods, so a private Start or Update is never
			// called here, unlike Unity, which calls them too.
			b.GetType().GetMethod(message)?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		// Each object with a Rigidbody and a Collider against every other collider: a pair that begins to overlap sends a message.
		static void Physics()
		{
			GameObject[] all = scene.Where(g => !g.destroyed && g.GetComponent<Collider>()).ToArray();
			foreach (GameObject a in all.Where(g => g.GetComponent<Rigidbody>()))
			{
				foreach (GameObject b in all.Where(g => g != a))
				{
					Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
					Vector3 d = a.transform.position - b.transform.position, s = (ca.size + cb.size) * 0.5f;
					if (!(Math.Abs(d.x) < s.x && Math.Abs(d.y) < s.y && Math.Abs(d.z) < s.z))
					{
						touching.Remove((a, b));
					}
					else if (touching.Add((a, b)) && a && b)
					{
						bool trigger = ca.isTrigger || cb.isTrigger;
						foreach (MonoBehaviour m in a.components.OfType<MonoBehaviour>().ToArray())
						{
							// Only the moving object's scripts are told, and the boxes ignore
							// rotation. Unity also messages the other object and turns box
							// colliders with their transform.
							Send(m, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? cb : new Collision { gameObject = b });
						}
					}
				}
			}
		}

		internal static bool Draw(string kind, Rect position, string content)
		{
			drawn.Add($"{kind} '{content}' {position}");
			return click is Vector2 p && position.Contains(p);
		}
	}

	public class Coroutine
	{
		internal IEnumerator routine;

		internal MonoBehaviour owner;

		internal int frame;

		internal float wait;

		internal bool done;

		internal void Step()
		{
			done = !routine.MoveNext();
			wait = routine.Current is WaitForSeconds w ? w.seconds : 0f;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Time
	{
		public static float timeScale = 1f;

		public static float deltaTime { get; internal set; }

		public static int frameCount { get; internal set; }
	}

	// Unity's key names; a key is down on the first frame that it is held.
	public static class Input
	{
		internal static HashSet<string> held = new HashSet<string>(), before = held;

		public static bool GetKey(string name) => held.Contains(name);

		public static bool GetKeyDown(string name) => held.Contains(name) && !before.Contains(name);
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is a fixed 800 by 600, unlike Unity, which reports the real window size.
		/// </summary>
		public static int width => 800;

		public static int height => 600;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);

		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	public static class Application
	{
		public static void LoadLevel(string name) => Engine.level = name;
	}

	public static class GUI
	{
		public static bool Button(Rect position, Texture image) => Engine.Draw("button", position, image?.name);

		public static bool RepeatButton(Rect position, string text, GUIStyle style) => Engine.Draw("button", position, text);

		public static void Label(Rect position, Texture image) => Engine.Draw("label", position, image?.name);

		public static void Label(Rect position, string text, GUIStyle style) => Engine.Draw("label", position, text);

		public static void DrawTexture(Rect position, Texture image) => Engine.Draw("texture", position, image?.name);
	}

	public static class GUIUtility
	{
		// Turns what is drawn after it: a renderer's work, so nothing changes here.
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
		}
	}
}

// The host's part: builds Scene1 with the editor's values, then runs the frames that the player types on standard input.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Builds the level each time Engine.Load calls it. The segment, saver and apple objects are
	/// made as prefabs, kept out of the scene, so they enter it only as Instantiate copies named
	/// with "(Clone)". All other objects made here stay in the scene and get Start, Update and the
	/// physics check.
	/// </summary>
	public static void Scene1()
	{
		GameObject segment = Engine.Prefab(new GameObject("SnakeSegment"));
		segment.AddComponent<SnakeFollow>();
		segment.AddComponent<Animation>()["DespawnAnim"] = new AnimationState { length = 0.05f };
		// The trigger box is 0.2 by 1 by 0.2. Against the head's box of the same size,
		// Engine.Physics finds an overlap while the centres are under 0.2 apart on x and z and
		// under 1 apart on y.
		segment.AddComponent<Collider>().isTrigger = true;
		segment.GetComponent<Collider>().size = new Vector3(0.2f, 1f, 0.2f);
		GameObject saver = Engine.Prefab(new GameObject("Saver"));
		saver.AddComponent<Saver>();
		GameObject head = new GameObject("Head");
		head.transform.position = new Vector3(207f, 2.25f, 253f);
		head.AddComponent<AudioSource>().clip = new AudioClip { name = "music" };
		head.GetComponent<AudioSource>().Play();
		// Of the objects built here only the head has a Rigidbody, so only its scripts get enter
		// messages from Engine.Physics.
		head.AddComponent<Rigidbody>();
		head.AddComponent<Collider>().size = new Vector3(0.2f, 1f, 0.2f);
		HeadBehavior h = head.AddComponent<HeadBehavior>();
		h.snakesegment = segment;
		h.appleRed = Apple("AppleRed");
		h.appleGreen = Apple("AppleGreen");
		h.saverPrefab = saver;
		h.textStyle = new GUIStyle();
		h.epilepsyNum = 3;
		// Sets the public field of each name by reflection and names the texture after the field,
		// so Engine.drawn shows which one was drawn. A name with no such field makes GetField
		// return null, and the SetValue call then throws.
		foreach (string name in "labelTexture labelTexture2 overTexture PlayTex PauseTex MusicTex MusicOffTex".Split())
		{
			typeof(HeadBehavior).GetField(name).SetValue(h, new Texture2D(256, 128) { name = name });
		}
		foreach (string name in "rave biteSound loseSound winSound endSound".Split())
		{
			typeof(HeadBehavior).GetField(name).SetValue(h, new AudioClip { name = name });
		}
		new GameObject("SoundSource").AddComponent<AudioSource>();
		new GameObject("Sunlight1").AddComponent<Light>();
		GameObject arrow = new GameObject("Arrow");
		arrow.transform.position = new Vector3(207f, 5f, 253f);
		arrow.AddComponent<LensFlare>();
		arrow.AddComponent<LookAtApple>();
		GameObject cam = new GameObject("Main Camera");
		cam.transform.position = new Vector3(207f, 8f, 245f);
		cam.AddComponent<SlaveScript>().master = head.transform;
		// Each array holds x, z, width along x and depth along z. The four boxes enclose x 198.5
		// to 215.5 and z 240.5 to 262.5 around the head's start at (207, 253).
		foreach (float[] w in new[] { new[] { 198f, 251.5f, 1f, 24f }, new[] { 216f, 251.5f, 1f, 24f }, new[] { 207f, 240f, 19f, 1f }, new[] { 207f, 263f, 19f, 1f } })
		{
			GameObject wall = new GameObject("Wall") { tag = "Collider" };
			wall.transform.position = new Vector3(w[0], 2.25f, w[1]);
			wall.AddComponent<Collider>().size = new Vector3(w[2], 10f, w[3]);
		}
	}

	static GameObject Apple(string name)
	{
		GameObject apple = Engine.Prefab(new GameObject(name));
		apple.AddComponent<Collider>().isTrigger = true;
		return apple;
	}

	/// <summary>
	/// Reads commands until standard input ends. "click x y" runs one frame with that click and no
	/// key. "key ... n" runs n frames holding those keys, so "right 3" turns for three frames and
	/// "5" waits five. Any other line is echoed as unreadable and gives no report.
	/// </summary>
	public static void Main()
	{
		Engine.levels["Scene1"] = Scene1;
		Engine.Load("Scene1");
		for (string line; (line = Console.ReadLine()) != null;)
		{
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 3 && w[0] == "click" && float.TryParse(w[1], out float x) && float.TryParse(w[2], out float y))
			{
				Engine.Frame(new string[0], new Vector2(x, y));
			}
			else if (w.Length > 0 && w[0] != "click" && int.TryParse(w[^1], out int frames) && frames > 0)
			{
				for (int i = 0; i < frames; i++)
				{
					Engine.Frame(w[..^1], null);
				}
			}
			else
			{
				Console.WriteLine("cannot read: " + line);
				continue;
			}
			// One report is printed per accepted line, after all of its frames, not one per frame.
			Print();
		}
	}

	static void Print()
	{
		HeadBehavior h = GameObject.Find("Head").GetComponent<HeadBehavior>();
		GameObject apple = GameObject.Find("AppleRed(Clone)") ?? GameObject.Find("AppleGreen(Clone)");
		Saver saver = GameObject.Find("Saver(Clone)")?.GetComponent<Saver>();
		Light sun = GameObject.Find("Sunlight1").light;
		GameObject arrow = GameObject.Find("Arrow");
		Console.WriteLine($"frame {Time.frameCount}: head {h.transform.position} heading {Heading(h.transform):F0}, eaten {h.eaten}, lives {h.lives}, gameOver {h.gameOver}, Play {h.Play}, speed {h.playerSpeed:F2}, segments {Engine.scene.Count(g => g.name == "SnakeSegment(Clone)")}, apple {apple?.name} {apple?.transform.position}, timeScale {Time.timeScale}");
		Console.WriteLine($"  music {Sound(h.GetComponent<AudioSource>())}, sound {Sound(GameObject.Find("SoundSource").GetComponent<AudioSource>())}, sun {sun.intensity} {sun.color}, flare {arrow.GetComponent<LensFlare>().brightness:F2} arrow heading {Heading(arrow.transform):F0}, camera {GameObject.Find("Main Camera").transform.position}, highscore {saver?.highscore}, music on {saver?.music}; drawn: {string.Join("; ", Engine.drawn).Replace("\n", " ")}");
	}

	static string Sound(AudioSource source) => $"{source.volume} {source.clip?.name}{(source.isPlaying ? " playing" : "")}";

	/// <summary>
	/// Compass heading in degrees, clockwise from +Z seen from above. Forward (1, 0, 0) gives 90.
	/// (-1, 0, 0) gives -90, which the added 360 turns into 270 before the remainder.
	/// </summary>
	static float Heading(Transform t)
	{
		Vector3 f = t.rotation * Vector3.forward;
		return (MathF.Atan2(f.x, f.z) * 180f / MathF.PI + 360f) % 360f;
	}
}

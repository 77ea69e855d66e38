/*
 * Xunit tests that play Scene1 through the engine one Engine.Frame at a time and check the game's
 * state afterwards. Scene, time and input live in static fields that outlast a test. For that
 * reason the constructor wipes the scene, resets timeScale, reloads Scene1 and runs one frame
 * before taking the new HeadBehavior. Tests find objects by name, read Engine.drawn for the GUI,
 * and force collisions by moving the head straight onto an object.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SnakeTests
{
	readonly HeadBehavior head;

	public SnakeTests()
	{
		// Destroy also marks objects kept with DontDestroyOnLoad, so Load removes them too,
		// including a saver and its high score left by an earlier test.
		Engine.scene.ForEach(UnityEngine.Object.Destroy);
		// Game over and pause leave timeScale at 0, which would make every later deltaTime 0.
		Time.timeScale = 1f;
		Engine.levels["Scene1"] = Program.Scene1;
		Engine.Load("Scene1");
		Run(1);
		head = GameObject.Find("Head").GetComponent<HeadBehavior>();
	}

	static void Run(int frames, params string[] keys)
	{
		for (int i = 0; i < frames; i++)
		{
			Engine.Frame(keys, null);
		}
	}

	static void Click(float x, float y) => Engine.Frame(new string[0], new Vector2(x, y));

	static int Segments() => Engine.scene.Count(g => g.name == "SnakeSegment(Clone)");

	static GameObject Apple() => GameObject.Find("AppleRed(Clone)") ?? GameObject.Find("AppleGreen(Clone)");

	static Saver Saver() => GameObject.Find("Saver(Clone)").GetComponent<Saver>();

	static AudioSource Sound() => GameObject.Find("SoundSource").GetComponent<AudioSource>();

	/// <summary>
	/// Yaw in degrees from +Z towards +X, between -180 and 180, not wrapped like Program's heading.
	/// </summary>
	static float Yaw(Vector3 v) => MathF.Atan2(v.x, v.z) * 180f / MathF.PI;

	void Crash(string into)
	{
		// Moves the head onto the first object with that name, so the next frame's physics step
		// finds a new overlap.
		head.transform.position = GameObject.Find(into).transform.position;
		Run(1);
	}

	[Fact]
	public void StartBuildsSnakeAppleAndSaver()
	{
		Assert.Equal(head.initiallength, Segments());
		Assert.Contains(Apple().transform.position, head.applePos);
		Assert.NotNull(GameObject.Find("Saver(Clone)"));
	}

	[Fact]
	public void RightTurnsClockwiseCappedAndSegmentsFollow()
	{
		Vector3 tail = head.tailsegment.transform.position;
		Run(20, "right");
		Assert.Equal(head.maxturnspeed, head.turnspeed);
		Assert.InRange(Yaw(head.transform.rotation * Vector3.forward), 30f, 180f);
		Run(1);
		Assert.Equal(0f, head.turnspeed);
		Assert.True(head.tailsegment.transform.position.z > tail.z + 0.5f);
	}

	[Fact]
	public void EatingAnAppleGrowsAndSpeedsUp()
	{
		GameObject apple = Apple();
		float speed = head.playerSpeed;
		head.transform.position = apple.transform.position;
		Run(1);
		Assert.Equal(1, head.eaten);
		Assert.Equal(head.initiallength + 1, Segments());
		Assert.True(head.playerSpeed > speed);
		// The implicit bool reads false once the apple is destroyed, but its transform can still
		// be read for the comparison below.
		Assert.False(apple);
		Assert.NotEqual(apple.transform.position, Apple().transform.position);
		Assert.Equal(head.biteSound, Sound().clip);
	}

	[Fact]
	public void CrashIntoWallOrSegmentCostsALifeAndRebuilds()
	{
		foreach (string into in new[] { "Wall", "SnakeSegment(Clone)" })
		{
			int lives = head.lives;
			Crash(into);
			Assert.Equal(lives - 1, head.lives);
			Assert.Equal(head.loseSound, Sound().clip);
			Run(5);
			Assert.True(Segments() < head.initiallength);
			// Bounded at 100 frames, so a respawn that never ends fails the next assert rather
			// than hanging.
			for (int i = 0; i < 100 && head.respawning; i++)
			{
				Run(1);
			}
			Assert.False(head.respawning);
			Assert.Equal(head.initiallength, Segments());
			Assert.Equal(head.spawnloc, head.transform.position);
		}
		Engine.Load("Scene1");
		// The reloaded head faces +X, yaw 90, before its first frame. After turning right and
		// crashing, it must return to facing +X within one degree.
		GameObject.Find("Head").transform.rotation = Quaternion.AngleAxis(90f, Vector3.up);
		Run(1);
		// The head field still points at the object destroyed by the reload, so the new head is
		// looked up again.
		HeadBehavior east = GameObject.Find("Head").GetComponent<HeadBehavior>();
		Run(20, "right");
		east.transform.position = GameObject.Find("Wall").transform.position;
		Run(100);
		Assert.False(east.respawning);
		Assert.Equal(90f, Yaw(east.transform.rotation * Vector3.forward), 1f);
	}

	[Fact]
	public void GameOverKeepsTheHighScoreAcrossTryAgain()
	{
		head.lives = 1;
		head.eaten = 4;
		Crash("Wall");
		Assert.True(head.gameOver);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(4, Saver().highscore);
		Assert.Equal(head.winSound, Sound().clip);
		Assert.Contains(Engine.drawn, d => d.Contains("High score: 4"));
		Click(400f, 440f);
		// Application.LoadLevel takes effect only at the end of a frame, so this extra frame runs
		// Start on the rebuilt scene.
		Run(1);
		Assert.NotSame(head, GameObject.Find("Head").GetComponent<HeadBehavior>());
		Assert.Equal(4, Saver().highscore);
	}

	[Fact]
	public void PauseTogglesWithPSpaceAndTheButton()
	{
		// A key held in one frame but not the one before counts as down, so "p" and then "space"
		// are each a fresh press.
		Run(1, "p");
		Assert.False(head.Play);
		Assert.Equal(0f, Time.timeScale);
		Assert.Same(head.PauseTex, head.currentPlayTex);
		Run(1, "space");
		Assert.True(head.Play);
		Assert.Equal(1f, Time.timeScale);
		Click(30f, 560f);
		Run(1);
		Assert.False(head.Play);
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void MusicTogglesWithMAndTheButton()
	{
		Run(1, "m");
		Assert.False(Saver().music);
		Assert.Equal(0f, head.musicSource.volume + Sound().volume);
		Click(90f, 560f);
		Run(1);
		Assert.True(Saver().music);
		Assert.Equal(2f, head.musicSource.volume + Sound().volume);
	}

	[Fact]
	public void HudCountsApplesAndLives()
	{
		// The HUD text must match exactly, newline and spaces included, and uses "apple" for a
		// count of one.
		Assert.Contains(Engine.drawn, d => d.Contains("0 apples eaten \n   Lives: 3"));
		head.eaten = 1;
		Run(1);
		Assert.Contains(Engine.drawn, d => d.Contains("1 apple eaten \n   Lives: 3"));
	}

	[Fact]
	public void RaveStartsAfterEpilepsyNumApples()
	{
		head.eaten = head.epilepsyNum - 1;
		head.transform.position = Apple().transform.position;
		Run(2);
		Light sun = GameObject.Find("Sunlight1").light;
		Assert.Same(head.rave, head.musicSource.clip);
		Assert.Equal(0.035f, sun.intensity);
		Assert.NotEqual(1f, sun.color.r);
		Assert.NotEqual(1f, GameObject.Find("Arrow").GetComponent<LensFlare>().brightness);
	}

	[Fact]
	public void ArrowTurnsToTheAppleAndCameraFollowsWithDelay()
	{
		Transform arrow = GameObject.Find("Arrow").transform, cam = GameObject.Find("Main Camera").transform;
		float camZ = cam.position.z, headZ = head.transform.position.z;
		Run(60);
		float off = Yaw(arrow.rotation * Vector3.forward) - Yaw(Apple().transform.position - arrow.position);
		// IEEERemainder wraps the difference into -180 to 180, so an offset of 358 counts as -2
		// and passes.
		Assert.InRange(Math.IEEERemainder(off, 360.0), -2.0, 2.0);
		// The camera must have moved at least 0.1 along +Z yet still trail the head's own gain
		// along z by at least 0.1.
		Assert.InRange(cam.position.z - camZ, 0.1f, head.transform.position.z - headZ - 0.1f);
	}

	[Fact]
	public void SpawnAppleNeverRepeatsTheLastSpot()
	{
		for (int i = 0; i < 50; i++)
		{
			int last = head.lastApple;
			head.spawnApple();
			Assert.NotEqual(last, head.lastApple);
		}
	}

	[Fact]
	public void CrashWhileRespawningOnlyLogs()
	{
		StringWriter log = new StringWriter();
		// Debug.Log writes to Console, so its output lands in this writer.
		Console.SetOut(log);
		head.respawning = true;
		Crash("Wall");
		Assert.Equal(3, head.lives);
		Assert.Contains("respawn reinvoked while respawning", log.ToString());
	}

	[Fact]
	public void LowerScoreLeavesTheHighScore()
	{
		Saver().highscore = 5;
		head.lives = 1;
		head.eaten = 2;
		Crash("Wall");
		Assert.True(head.gameOver);
		Assert.Equal(5, Saver().highscore);
		Assert.NotEqual(head.winSound, Sound().clip);
	}
}

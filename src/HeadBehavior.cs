/*
 * Drives the snake's head: steering and forward motion each frame, apple spawning and eating, a
 * tail built as a chain of SnakeFollow segments, lives and respawning, pause and music toggles,
 * and the on-screen score and game-over panel. Each segment points at the object ahead of it
 * through leadingObj. tailsegment and playerlength track the end and the size of that chain, and
 * addSegment, removeSegment and respawn keep them in step. setSpeed rebuilds the speed-related
 * fields and changeSpeed grows them, and SnakeFollow reads segmentSpeedUpdate from here. A
 * persistent Saver object holds the music flag and the high score across scene reloads.
 */
using System;
using UnityEngine;

[Serializable]
public class HeadBehavior : MonoBehaviour
{
	public bool moving = true;

	public int initSpeed = 15;

	public float playerSpeed = 1f;

	/// <summary>
	/// Number of segments in the chain. addSegment increments it and stamps the new value as the
	/// segment's segmentNum, and removeSegment decrements it.
	/// </summary>
	private int playerlength;

	public float maxturnspeed = 140f;

	public float turnspeed;

	public int rotateAccel = 10;

	public float initialdir;

	public int initiallength = 10;

	public int winlength = 20;

	public int lives = 3;

	public bool respawning;

	public Vector3 spawnloc;

	/// <summary>
	/// Last segment of the chain, or null when there are no segments, in which case addSegment
	/// attaches to the head itself.
	/// </summary>
	public GameObject tailsegment;

	public GameObject snakesegment;

	public float segmentdistance = 0.5f;

	/// <summary>
	/// Seconds a segment takes to reach its current target. SnakeFollow divides its distance by
	/// this, so a smaller value means faster segments.
	/// </summary>
	public float segmentSpeedUpdate = 0.5f;

	public GameObject cam;

	/// <summary>
	/// Index into applePos of the current apple. The starting value of -1 lets spawnApple accept
	/// any index on the first spawn.
	/// </summary>
	public int lastApple = -1;

	public Vector3[] applePos;

	public GameObject appleRed;

	public GameObject appleGreen;

	public float appleInc = 0.07f;

	public int effect;

	public int eaten;

	public GUIStyle textStyle;

	public Texture2D labelTexture;

	public Texture2D labelTexture2;

	public Texture2D overTexture;

	public AudioClip rave;

	public bool raveSound;

	/// <summary>
	/// Eaten count at which the light and music effect in Update starts. OnTriggerEnter arms
	/// raveSound only when eaten equals it exactly.
	/// </summary>
	public int epilepsyNum;

	public bool Play = true;

	public Texture2D PlayTex;

	public Texture2D PauseTex;

	public Texture2D currentPlayTex;

	public Texture2D MusicTex;

	public Texture2D MusicOffTex;

	public Texture2D currentMusicTex;

	public AudioSource musicSource;

	public AudioSource soundSource;

	public AudioClip biteSound;

	public AudioClip loseSound;

	public AudioClip winSound;

	public AudioClip endSound;

	public bool gameOver;

	public GameObject saver;

	public GameObject saverPrefab;

	public virtual void Start()
	{
		// Instantiate names the copy "Saver(Clone)", so after a scene reload the surviving
		// instance is found here and a second one is not created.
		if (GameObject.Find("Saver(Clone)"))
		{
			saver = GameObject.Find("Saver(Clone)");
		}
		else
		{
			saver = (GameObject)UnityEngine.Object.Instantiate(saverPrefab, Vector3.zero, Quaternion.identity);
		}
		musicSource = GetComponent<AudioSource>();
		soundSource = GameObject.Find("SoundSource").GetComponent<AudioSource>();
		// Must run before addSegment, so the segments are spaced by the scaled segmentdistance.
		setSpeed(initSpeed);
		// Spawn position and heading are stored so respawn can restore them.
		spawnloc = base.transform.position;
		initialdir = base.transform.eulerAngles.y;
		// applePos must be filled before spawnApple indexes into it.
		setApplePos();
		spawnApple();
		int i = 0;
		while (i < initiallength)
		{
			addSegment();
			i++;
		}
	}

	public virtual void Update()
	{
		if (moving)
		{
			base.transform.Translate(Vector3.forward * Time.deltaTime * playerSpeed);
			base.transform.Rotate(0f, Time.deltaTime * turnspeed, 0f);
		}
		if (Input.GetKey("left") || Input.GetKey("a"))
		{
			// The turn rate ramps at maxturnspeed*rotateAccel degrees per second per second, so
			// with 150 and 10 it reaches the limit in 0.1 s. Left wins if both directions are
			// held.
			turnspeed -= maxturnspeed * Time.deltaTime * (float)rotateAccel;
			if (!(turnspeed >= (0f - maxturnspeed)))
			{
				turnspeed = 0f - maxturnspeed;
			}
		}
		else if (Input.GetKey("right") || Input.GetKey("d"))
		{
			turnspeed += maxturnspeed * Time.deltaTime * (float)rotateAccel;
			if (!(turnspeed <= maxturnspeed))
			{
				turnspeed = maxturnspeed;
			}
		}
		else
		{
			// Releasing the keys stops the turn at once rather than ramping it down.
			turnspeed = 0f;
		}
		if (eaten >= epilepsyNum)
		{
			// raveSound is a one-shot flag, so the music swap and the dimming happen once each
			// time it is armed.
			if (raveSound)
			{
				Time.timeScale = 3f;
				musicSource.Stop();
				musicSource.clip = rave;
				musicSource.Play();
				raveSound = false;
				GameObject.Find("Sunlight1").light.intensity = 0.035f;
			}
			GameObject.Find("Arrow").GetComponent<LensFlare>().brightness = UnityEngine.Random.value * 2f;
			// Each colour channel is rerolled on four of every five frames, those where frameCount
			// is not a multiple of 5.
			if (Time.frameCount % 5 != 0)
			{
				float red = UnityEngine.Random.value * 200f;
				UnityEngine.Color sunColor = GameObject.Find("Sunlight1").light.color;
				sunColor.r = red;
				GameObject.Find("Sunlight1").light.color = sunColor;
			}
			if (Time.frameCount % 5 != 0)
			{
				float green = UnityEngine.Random.value * 200f;
				UnityEngine.Color sunColor = GameObject.Find("Sunlight1").light.color;
				sunColor.g = green;
				GameObject.Find("Sunlight1").light.color = sunColor;
			}
			if (Time.frameCount % 5 != 0)
			{
				float blue = UnityEngine.Random.value * 210f;
				UnityEngine.Color sunColor = GameObject.Find("Sunlight1").light.color;
				sunColor.b = blue;
				GameObject.Find("Sunlight1").light.color = sunColor;
			}
		}
		if (Input.GetKeyDown("p") || Input.GetKeyDown("space"))
		{
			Play = !Play;
		}
		if (Input.GetKeyDown("m"))
		{
			saver.GetComponent<Saver>().music = !saver.GetComponent<Saver>().music;
		}
		// Volumes are reapplied every frame from the Saver flag, so both the key and the on-screen
		// button act through that one flag.
		if (saver.GetComponent<Saver>().music)
		{
			musicSource.volume = 1f;
			soundSource.volume = 1f;
		}
		else
		{
			musicSource.volume = 0f;
			soundSource.volume = 0f;
		}
		// Pause and game over both freeze scaled time. This stops the head and segment movement,
		// which are scaled by Time.deltaTime.
		if (Play && !gameOver)
		{
			Time.timeScale = 1f;
		}
		else
		{
			Time.timeScale = 0f;
		}
	}

	public virtual void OnGUI()
	{
		// Button icons are chosen after the buttons are drawn, so a toggle shows its new icon on
		// the next GUI pass.
		if (GUI.Button(new Rect(Screen.width / 77, (float)Screen.height / 1.1f, Screen.width / 16, Screen.height / 12), currentPlayTex))
		{
			Play = !Play;
		}
		if (GUI.Button(new Rect(Screen.width / 11, (float)Screen.height / 1.1f, (float)(Screen.width / 16), (float)(Screen.height / 12)), currentMusicTex))
		{
			saver.GetComponent<Saver>().music = !saver.GetComponent<Saver>().music;
		}
		if (Play)
		{
			currentPlayTex = PlayTex;
		}
		else
		{
			currentPlayTex = PauseTex;
		}
		if (saver.GetComponent<Saver>().music)
		{
			currentMusicTex = MusicTex;
		}
		else
		{
			currentMusicTex = MusicOffTex;
		}
		Vector2 pivotPoint = default(Vector2);
		pivotPoint.x = (float)Screen.width / 1.2f;
		pivotPoint.y = Screen.height - Screen.height / 5;
		GUI.Label(new Rect((float)Screen.width / 1.59f, Screen.height - Screen.height / 5, labelTexture.width / 2, labelTexture.height / 2), labelTexture);
		// The two branches differ only in "apple" versus "apples", chosen by whether eaten is
		// exactly 1.
		if (eaten != 1)
		{
			// The rotation applies to everything drawn after it in this pass, which is why the
			// game-over branch first rotates back by -11.
			GUIUtility.RotateAroundPivot(11f, pivotPoint);
			GUI.Label(new Rect((float)Screen.width / 1.45f + (float)(labelTexture.width / 16), Screen.height - Screen.height / 7.1f, labelTexture.width / 4, labelTexture.height / 4), eaten + " apples eaten \n   Lives: " + lives, textStyle);
		}
		else
		{
			GUIUtility.RotateAroundPivot(11f, pivotPoint);
			GUI.Label(new Rect((float)Screen.width / 1.45f + (float)(labelTexture.width / 16), Screen.height - Screen.height / 7.1f, labelTexture.width / 4, labelTexture.height / 4), eaten + " apple eaten \n   Lives: " + lives, textStyle);
		}
		if (gameOver)
		{
			GUIUtility.RotateAroundPivot(-11f, pivotPoint);
			GUI.DrawTexture(new Rect(Screen.width / 8, (float)Screen.height / 3.5f, 6 * Screen.width / 8, (float)Screen.height / 1.5f), labelTexture2);
			GUI.Label(new Rect(Screen.width / 8, Screen.height / 17, 6 * Screen.width / 8, 2 * Screen.height / 3), overTexture);
			GUI.Label(new Rect((float)Screen.width / 2.69f, Screen.height / 2, Screen.width, Screen.height), "You ate " + eaten + " apples! \n    High score: " + saver.GetComponent<Saver>().highscore, textStyle);
			// Time scale is restored before Scene1 reloads, because timeScale is global and
			// loading a scene does not reset it.
			if (GUI.RepeatButton(new Rect((float)Screen.width / 2.34f, (float)Screen.height / 1.4f, 125f, 40f), "Try Again?", textStyle) || Input.GetKeyDown("space"))
			{
				Time.timeScale = 1f;
				gameOver = false;
				Application.LoadLevel("Scene1");
			}
		}
	}

	public virtual void OnTriggerEnter(Collider trigger)
	{
		// Apples and segments are told apart by their instantiated clone names, so renaming the
		// prefabs changes what counts as a hit.
		if (trigger.gameObject.name == "AppleRed(Clone)")
		{
			// Each apple raises speed, spacing and turn rate by 8%; for example, a speed of 2.58
			// becomes about 2.79.
			changeSpeed(0.08f);
			eaten++;
			addSegment();
			UnityEngine.Object.Destroy(trigger.gameObject);
			spawnApple();
			soundSource.clip = biteSound;
			soundSource.Play();
		}
		else
		{
			// Green apples get the same handling as red ones: 8% faster, one point, one segment
			// and a new apple.
			if (trigger.gameObject.name == "AppleGreen(Clone)")
			{
				changeSpeed(0.08f);
				eaten++;
				addSegment();
				UnityEngine.Object.Destroy(trigger.gameObject);
				spawnApple();
				soundSource.clip = biteSound;
				soundSource.Play();
			}
			else
			{
				// Touching any of the snake's own segments costs a life through respawn.
				if (trigger.gameObject.name == "SnakeSegment(Clone)")
				{
					StartCoroutine(respawn());
				}
			}
		}
		// Equality rather than >= arms the effect once, on the apple that reaches the threshold.
		if (eaten == epilepsyNum)
		{
			raveSound = true;
		}
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		// Objects tagged Collider also trigger a respawn.
		if (collision.gameObject.tag == "Collider")
		{
			StartCoroutine(respawn());
		}
	}

	public virtual void spawnApple()
	{
		Vector3 appleloc = default(Vector3);
		int rand = lastApple;
		// Rerolls until the index differs from the last apple's, so the same spot never comes
		// twice in a row. This needs at least two positions for the loop to end.
		while (rand == lastApple)
		{
			rand = (int)((float)this.applePos.Length * UnityEngine.Random.value);
			// Random.value can be 1.0, which would give Length; this steps the index back into
			// range.
			if (rand >= this.applePos.Length)
			{
				rand--;
			}
		}
		appleloc = applePos[rand];
		lastApple = rand;
		// About 70% of apples are red and 30% green.
		if (UnityEngine.Random.value >= 0.3f)
		{
			UnityEngine.Object.Instantiate(appleRed, appleloc, Quaternion.identity);
		}
		else
		{
			UnityEngine.Object.Instantiate(appleGreen, appleloc, Quaternion.identity);
		}
	}

	public virtual void addSegment()
	{
		GameObject newsegment = null;
		GameObject newleadingObj = null;
		Vector3 direct = default(Vector3);
		// A new segment follows the current tail, or the head when there is no tail yet.
		if (tailsegment == null)
		{
			newleadingObj = gameObject;
		}
		else
		{
			newleadingObj = tailsegment;
		}
		// Rotating the leader's forward by 180 degrees about the up axis gives its backward
		// direction, so the segment spawns segmentdistance units behind the leader.
		direct = Quaternion.AngleAxis(-180f, Vector3.up) * newleadingObj.transform.rotation * Vector3.forward * segmentdistance;
		newsegment = (GameObject)UnityEngine.Object.Instantiate(snakesegment, newleadingObj.transform.position + direct, newleadingObj.transform.rotation);
		newsegment.GetComponent<SnakeFollow>().headSegment = gameObject;
		newsegment.GetComponent<SnakeFollow>().leadingObj = newleadingObj;
		// Runs after headSegment and leadingObj are set, because setTargetPos reads both.
		newsegment.GetComponent<SnakeFollow>().setTargetPos();
		tailsegment = newsegment;
		playerlength = playerlength + 1;
		// segmentNum is 1 for the segment directly behind the head and rises toward the tail.
		newsegment.GetComponent<SnakeFollow>().segmentNum = playerlength;
	}

	public virtual System.Collections.IEnumerator removeSegment()
	{
		GameObject newtailsegment = null;
		if (tailsegment != null)
		{
			if (tailsegment.GetComponent<SnakeFollow>().leadingObj == null)
			{
				Debug.LogError("Leading Object is null");
			}
			// The leader is read before the tail is destroyed, and it becomes the new tail.
			newtailsegment = tailsegment.GetComponent<SnakeFollow>().leadingObj;
			tailsegment.GetComponent<Animation>().Play();
			// Destroy waits for the length of the despawn animation, so callers that yield on this
			// coroutine remove segments one at a time.
			yield return new WaitForSeconds(tailsegment.GetComponent<Animation>()["DespawnAnim"].length);
			UnityEngine.Object.Destroy(tailsegment);
			playerlength = playerlength - 1;
			tailsegment = newtailsegment;
			// When the last segment goes, its leader is the head, so the tail is cleared rather
			// than left pointing at the head.
			if (playerlength == 0)
			{
				tailsegment = null;
			}
		}
		else
		{
			Debug.LogError("tailsegment is null and tried to remove");
		}
	}

	public virtual System.Collections.IEnumerator respawn()
	{
		float savedPlayerSpeed = default(float);
		GameObject aSegment = null;
		// Guards against a second hit arriving while segments are still being removed.
		if (respawning)
		{
			Debug.Log("[" + Time.frameCount + "] respawn reinvoked while respawning");
		}
		else
		{
			respawning = true;
			savedPlayerSpeed = playerSpeed;
			aSegment = tailsegment;
			// Walks from the tail toward the head through leadingObj, zeroing each segment's
			// speed. The head has no SnakeFollow, which ends the walk.
			while (aSegment)
			{
				if (aSegment.GetComponent<SnakeFollow>() != null)
				{
					aSegment.GetComponent<SnakeFollow>().segmentSpeed = 0f;
					aSegment = aSegment.GetComponent<SnakeFollow>().leadingObj;
				}
				else
				{
					aSegment = null;
				}
			}
			playerSpeed = 0f;
			lives = lives - 1;
			// The last life ends the game. End music plays, the score is saved to Saver and
			// winSound plays if the high score was beaten, and time is frozen.
			if (lives == 0)
			{
				gameOver = true;
				aSegment = tailsegment;
				musicSource.Stop();
				musicSource.clip = endSound;
				musicSource.Play();
				while (aSegment)
				{
					if (aSegment.GetComponent<SnakeFollow>() != null)
					{
						aSegment.GetComponent<SnakeFollow>().segmentSpeed = 0f;
						aSegment = aSegment.GetComponent<SnakeFollow>().leadingObj;
					}
					else
					{
						aSegment = null;
					}
				}
				playerSpeed = 0f;
				if (eaten > saver.GetComponent<Saver>().highscore)
				{
					saver.GetComponent<Saver>().highscore = eaten;
					soundSource.clip = winSound;
					soundSource.Play();
				}
				Time.timeScale = 0f;
			}
			else
			{
				soundSource.clip = loseSound;
				soundSource.Play();
			}
			// Each removal waits for its animation, so the whole chain shrinks from the tail
			// before the head is moved back.
			while (playerlength > 0)
			{
				yield return StartCoroutine(removeSegment());
			}
			// Speed is reset to the starting level before the rebuild, so the new segments use the
			// base spacing.
			setSpeed(initSpeed);
			gameObject.transform.position = spawnloc;
			Vector3 rotation = base.transform.eulerAngles;
			rotation.y = initialdir;
			base.transform.eulerAngles = rotation;
			for (int i = 0; i < initiallength; i++)
			{
				addSegment();
			}
			// With the default initSpeed of 15, playerSpeed is 1.07 to the 14th power, about 2.58.
			// That exceeds 1.449, so the speed becomes 80% of its value before the crash; for
			// example, 3.0 becomes 2.4.
			if (!(playerSpeed <= 1.449f))
			{
				playerSpeed = savedPlayerSpeed * 0.8f;
			}
			respawning = false;
		}
	}

	public virtual void setApplePos()
	{
		// Fixed world positions where apples spawn; spawnApple picks among all 17.
		applePos = new Vector3[17];
		applePos[0] = new Vector3(204.9579f, 2.25f, 255.2644f);
		applePos[1] = new Vector3(205.9683f, 2.53f, 248.1121f);
		applePos[2] = new Vector3(212.1684f, 2.25f, 249.5612f);
		applePos[3] = new Vector3(210.876f, 2.25f, 260.5875f);
		applePos[4] = new Vector3(208.8122f, 2.25f, 258.9039f);
		applePos[5] = new Vector3(205.1802f, 2.25f, 242.2146f);
		applePos[6] = new Vector3(210.6481f, 2.25f, 245.3805f);
		applePos[7] = new Vector3(209.7142f, 2.25f, 243.4763f);
		applePos[8] = new Vector3(208.684f, 2.25f, 247.6882f);
		applePos[9] = new Vector3(203.4478f, 2.25f, 248.5583f);
		applePos[10] = new Vector3(201.3889f, 2.25f, 254.0646f);
		applePos[11] = new Vector3(200.8191f, 2.25f, 245.4132f);
		applePos[12] = new Vector3(203.9153f, 2.25f, 245.892f);
		applePos[13] = new Vector3(212.1243f, 2.25f, 253.6353f);
		applePos[14] = new Vector3(213.7843f, 2.25f, 252.419f);
		applePos[15] = new Vector3(203.3949f, 2.25f, 256.0963f);
		applePos[16] = new Vector3(208.6018f, 2.25f, 245.7398f);
	}

	public virtual void setSpeed(int increment)
	{
		// Resets the base values, then applies increment-1 compounding steps of appleInc. An
		// increment of 1 leaves them unchanged, and 15 multiplies speed by about 2.58.
		playerSpeed = 1f;
		segmentSpeedUpdate = 0.5f;
		segmentdistance = 0.5f;
		maxturnspeed = 150f;
		for (int i = 0; i < increment - 1; i++)
		{
			changeSpeed(appleInc);
		}
	}

	public virtual void changeSpeed(float percent)
	{
		// All four fields move by the same factor: speed, gap and turn rate go up and segment
		// catch-up time goes down, so segments keep pace with a faster head.
		playerSpeed *= 1f + percent;
		segmentSpeedUpdate /= 1f + percent;
		segmentdistance *= 1f + percent;
		maxturnspeed *= 1f + percent;
	}

	public virtual void wind()
	{
		// Turns the head 90 degrees per second about its own up axis for each frame it is called.
		base.transform.Rotate(0f, 90f * Time.deltaTime, 0f, Space.Self);
	}

	public virtual void rain()
	{
	}
}

// A stand-in for the Unity engine, not the engine: its objects and the components that the scripts use.
// Nothing is drawn and no sound is made: what a renderer or a speaker would do is kept for the host to read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		internal bool destroyed, kept;

		/// <summary>
		/// An object reads false as soon as Destroy marks it. In Unity a destroyed object still
		/// tests true until the frame's update loop ends.
		/// </summary>
		public static implicit operator bool(Object exists) => (object)exists != null && !(exists is Component c ? c.gameObject : exists).destroyed;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject from = (GameObject)original;
			GameObject copy = new GameObject(from.name + "(Clone)") { tag = from.tag };
			// Components are copied field by field, so a list or array field is shared between
			// prefab and copy. Unity's Instantiate gives the copy its own arrays.
			copy.components = from.components.Select(c => c.CopyTo(copy)).ToList();
			copy.transform = copy.GetComponent<Transform>();
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		// The object leaves the scene at the end of the frame.
		public static void Destroy(Object obj)
		{
			obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			target.kept = true;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";

		public Transform transform;

		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public GameObject gameObject => this;

		public Light light => GetComponent<Light>();

		public virtual T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public virtual T GetComponent<T>() where T : Component
		{
			return (T)components.Find(c => c is T);
		}

		public static GameObject Find(string name)
		{
			return Engine.scene.Find(g => g.name == name && !g.destroyed);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform => gameObject.transform;

		public virtual T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		internal Component CopyTo(GameObject copy)
		{
			Component component = (Component)MemberwiseClone();
			component.gameObject = copy;
			return component;
		}
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		// Runs the routine at once up to its first yield; the frame loop goes on with it.
		public virtual Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { routine = routine, owner = this, frame = Time.frameCount };
			coroutine.Step();
			Engine.coroutines.Add(coroutine);
			return coroutine;
		}
	}

	// No parents. A rotation set is kept a unit quaternion; Euler angles in degrees from 0 to 360, in Unity's order.
	public class Transform : Component
	{
		public Vector3 position;

		Quaternion rot = Quaternion.identity;

		public Quaternion rotation
		{
			get => rot;
			set => rot = Quaternion.From(System.Numerics.Quaternion.Normalize(value.Sn));
		}

		public Vector3 eulerAngles
		{
			get
			{
				Vector3 f = rotation * Vector3.forward, r = rotation * new Vector3(1f, 0f, 0f), u = rotation * Vector3.up;
				return new Vector3(Degrees(MathF.Asin(-f.y)), Degrees(MathF.Atan2(f.x, f.z)), Degrees(MathF.Atan2(r.y, u.y)));
			}
			set => rotation = Quaternion.Euler(value.x, value.y, value.z);
		}

		static float Degrees(float radians) => (radians / Quaternion.Deg2Rad + 360f) % 360f;

		public virtual void Translate(Vector3 translation)
		{
			position += rotation * translation;
		}

		public virtual void Rotate(float xAngle, float yAngle, float zAngle)
		{
			Rotate(xAngle, yAngle, zAngle, Space.Self);
		}

		public virtual void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
		{
			Quaternion turn = Quaternion.Euler(xAngle, yAngle, zAngle);
			rotation = relativeTo == Space.Self ? rotation * turn : turn * rotation;
		}
	}

	public class Rigidbody : Component
	{
		public bool freezeRotation;
	}

	// A box around the object's position.
	public class Collider : Component
	{
		public Vector3 size = new Vector3(1f, 1f, 1f);

		public bool isTrigger;
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;

		public Color color = new Color(1f, 1f, 1f, 1f);
	}

	public class LensFlare : Behaviour
	{
		public float brightness = 1f;
	}

	public class AnimationState
	{
		public float length;
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get => states[name];
			set => states[name] = value;
		}

		public virtual bool Play()
		{
			return states.Count > 0;
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;

		public AudioClip clip;

		public bool isPlaying;

		public virtual void Play()
		{
			// isPlaying stays true until Stop is called. In Unity it turns false once a clip that
			// does not loop has finished.
			isPlaying = true;
		}

		public virtual void Stop()
		{
			isPlaying = false;
		}
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class GUIStyle
	{
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}
}

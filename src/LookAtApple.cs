/*
 * Smoothly turns this object to face whichever apple exists, looking for a red one first and then
 * a green one each frame. When neither is found, it keeps the last target.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Camera-Control/Smooth Look At")]
public class LookAtApple : MonoBehaviour
{
	public Transform target;

	public float damping = 6f;

	public GameObject apple;

	public virtual void Start()
	{
		if (this.GetComponent<Rigidbody>())
		{
			// Stops physics from rotating the body, so LateUpdate alone sets its facing.
			this.GetComponent<Rigidbody>().freezeRotation = true;
		}
	}

	public virtual void Update()
	{
		apple = GameObject.Find("AppleRed(Clone)");
		if (apple == null)
		{
			apple = GameObject.Find("AppleGreen(Clone)");
		}
		if (apple != null)
		{
			target = apple.transform;
		}
	}

	public virtual void LateUpdate()
	{
		if (target)
		{
			Quaternion rotation = Quaternion.LookRotation(target.position - base.transform.position);
			// At 60 fps with damping 6, each frame closes about a tenth of the remaining angle.
			base.transform.rotation = Quaternion.Slerp(base.transform.rotation, rotation, Time.deltaTime * damping);
		}
	}
}

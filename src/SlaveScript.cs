/*
 * Makes this object trail a master transform. It keeps its starting offset and layers the master's
 * rotation change since Start onto its own start rotation, eased by delay.
 */
using System;
using UnityEngine;

[Serializable]
public class SlaveScript : MonoBehaviour
{
	public Transform master;

	public float delay = 0.6f;

	private Vector3 offsetPos;

	private Quaternion startRot;

	private Quaternion masterRot;

	public virtual void Start()
	{
		offsetPos = base.transform.position - master.position;
		startRot = base.transform.rotation;
		masterRot = master.rotation;
	}

	public virtual void LateUpdate()
	{
		Vector3 targetPos = offsetPos + master.position;
		Quaternion targetRot = Quaternion.Inverse(masterRot) * master.rotation * startRot;
		// At 60 fps with delay 0.6, t is about 0.028, so each frame closes roughly 3% of the gap.
		float t = Time.deltaTime / delay;
		base.transform.position = Vector3.Lerp(base.transform.position, targetPos, t);
		base.transform.rotation = Quaternion.Lerp(base.transform.rotation, targetRot, t);
	}
}

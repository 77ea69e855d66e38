/*
 * Moves one tail segment toward a point taken from the object ahead of it, and picks a new point
 * once within 0.13 units.
 */
using System;
using UnityEngine;

[Serializable]
public class SnakeFollow : MonoBehaviour
{
	public GameObject leadingObj;

	public Vector3 targetPos;

	public float segmentSpeed;

	public GameObject headSegment;

	public int segmentNum;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		if (Vector3.Distance(base.transform.position, targetPos) < 0.13f)
		{
			setTargetPos();
		}
		base.transform.Translate(Vector3.forward * Time.deltaTime * segmentSpeed);
		base.transform.rotation = Quaternion.LookRotation(targetPos - base.transform.position);
	}

	public virtual void setTargetPos()
	{
		targetPos = leadingObj.transform.position;
		// Speed is set so the segment reaches the point in segmentSpeedUpdate seconds; a 0.5 gap
		// with 0.5 s gives 1 unit per second.
		segmentSpeed = Vector3.Distance(base.transform.position, targetPos) / headSegment.GetComponent<HeadBehavior>().segmentSpeedUpdate;
	}
}

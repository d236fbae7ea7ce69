using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A platform or wall that moves through its path nodes at a constant speed, back and forth or
/// looped. SaveState marks where it is (level start, charged checkpoint) and Reset puts it back
/// there (respawn).
/// </summary>
public class MovingObject : GameScript
{
	public List<GameObject> pathNodes;
	public float speed;
	public bool looped;

	/// <summary>
	/// Movement of the last frame, in world units.
	/// </summary>
	public Vector3 velocity { get; private set; }

	private int targetNode;
	private int direction = 1;

	private Vector3 savedPosition;
	private int savedTargetNode;
	private int savedDirection = 1;

	void Update()
	{
		velocity = Vector3.zero;

		if (!isScriptActive || pathNodes == null || pathNodes.Count == 0)
			return;

		Vector3 start = transform.position;
		Vector3 target = pathNodes[targetNode].transform.position;
		Vector3 toTarget = target - start;
		float step = speed * Time.deltaTime;

		if (toTarget.magnitude <= step)
		{
			transform.position = target;
			nextNode();
		}
		else
		{
			transform.position = start + toTarget.normalized * step;
		}

		velocity = transform.position - start;
	}

	void nextNode()
	{
		if (pathNodes.Count < 2)
			return;

		if (looped)
		{
			targetNode = (targetNode + 1) % pathNodes.Count;
			return;
		}

		// Back and forth: turn around at either end.
		if (targetNode + direction < 0 || targetNode + direction >= pathNodes.Count)
			direction *= -1;
		targetNode += direction;
	}

	public void SaveState()
	{
		savedPosition = transform.position;
		savedTargetNode = targetNode;
		savedDirection = direction;
	}

	public void Reset()
	{
		transform.position = savedPosition;
		targetNode = savedTargetNode;
		direction = savedDirection;
		velocity = Vector3.zero;
	}
}

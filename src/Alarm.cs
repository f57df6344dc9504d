/*
 * While Alert is set, Update shakes Circle up to 0.15 units in y and z around its start position,
 * and rocks Stick by moving its rotation's x component between 0.5 and 0.6.
 */
using System;
using UnityEngine;

public class Alarm : MonoBehaviour
{
	private void Start()
	{
		this.vec = this.Circle.position;
		this.Change = false;
	}

	private void Update()
	{
		if (this.Alert)
		{
			this.Circle.position = new Vector3(this.vec.x, this.vec.y + UnityEngine.Random.Range(-0.15f, 0.15f), this.vec.z + UnityEngine.Random.Range(-0.15f, 0.15f));
			Quaternion rotation = this.Stick.rotation;
			// Change records the direction of travel: true heads back toward 0.5, false heads up
			// toward 0.6.
			if (this.Change)
			{
				rotation.x = Mathf.MoveTowards(this.Stick.rotation.x, 0.5f, 0.1f);
				if (rotation.x <= 0.5f)
				{
					this.Change = false;
				}
			}
			else
			{
				rotation.x = Mathf.MoveTowards(rotation.x, 0.6f, 0.1f);
				if (rotation.x >= 0.6f)
				{
					this.Change = true;
				}
			}
			this.Stick.rotation = rotation;
		}
	}

	public Transform Stick;

	public Transform Circle;

	public AudioSource Sound;

	public bool Alert;

	private bool Change;

	private Vector3 vec;
}

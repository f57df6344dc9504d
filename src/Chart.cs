using System;
using UnityEngine;
using UnityEngine.UI;

public class Chart : MonoBehaviour
{
	private void Start()
	{
		this.Limit = new float[this.I.Length];
		for (int i = 0; i < this.I.Length; i++)
		{
			// Bar targets stay below 0.9, so a bar never fills completely.
			this.Limit[i] = UnityEngine.Random.Range(0f, 0.9f);
		}
	}

	private void Update()
	{
		for (int i = 0; i < this.I.Length; i++)
		{
			this.I[i].fillAmount = Mathf.MoveTowards(this.I[i].fillAmount, this.Limit[i], 0.005f);
			// A new target is chosen on reaching it, rising or falling, since MoveTowards lands on it
			// exactly.
			if (this.I[i].fillAmount == this.Limit[i])
			{
				this.Limit[i] = UnityEngine.Random.Range(0f, 0.9f);
			}
		}
		for (int j = 0; j < this.Map.Length; j++)
		{
			Vector3 eulerAngles = this.Map[j].eulerAngles;
			eulerAngles.y += 1f;
			this.Map[j].eulerAngles = eulerAngles;
		}
	}

	public Image[] I;

	private float[] Limit;

	public Transform[] Map;
}

/*
 * Removes its object five seconds after it is enabled. After the wait it either fades the
 * _BaseColor alpha by 0.01 per frame, or, if the material has the Vector1_7ECF6E17 float, raises
 * that float by 0.5 per second; it destroys the object when the alpha reaches 0 or the float
 * reaches 1.
 */
using System;
using UnityEngine;

public class Alpha_Sync : MonoBehaviour
{
	private void OnEnable()
	{
		this.CTRL = 0f;
		this.R = base.GetComponent<Renderer>();
	}

	private void Update()
	{
		this.CTRL += Time.deltaTime;
		if (this.CTRL >= 5f)
		{
			if (!this.R.material.HasProperty("Vector1_7ECF6E17"))
			{
				Color color = this.R.material.GetColor("_BaseColor");
				color.a = Mathf.MoveTowards(color.a, 0f, 0.01f);
				this.R.material.SetColor("_BaseColor", color);
				if (color.a <= 0f)
				{
					UnityEngine.Object.Destroy(base.gameObject);
				}
				return;
			}
			if (this.R.material.GetFloat("Vector1_7ECF6E17") >= 1f)
			{
				UnityEngine.Object.Destroy(base.gameObject);
				return;
			}
			this.R.material.SetFloat("Vector1_7ECF6E17", this.R.material.GetFloat("Vector1_7ECF6E17") + Time.deltaTime * 0.5f);
		}
	}

	[HideInInspector]
	public Renderer R;

	private float CTRL;
}

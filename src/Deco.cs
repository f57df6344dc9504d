/*
 * Animates an Image fill. While W, A, S or D is held, it moves toward random targets between 0 and
 * 1 at 0.006 per frame, picking a new target on arrival; otherwise it drains toward 0.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Deco : MonoBehaviour
{
	private bool NotMove()
	{
		return !Input.GetKey(KeyCode.W) && !Input.GetKey(KeyCode.S) && !Input.GetKey(KeyCode.D) && !Input.GetKey(KeyCode.A);
	}

	private void Start()
	{
		this.Img = base.GetComponent<Image>();
		this.v = UnityEngine.Random.Range(0f, 1f);
	}

	private void Update()
	{
		if (!this.NotMove())
		{
			this.Img.fillAmount = Mathf.MoveTowards(this.Img.fillAmount, this.v, 0.006f);
			if (this.Img.fillAmount == this.v)
			{
				this.v = UnityEngine.Random.Range(0f, 1f);
				return;
			}
		}
		else if (this.Img.fillAmount >= 0f)
		{
			this.Img.fillAmount = Mathf.MoveTowards(this.Img.fillAmount, 0f, 0.01f);
		}
	}

	private Image Img;

	private float v;
}

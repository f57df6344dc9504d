/*
 * Runs a security camera. Update sweeps, spins or blinks the head according to Invisable, and
 * FixedUpdate casts nine rays from Light_Offset, along directions taken from Light, to look for
 * the player. Player hits raise the ui.See alpha that AI guards also feed; at 1 the player is
 * marked Dead and this camera freezes. When Off is set from outside, movement stops and the camera
 * droops, sparks, and fades the red channel of C to 0.
 */
using System;
using System.Collections;
using UnityEngine;

public class CCTV : MonoBehaviour
{
	private void Start()
	{
		this.Turn = 0;
		this.Off = false;
		this.ConstTime = 3f;
		this.count = 0f;
		this.T = 5f;
		// Nine ray directions built from Light's facing; RayCast refreshes them after each sweep.
		this.EndPoint = new Vector3[9];
		this.EndPoint[0] = this.Light.forward * 100f;
		this.EndPoint[1] = (this.Light.right + this.Light.forward * 3f) * 100f;
		this.EndPoint[2] = (this.Light.right * -1f + this.Light.forward * 3f) * 100f;
		this.EndPoint[3] = (this.Light.up * -1f + this.Light.forward * 3f) * 100f;
		this.EndPoint[4] = (this.Light.up + this.Light.forward * 8f) * 100f;
		this.EndPoint[5] = (this.Light.up * -0.5f - this.Light.right * -0.75f + this.Light.forward * 3f) * 100f;
		this.EndPoint[6] = (this.Light.up * -0.5f - this.Light.right * 0.75f + this.Light.forward * 3f) * 100f;
		this.EndPoint[7] = (this.Light.up * 0.5f - this.Light.right * 0.75f + this.Light.forward * 8f) * 100f;
		this.EndPoint[8] = (this.Light.up * 0.5f - this.Light.right * -0.75f + this.Light.forward * 8f) * 100f;
		// Invisable 2 never sets Offset, so that mode must not reach code that uses it.
		if (this.Invisable != 2)
		{
			this.Offset = this.Head.localRotation;
		}
		this.sound = base.GetComponent<AudioSource>();
	}

	private void Update()
	{
		// Once count reaches 1 the camera freezes, including the Off effects.
		if (!ChangeView.Pause && this.count < 1f)
		{
			if (!this.Off)
			{
				this.Turn_Update();
				return;
			}
			if (this.sound.isPlaying)
			{
				this.sound.Stop();
			}
			if (this.off_Rot.localEulerAngles.x < 23f)
			{
				this.off_Rot.localEulerAngles = new Vector3(Mathf.MoveTowards(this.off_Rot.localEulerAngles.x, 23f, 0.4f), this.off_Rot.localEulerAngles.y, this.off_Rot.localEulerAngles.z);
			}
			// T is also the mode 2 blink timer. Starting at 5 against ConstTime 3, the first spark
			// can fire on the first Off frame, and later ones follow every 2 to 4 s.
			this.T += Time.deltaTime;
			if (this.T >= this.ConstTime)
			{
				this.T = 0f;
				this.ConstTime = UnityEngine.Random.Range(2f, 4f);
				this.Spark.Play();
				this.Spark.transform.GetChild(1).GetComponent<AudioSource>().Play();
			}
			// The last renderer's red channel decides whether all of C still fade, by 0.03 per
			// frame.
			if (this.C[this.C.Length - 1].material.GetColor("_BaseColor").r > 0f)
			{
				for (int i = 0; i < this.C.Length; i++)
				{
					this.C[i].material.SetColor("_BaseColor", new Color(Mathf.MoveTowards(this.C[i].material.GetColor("_BaseColor").r, 0f, 0.03f), this.C[i].material.GetColor("_BaseColor").g, this.C[i].material.GetColor("_BaseColor").b, 1f));
				}
			}
		}
	}

	private void FixedUpdate()
	{
		if (!ChangeView.Pause && this.count < 1f && !this.Off && !this.Just_Look)
		{
			this.RayCast();
		}
	}

	/// <summary>
	/// Turn 100 matches neither sweep branch, so the head holds still for 2 s. The coroutine sets
	/// it before its first yield, so Turn_Update cannot start a second DoTurn in the meantime.
	/// </summary>
	private IEnumerator DoTurn(int much)
	{
		this.sound.Stop();
		this.Turn = 100;
		yield return new WaitForSeconds(2f);
		this.Turn = much;
		this.sound.Play();
		yield break;
	}

	private void Turn_Update()
	{
		// Mode 0 moves the local rotation's y component toward Offset.y plus or minus 0.3 in steps
		// of 0.006, but reverses at plus or minus 0.25, so a full swing of 0.5 takes about 84
		// frames plus the 2 s pause.
		if (this.Invisable == 0)
		{
			if (this.Turn == 0)
			{
				this.Head.localRotation = new Quaternion(this.Head.localRotation.x, Mathf.MoveTowards(this.Head.localRotation.y, this.Offset.y + 0.3f, 0.006f), this.Head.localRotation.z, this.Head.localRotation.w);
				if (this.Head.localRotation.y >= this.Offset.y + 0.25f)
				{
					base.StartCoroutine(this.DoTurn(1));
					return;
				}
			}
			else if (this.Turn == 1)
			{
				this.Head.localRotation = new Quaternion(this.Head.localRotation.x, Mathf.MoveTowards(this.Head.localRotation.y, this.Offset.y - 0.3f, 0.006f), this.Head.localRotation.z, this.Head.localRotation.w);
				if (this.Head.localRotation.y <= this.Offset.y - 0.25f)
				{
					base.StartCoroutine(this.DoTurn(0));
					return;
				}
			}
		}
		else if (this.Invisable == 1)
		{
			this.Head.localEulerAngles = new Vector3(this.Head.localEulerAngles.x, this.Head.localEulerAngles.y + 0.3f, this.Head.localEulerAngles.z);
			return;
		}
		else
		{
			// Any other mode toggles Light_Offset and Light every 3 s; RayCast casts only while
			// Light_Offset is active, so the camera watches half the time.
			this.T += Time.deltaTime;
			if (this.T >= 3f)
			{
				this.T = 0f;
				this.Light_Offset.gameObject.SetActive(!this.Light_Offset.gameObject.activeInHierarchy);
				this.Light.gameObject.SetActive(!this.Light.gameObject.activeInHierarchy);
			}
		}
	}

	private void RayCast()
	{
		if (this.Light_Offset.gameObject.activeInHierarchy)
		{
			for (int i = 0; i < this.EndPoint.Length; i++)
			{
				RaycastHit raycastHit;
				int layerMask = 1 << LayerMask.NameToLayer("CCTV_Glass");
				layerMask = ~layerMask;
				if (Physics.Raycast(this.Light_Offset.position, this.EndPoint[i], out raycastHit, 100f, layerMask) && raycastHit.collider != null)
				{
					this.Find_Player(raycastHit);
				}
			}
			this.EndPoint[0] = this.Light.forward * 100f;
			this.EndPoint[1] = (this.Light.right + this.Light.forward * 3f) * 100f;
			this.EndPoint[2] = (this.Light.right * -1f + this.Light.forward * 3f) * 100f;
			this.EndPoint[3] = (this.Light.up * -1f + this.Light.forward * 3f) * 100f;
			this.EndPoint[4] = (this.Light.up + this.Light.forward * 8f) * 100f;
			this.EndPoint[5] = (this.Light.up * -0.5f - this.Light.right * -0.75f + this.Light.forward * 3f) * 100f;
			this.EndPoint[6] = (this.Light.up * -0.5f - this.Light.right * 0.75f + this.Light.forward * 3f) * 100f;
			this.EndPoint[7] = (this.Light.up * 0.5f - this.Light.right * 0.75f + this.Light.forward * 8f) * 100f;
			this.EndPoint[8] = (this.Light.up * 0.5f - this.Light.right * -0.75f + this.Light.forward * 8f) * 100f;
		}
	}

	/// <summary>
	/// Same detection as AI.Find_Player, but with rays limited to 100 units and no turning or
	/// chasing; at full alpha it puts the player's Dead_Pos at this camera's x and z, 15 units
	/// lower.
	/// </summary>
	private void Find_Player(RaycastHit Hit)
	{
		if (Hit.transform.gameObject.name == "Player" && Hit.transform.gameObject.tag == "Player")
		{
			Color color = Hit.transform.GetComponent<Player>().ui.See.color;
			color.a = Mathf.MoveTowards(color.a, 1f, 0.01f);
			Hit.transform.GetComponent<Player>().ui.See.color = color;
			this.count = Hit.transform.GetComponent<Player>().ui.See.color.a;
			if (this.count >= 1f && Hit.transform.GetComponent<Player>().Dead == 0)
			{
				Hit.transform.GetComponent<Player>().Dead = 1;
				Hit.transform.GetComponent<Player>().Dead_Pos = new Vector3(base.transform.position.x, base.transform.position.y - 15f, base.transform.position.z);
			}
		}
	}

	public bool Just_Look;

	public int Invisable;

	[HideInInspector]
	public bool Off;

	public Transform Light_Offset;

	public ParticleSystem Spark;

	public ParticleSystem Smoke;

	public Transform Head;

	public Transform Light;

	public Transform off_Rot;

	private Vector3[] EndPoint;

	private Quaternion Offset;

	private int Turn;

	private float T;

	private float ConstTime;

	private float count;

	private AudioSource sound;

	public Renderer[] C;
}

/*
 * Runs one guard. Start picks a role from Sit and Talk. Update drives the patrol, the Hp colour
 * fade, death and damage sparks, and FixedUpdate casts a fan of rays to look for the player.
 * isTurn walks the NavMeshAgent toward Pos while the animator's Aim is 0, and Find_Player can
 * point Pos at the player or at a Broke object. Detection progress is the alpha of the player's
 * ui.See colour, which CCTV also raises; count mirrors it, and once it reaches 1 Update stops most
 * of its work.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.AI;

public class AI : MonoBehaviour
{
	private void Start()
	{
		// Reads the inspector Hp before the reset to 1 below; with T starting at 5, any configured
		// Hp up to 2.5 makes the first spark fire as soon as Hp falls to 0.5.
		this.ConstTime = this.Hp * 2f;
		this.T = 5f;
		this.Catch = false;
		this.Walk_Time = 0f;
		this.End_Index = 1;
		this.count = 0f;
		this.Dead = false;
		this.Hp = 1f;
		this.Ani = base.GetComponent<Animator>();
		// Only Talk 0 or 50 shows the real Sit pose; any other Talk forces animator Sit 100, while
		// the field keeps its value for the logic.
		if (this.Talk == 0 || this.Talk == 50)
		{
			this.Ani.SetInteger("Sit", this.Sit);
		}
		else
		{
			this.Ani.SetInteger("Sit", 100);
		}
		this.Ani.SetInteger("Talk", this.Talk);
		if (this.Sit < 50)
		{
			this.Pos = this.EndPos[this.End_Index].position;
			// Only Sit 0 or 4 with Talk 0 keeps the NavMeshAgent, which are the same cases in
			// which Update calls isTurn.
			if (this.Sit != 0 && this.Sit != 4)
			{
				UnityEngine.Object.Destroy(base.GetComponent<NavMeshAgent>());
			}
			else if (this.Talk != 0)
			{
				UnityEngine.Object.Destroy(base.GetComponent<NavMeshAgent>());
			}
			else
			{
				this.Nav = base.GetComponent<NavMeshAgent>();
			}
			if (this.Key_Card)
			{
				this.Card.gameObject.SetActive(true);
			}
			// Twenty-seven world-space ray directions taken from the current facing: one straight
			// ahead, nine fanning right, nine fanning left, and eight tilted up or down. RayCast
			// refreshes them after each sweep.
			this.EndPoint = new List<Vector3>();
			this.EndPoint.Add(base.transform.forward * 100f);
			this.EndPoint.Add((base.transform.right + base.transform.forward * 0.5f) * 400f);
			this.EndPoint.Add((base.transform.right + base.transform.forward * 0.75f) * 400f);
			this.EndPoint.Add((base.transform.right + base.transform.forward * 1f) * 400f);
			this.EndPoint.Add((base.transform.right + base.transform.forward * 1.5f) * 400f);
			this.EndPoint.Add((base.transform.right + base.transform.forward * 2f) * 400f);
			this.EndPoint.Add((base.transform.right + base.transform.forward * 2.5f) * 400f);
			this.EndPoint.Add((base.transform.right + base.transform.forward * 3f) * 400f);
			this.EndPoint.Add((base.transform.right + base.transform.forward * 3.5f) * 400f);
			this.EndPoint.Add((base.transform.right + base.transform.forward * 4f) * 400f);
			this.EndPoint.Add((base.transform.right * -1f + base.transform.forward * 0.5f) * 400f);
			this.EndPoint.Add((base.transform.right * -1f + base.transform.forward * 0.75f) * 400f);
			this.EndPoint.Add((base.transform.right * -1f + base.transform.forward * 1f) * 400f);
			this.EndPoint.Add((base.transform.right * -1f + base.transform.forward * 1.5f) * 400f);
			this.EndPoint.Add((base.transform.right * -1f + base.transform.forward * 2f) * 400f);
			this.EndPoint.Add((base.transform.right * -1f + base.transform.forward * 2.5f) * 400f);
			this.EndPoint.Add((base.transform.right * -1f + base.transform.forward * 3f) * 400f);
			this.EndPoint.Add((base.transform.right * -1f + base.transform.forward * 3.5f) * 400f);
			this.EndPoint.Add((base.transform.right * -1f + base.transform.forward * 4f) * 400f);
			this.EndPoint.Add((base.transform.up * -1f + base.transform.forward * 3f) * 500f);
			this.EndPoint.Add((base.transform.up + base.transform.forward * 8f) * 500f);
			this.EndPoint.Add((base.transform.up * -0.5f - base.transform.right * -0.75f + base.transform.forward * 3f) * 500f);
			this.EndPoint.Add((base.transform.up * -0.5f - base.transform.right * 0.75f + base.transform.forward * 3f) * 500f);
			this.EndPoint.Add((base.transform.up * 0.5f - base.transform.right * 0.75f + base.transform.forward * 8f) * 500f);
			this.EndPoint.Add((base.transform.up * 0.5f - base.transform.right * -0.75f + base.transform.forward * 8f) * 500f);
			this.EndPoint.Add((base.transform.up * -0.75f - base.transform.right * 1f + base.transform.forward * 8f) * 500f);
			this.EndPoint.Add((base.transform.up * -0.75f - base.transform.right * -1f + base.transform.forward * 8f) * 500f);
		}
	}

	private void Update()
	{
		if (this.Sit < 50 && !ChangeView.Pause)
		{
			// A Sit 4 guard with Talk 0 only runs its patrol loop here, so the colour fade and
			// death branch below is never reached for it.
			if (this.Sit == 4 && this.Talk == 0)
			{
				if (!this.Catch)
				{
					this.isTurn();
					return;
				}
			}
			else if (this.count < 1f)
			{
				// Death waits for the fade. The red channel of C must equal Hp exactly, which
				// MoveTowards gives on arrival, and only then is Hp 0 checked; the whole block is
				// skipped once count reaches 1.
				if (this.C.material.GetColor("_BaseColor").r == this.Hp)
				{
					if (this.Hp <= 0f && !this.Dead)
					{
						// The sound object is parented outside this guard so it outlives the
						// Destroy below, and it removes itself after 7 seconds.
						GameObject dead_audio = UnityEngine.Object.Instantiate(this.Audio, base.transform.position, Quaternion.identity, base.transform.parent);
						dead_audio.GetComponent<AudioSource>().Play();
						UnityEngine.Object.Destroy(dead_audio, 7f);
						this.Dead_T.SetActive(true);
						this.Dead = true;
						// The drop is moved under Ammo before the guard is destroyed; the gun
						// appears when Random.Range(0,100) is below 45, a 45% chance.
						if (!this.Key_Card)
						{
							this.gun.parent = this.Ammo;
							if (UnityEngine.Random.Range(0, 100) < 45)
							{
								this.gun.gameObject.SetActive(true);
							}
							else
							{
								UnityEngine.Object.Destroy(this.gun.gameObject);
							}
						}
						else
						{
							this.Card.gameObject.AddComponent<Rigidbody>();
							this.Card.parent = this.Ammo;
						}
						UnityEngine.Object.Destroy(base.gameObject);
					}
				}
				else
				{
					// Fades red toward Hp by 0.03 per frame; going from 1 to 0.75 takes 9 frames.
					this.C.material.SetColor("_BaseColor", new Color(Mathf.MoveTowards(this.C.material.GetColor("_BaseColor").r, this.Hp, 0.03f), this.C.material.GetColor("_BaseColor").g, this.C.material.GetColor("_BaseColor").b, 1f));
				}
				if (this.Sit == 0 && this.Talk == 0 && !this.Dead)
				{
					if (!this.Catch)
					{
						this.isTurn();
					}
					// At Hp 0.5 or less, sparks repeat every (1 + Hp) times 1 to 3 seconds, which
					// is 1.5 to 4.5 s at Hp 0.5; smoke is added at 0.25 or less.
					if (this.Hp <= 0.5f)
					{
						this.T += Time.deltaTime;
						if (this.T >= this.ConstTime)
						{
							this.T = 0f;
							this.ConstTime = (1f + this.Hp) * UnityEngine.Random.Range(1f, 3f);
							this.Spark.Play();
							this.Spark.transform.GetChild(1).GetComponent<AudioSource>().Play();
							if (this.Hp <= 0.25f)
							{
								this.Smoke.Play();
							}
						}
					}
				}
			}
		}
	}

	private void FixedUpdate()
	{
		// Rays are cast only for Sit 0, 1 or 2 with Talk 0, while alive and not Catch; count is
		// not checked here.
		if (this.Sit < 50 && !ChangeView.Pause && this.Hp > 0f && this.Sit < 3 && this.Talk == 0 && !this.Catch)
		{
			this.RayCast();
		}
	}

	/// <summary>
	/// Arrival is a box test of 1.5 units on x and z that ignores height. It calls Nav, so only Sit
	/// 0 or 4 with Talk 0 may reach it.
	/// </summary>
	private void isTurn()
	{
		if (this.Ani.GetInteger("Aim") == 0)
		{
			this.Nav.SetDestination(this.Pos);
			if (base.transform.position.x >= this.Pos.x - allowance && base.transform.position.x <= this.Pos.x + allowance && base.transform.position.z >= this.Pos.z - allowance && base.transform.position.z <= this.Pos.z + allowance)
			{
				this.Walk_Time = 0f;
				// For Sit 0, reaching the current EndPos advances End_Index and wraps to 0;
				// reaching a chase target set by Find_Player sends Pos back to the current EndPos.
				// Either way Aim 1 stops isTurn until Aim is 0 again, as End_Point_Final sets it.
				if (this.Sit < 4)
				{
					if (this.Pos == this.EndPos[this.End_Index].position)
					{
						this.End_Index++;
						if (this.End_Index >= this.EndPos.Length)
						{
							this.End_Index = 0;
						}
						this.Pos = this.EndPos[this.End_Index].position;
						this.Ani.SetInteger("Aim", 1);
						return;
					}
					this.Pos = this.EndPos[this.End_Index].position;
					this.Ani.SetInteger("Aim", 1);
					return;
				}
				else if (this.Pos == this.EndPos[1].position)
				{
					if (this.Ani.GetInteger("Sit") != 1)
					{
						this.Ani.SetInteger("Sit", 1);
						return;
					}
					this.C.material.SetColor("_BaseColor", new Color(Mathf.MoveTowards(this.C.material.GetColor("_BaseColor").r, 1f, 0.03f), Mathf.MoveTowards(this.C.material.GetColor("_BaseColor").g, 0f, 0.03f), Mathf.MoveTowards(this.C.material.GetColor("_BaseColor").b, 0f, 0.03f)));
					base.transform.position = this.EndPos[1].position;
					base.transform.forward = this.EndPos[1].forward * -1f;
					if (this.C.material.GetColor("_BaseColor") == Color.red)
					{
						this.Pos = this.EndPos[2].position;
						this.Ani.SetInteger("Sit", 5);
						return;
					}
				}
				else if (this.Pos == this.EndPos[2].position)
				{
					// At EndPos[2] it turns blue again and is teleported to EndPos[0], then walks
					// back to EndPos[1], so this loop needs three EndPos entries.
					this.C.material.SetColor("_BaseColor", new Color(0f, 0f, 1f));
					this.Pos = this.EndPos[1].position;
					base.transform.position = this.EndPos[0].position;
				}
				return;
			}
			// A footstep from A[0] or A[1] plays every 0.625 s of walking, so A needs at least two
			// sources.
			this.Walk_Time += Time.deltaTime;
			if (this.Walk_Time >= 0.625f)
			{
				this.A[UnityEngine.Random.Range(0, 2)].Play();
				this.Walk_Time = 0f;
			}
		}
	}

	/// <summary>
	/// Casts each direction up to 400 units from Point_Pos_2, and also from Point_Pos for Sit 0,
	/// passing through the CCTV_Glass layer.
	/// </summary>
	private void RayCast()
	{
		int layerMask = 1 << LayerMask.NameToLayer("CCTV_Glass");
		layerMask = ~layerMask;
		for (int i = 0; i < this.EndPoint.Count; i++)
		{
			RaycastHit raycastHit;
			if (this.Sit == 0 && Physics.Raycast(this.Point_Pos.position, this.EndPoint[i], out raycastHit, 400f, layerMask) && raycastHit.collider != null)
			{
				this.Find_Player(raycastHit);
			}
			if (Physics.Raycast(this.Point_Pos_2.position, this.EndPoint[i], out raycastHit, 400f, layerMask) && raycastHit.collider != null)
			{
				this.Find_Player(raycastHit);
			}
		}
		// The directions are refreshed after casting, so each step casts along the facing from the
		// previous step.
		this.EndPoint[0] = base.transform.forward * 400f;
		this.EndPoint[1] = (base.transform.right + base.transform.forward * 0.5f) * 400f;
		this.EndPoint[2] = (base.transform.right + base.transform.forward * 0.75f) * 400f;
		this.EndPoint[3] = (base.transform.right + base.transform.forward * 1f) * 400f;
		this.EndPoint[4] = (base.transform.right + base.transform.forward * 1.5f) * 400f;
		this.EndPoint[5] = (base.transform.right + base.transform.forward * 2f) * 400f;
		this.EndPoint[6] = (base.transform.right + base.transform.forward * 2.5f) * 400f;
		this.EndPoint[7] = (base.transform.right + base.transform.forward * 3f) * 400f;
		this.EndPoint[8] = (base.transform.right + base.transform.forward * 3.5f) * 400f;
		this.EndPoint[9] = (base.transform.right + base.transform.forward * 4f) * 400f;
		this.EndPoint[10] = (base.transform.right * -1f + base.transform.forward * 0.5f) * 400f;
		this.EndPoint[11] = (base.transform.right * -1f + base.transform.forward * 0.75f) * 400f;
		this.EndPoint[12] = (base.transform.right * -1f + base.transform.forward * 1f) * 400f;
		this.EndPoint[13] = (base.transform.right * -1f + base.transform.forward * 1.5f) * 400f;
		this.EndPoint[14] = (base.transform.right * -1f + base.transform.forward * 2f) * 400f;
		this.EndPoint[15] = (base.transform.right * -1f + base.transform.forward * 2.5f) * 400f;
		this.EndPoint[16] = (base.transform.right * -1f + base.transform.forward * 3f) * 400f;
		this.EndPoint[17] = (base.transform.right * -1f + base.transform.forward * 3.5f) * 400f;
		this.EndPoint[18] = (base.transform.right * -1f + base.transform.forward * 4f) * 400f;
		this.EndPoint[19] = (base.transform.up * -1f + base.transform.forward * 3f) * 500f;
		this.EndPoint[20] = (base.transform.up + base.transform.forward * 8f) * 500f;
		this.EndPoint[21] = (base.transform.up * -0.5f - base.transform.right * -0.75f + base.transform.forward * 3f) * 500f;
		this.EndPoint[22] = (base.transform.up * -0.5f - base.transform.right * 0.75f + base.transform.forward * 3f) * 500f;
		this.EndPoint[23] = (base.transform.up * 0.5f - base.transform.right * 0.75f + base.transform.forward * 8f) * 500f;
		this.EndPoint[24] = (base.transform.up * 0.5f - base.transform.right * -0.75f + base.transform.forward * 8f) * 500f;
		this.EndPoint[25] = (base.transform.up * -0.75f - base.transform.right * 1f + base.transform.forward * 8f) * 500f;
		this.EndPoint[26] = (base.transform.up * -0.75f - base.transform.right * -1f + base.transform.forward * 8f) * 500f;
	}

	/// <summary>
	/// Each player hit adds 0.01 to the shared See alpha, so several rays in one step add up: 5
	/// hits per step take it from 0 to 0.6 in 12 steps. At 0.6 the guard faces the player and takes
	/// the player's position as Pos; at 1 it sets Aim 2 and marks the player Dead.
	/// </summary>
	private void Find_Player(RaycastHit Hit)
	{
		if (Hit.transform.gameObject.name == "Player" && Hit.transform.gameObject.tag == "Player")
		{
			Color color = Hit.transform.GetComponent<Player>().ui.See.color;
			color.a = Mathf.MoveTowards(color.a, 1f, 0.01f);
			Hit.transform.GetComponent<Player>().ui.See.color = color;
			this.count = Hit.transform.GetComponent<Player>().ui.See.color.a;
			if (this.count >= 0.6f)
			{
				Vector3 direction = Hit.transform.position - base.transform.position;
				direction.Normalize();
				base.transform.rotation = Quaternion.LookRotation(direction);
				this.Pos = Hit.transform.position;
			}
			if (this.count >= 1f)
			{
				this.Ani.SetInteger("Aim", 2);
				if (this.Sit == 0)
				{
					this.Nav.enabled = false;
				}
				// Only the first watcher to finish sets Dead_Pos, at its own x and z and 3.6 below
				// the main camera.
				if (Hit.transform.GetComponent<Player>().Dead == 0)
				{
					Hit.transform.GetComponent<Player>().Dead = 1;
					Hit.transform.GetComponent<Player>().Dead_Pos = new Vector3(base.transform.position.x, Camera.main.transform.position.y - 3.6f, base.transform.position.z);
				}
			}
		}
		if (Hit.transform.gameObject.tag == "Broke")
		{
			Vector3 direction = Hit.transform.position - base.transform.position;
			direction.Normalize();
			base.transform.rotation = Quaternion.LookRotation(direction);
			this.Pos = Hit.transform.position;
		}
	}

	public void End_Point_Final()
	{
		this.Ani.SetInteger("Aim", 0);
	}

	private void Shot()
	{
		this.A[0].Play();
	}

	public GameObject Audio;

	[HideInInspector]
	public NavMeshAgent Nav;

	public Transform[] EndPos;

	private int End_Index;

	/// <summary>
	/// Destination; it is compared by exact equality with EndPos positions to tell which patrol leg
	/// is running.
	/// </summary>
	private Vector3 Pos;

	[HideInInspector]
	public Animator Ani;

	public Transform Point_Pos;

	public Transform Point_Pos_2;

	public Renderer C;

	[HideInInspector]
	public bool Dead;

	private const float allowance = 1.5f;

	public float Hp;

	public GameObject Dead_T;

	private List<Vector3> EndPoint;

	/// <summary>
	/// Role code: 0 patrols and casts from both points, 1 and 2 stand and cast from Point_Pos_2,
	/// and 4 runs the EndPos[1]/[2] loop; 50 or more is inert.
	/// </summary>
	public int Sit;

	public int Talk;

	public bool Key_Card;

	private float count;

	public Transform Ammo;

	public Transform gun;

	private float T;

	private float ConstTime;

	public ParticleSystem Spark;

	public ParticleSystem Smoke;

	public bool Catch;

	public Transform Card;

	public AudioSource[] A;

	private float Walk_Time;
}

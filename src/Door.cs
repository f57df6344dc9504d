/*
 * Controls a door. An Up door only shows the next stage number from the Finish-tagged Player_Map.
 * Other doors open on a layer 14 trigger when neither Locked nor Need_Key is set, and close after
 * 7 seconds. Both lock renderers glow red while locked and green once cleared.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
	private void Start()
	{
		// Key keeps the starting Need_Key, so a key door locks again each time it closes.
		this.Key = this.Need_Key;
		this.T = 0f;
		this.Ani = base.GetComponent<Animator>();
		if (!this.Up)
		{
			if (!this.Locked && !this.Need_Key)
			{
				return;
			}
			this.Locked_Color.material.SetColor("_EmissionColor", Color.red);
			this.other_Locked_Color.material.SetColor("_EmissionColor", Color.red);
			return;
		}
		else
		{
			this.map = GameObject.FindGameObjectWithTag("Finish").GetComponent<Player_Map>();
			this.A.Play();
		}
	}

	private void Update()
	{
		if (this.Up)
		{
			this.Stage.text = (this.map.Stage + 1).ToString();
			return;
		}
		// Turns green only from red, so clearing Locked and Need_Key elsewhere is picked up once
		// per lock.
		if (!this.Locked && !this.Need_Key && this.Locked_Color.material.GetColor("_EmissionColor") == Color.red)
		{
			this.Locked_Color.material.SetColor("_EmissionColor", Color.green);
			this.other_Locked_Color.material.SetColor("_EmissionColor", Color.green);
		}
		if (!this.Ani.GetBool("Open"))
		{
			return;
		}
		this.T += Time.deltaTime;
		if (this.T < 7f)
		{
			return;
		}
		this.T = 0f;
		this.Ani.SetBool("Open", false);
		this.A.Play();
		if (this.Key)
		{
			this.Need_Key = true;
			this.Locked_Color.material.SetColor("_EmissionColor", Color.red);
			this.other_Locked_Color.material.SetColor("_EmissionColor", Color.red);
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (!this.Up && !this.Locked && !this.Need_Key && other.gameObject.layer == 14 && !this.Ani.GetBool("Open"))
		{
			this.Ani.SetBool("Open", true);
			this.A.Play();
			this.T = 0f;
		}
	}

	private Animator Ani;

	private float T;

	public bool Locked;

	public Renderer Locked_Color;

	public Renderer other_Locked_Color;

	public bool Up;

	public TextMesh Stage;

	public Player_Map map;

	public bool Need_Key;

	public AudioSource A;

	private bool Key;
}

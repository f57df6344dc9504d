/*
 * Places this object at T, copies C's _BaseColor into its own material and adds a Rigidbody;
 * Alpha_Sync then removes it.
 */
using UnityEngine;

public class Dead_AI : MonoBehaviour
{
	private void Start()
	{
		this.As = base.GetComponent<Alpha_Sync>();
		base.transform.position = this.T.position;
		this.As.R = base.GetComponent<Renderer>();
		this.As.R.material.SetColor("Color_37E1C2E", this.C.material.GetColor("_BaseColor"));
		base.gameObject.AddComponent<Rigidbody>();
	}

	public Transform T;

	public Renderer C;

	private Alpha_Sync As;
}

/*
 * Takes 1 Hp from the linked AI for an Enemy_Head tag, and 0.25 otherwise.
 */
using UnityEngine;

public class Auto_Hp : MonoBehaviour
{
	public void Sync_Hp()
	{
		if (this.Hp.Hp > 0f)
		{
			if (base.transform.tag == "Enemy_Head")
			{
				this.Hp.Hp -= 1f;
				return;
			}
			this.Hp.Hp -= 0.25f;
			return;
		}
		else
		{
			this.Hp.Hp = 0f;
		}
	}

	public AI Hp;
}

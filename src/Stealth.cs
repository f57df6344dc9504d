using UnityEngine;

public class Stealth : MonoBehaviour
{
    public bool Kill;
    public Transform Enemy_Pos;
    Animator Ani;
    public ParticleSystem P;
    // Start is called before the first frame update
    void Start()
    {
        Ani = GetComponent<Animator>();
    }
    /// <summary>
    /// n selects the takedown animation through the "Stealth" animator integer.
    /// </summary>
    public void Stealth_Kill(int n)
    {
        Kill = true;
        Ani.SetInteger("Stealth", n);
    }
}

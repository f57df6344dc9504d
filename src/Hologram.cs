/*
 * Passes the inspector value n to the Animator's integer parameter "n" once at start.
 */
using UnityEngine;

public class Hologram : MonoBehaviour
{
    public int n;
    private Animator Ani;
    void Start()
    {
        Ani = GetComponent<Animator>();
        Ani.SetInteger("n", n);
    }

    void Update()
    {
        
    }
}

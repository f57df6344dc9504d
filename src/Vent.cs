/*
 * Add attaches Alpha_Sync components to this object and to its first child.
 */
using UnityEngine;

public class Vent : MonoBehaviour
{
    private Animator Ani;
    void Start()
    {
        Ani = GetComponent<Animator>();    
    }

    public void Add()
    {
        gameObject.AddComponent<Alpha_Sync>();
        transform.GetChild(0).gameObject.AddComponent<Alpha_Sync>();
    }
}

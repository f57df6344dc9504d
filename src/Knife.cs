/*
 * Flies a knife toward Target_Pos once other code clears Done, then destroys it seven seconds
 * after it arrives.
 */
using UnityEngine;

public class Knife : MonoBehaviour
{
    [HideInInspector] public Vector3 Target_Pos;
    [HideInInspector] public Vector3 Rot;

    [HideInInspector] public bool Done = true;
    float Rand;

    // Update is called once per frame
    void Update()
    {
        if (!Done)
        {
            if (this.transform.position != Target_Pos)
            {
                // Moves 4 units per frame, not scaled by time, and lands exactly on Target_Pos so
                // the equality check ends.
                this.transform.position = Vector3.MoveTowards(this.transform.position, Target_Pos, 4f);
            }
            else
            {
                Destroy(gameObject, 7f);
                Done = true;
            }
        }
    }
}

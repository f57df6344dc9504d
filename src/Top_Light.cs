/*
 * Makes a light flicker while Off is set. Update alternately blacks out and restores the
 * renderer's emission and base colours, and for non-Top lights the child Light's colour too, with
 * each interval 0.1 seconds shorter than the last. When the interval reaches zero, the saved
 * colours are restored and the flag and timers reset, so the flicker can be triggered again.
 */
using UnityEngine;

public class Top_Light : MonoBehaviour
{
    private Renderer C;
    public bool Off;
    private float T, Limit_T;
    private bool Change;
    private Color now_EM_Color, now_Color, Light_Color;
    public bool Top;
    Light Lamp;

    void Start()
    {
        C = GetComponent<Renderer>();
        Limit_T = 0.7f;
        // T starts at the limit, so the first blackout happens on the first frame after Off is
        // set.
        T = Limit_T;
        Change = false;
        now_EM_Color = C.material.GetColor("_EmissionColor");
        now_Color = C.material.GetColor("_BaseColor");
        if (!Top)
        {
            Lamp = transform.GetChild(0).GetComponent<Light>();
            Light_Color = Lamp.color;
        }
    }

    void Update()
    {
        if(Off)
        {
            // With limits falling from 0.7 in steps of 0.1, about seven toggles happen before this
            // reset.
            if(Limit_T <= 0)
            {
                C.material.SetColor("_EmissionColor", now_EM_Color);
                C.material.SetColor("_BaseColor", now_Color);
                if(!Top)
                {
                    Lamp.color = Light_Color;
                }
                T = Limit_T = 0.7f;
                Off = false;
                Change = false;
                return;
            }
            T += Time.deltaTime;

            if(T >= Limit_T)
            {
                T = 0;
                Limit_T -= 0.1f;
                if(!Change)
                {
                    C.material.SetColor("_EmissionColor", Color.black);
                    C.material.SetColor("_BaseColor", Color.black);
                    if(!Top)
                    {
                        Lamp.color = Color.black;
                    }
                }
                else
                {
                    C.material.SetColor("_EmissionColor", now_EM_Color);
                    C.material.SetColor("_BaseColor", now_Color);
                    if(!Top)
                    {
                        Lamp.color = Light_Color;
                    }
                }
                Change = !Change;
            }
        }
    }
}

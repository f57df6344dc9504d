/*
 * Static flags shared between scripts; Gun skips all shot processing while Pause is true.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public static class ChangeView
{
    public static bool Drone = false;
    public static float DroneHp = 1;
    public static int Change = 0;
    public static bool Pause = false;
}

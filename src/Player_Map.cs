/*
 * Moves the player between stages kept as children of StartPos, where Stage -1 means none is
 * active yet. It also reports a gunshot in stage 2 that first raises the alarm.
 */
using UnityEngine;

public class Player_Map : MonoBehaviour
{
    public Transform Player;
    public Transform StartPos;
    public int Stage;
    public int Up;
    public Alarm Ala;

    void Start()
    {
        Up = 2;
        Stage = -1;
    }

    void Update()
    {

    }
    public void Stage_Up()
    {
        // Up works as a latch: only 2 allows a step. A step sets Up to 3 and the last stage sets
        // it to 4, so nothing further happens until Up is 2 again. With three stages, successive
        // allowed calls take Stage from -1 to 0, 1 and 2, then set Up to 4.
        if (Up == 2)
        {
            if (Stage == StartPos.childCount - 1)
            {
                Up = 4;
            }else{
                Up = 3;
                if (Stage > -1)
                {
                    StartPos.GetChild(Stage).gameObject.SetActive(false);
                }
                Stage++;
                StartPos.GetChild(Stage).gameObject.SetActive(true);
                // The spawn point is child 0 of the stage's fourth child, and the player takes
                // both its position and its rotation.
                Player.position = StartPos.GetChild(Stage).GetChild(3).GetChild(0).position;
                Player.rotation = StartPos.GetChild(Stage).GetChild(3).GetChild(0).rotation;
            }
        }
    }
    public bool Check_Fire(bool Gun){
        // Returns true only on the mouse-release frame with Gun set, in stage 2, and while no
        // alert is raised yet, so the alarm starts once.
        if (Input.GetMouseButtonUp(0) & Gun)
        {
            if(!Ala.Alert && Stage == 2){
                Ala.Alert = true;
                Ala.Sound.Play();
                return true;
            }
        }
        return false;
    }
}

/*
 * Relays a weapon change call to the assigned Player_UI's Change_Layer.
 */
using UnityEngine;

public class Anything : MonoBehaviour
{
    public Player_UI ui;

    public void Weapon_Change()
    {
        ui.Change_Layer();
    }
}

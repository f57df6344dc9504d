/*
 * Drives the first-person player each frame: reads input, moves a Rigidbody, raycasts for
 * interactions, and runs several small state machines kept in integers and static flags. Update
 * handles input, UI fades and the death, stage and drone-view states. FixedUpdate applies movement
 * and the interaction raycast using mouse deltas that Update has summed. The public methods with
 * no caller in this class (reload, stealth, drone and loading steps) each do one step of a longer
 * action, and the fields they share, such as isReload, ai and Object, tie those steps together.
 * Map.Up, ChangeView.Change and Dead act as shared phase counters, and most branches check them
 * before doing anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;

/// <summary>
/// Input is ignored until Player_UI.Loading_done is set, while ending.End is true, while
/// ChangeView.Pause is true, or while Dead is non-zero.
/// </summary>
public class Player : MonoBehaviour
{
    public Sound Audio;
    public Player_UI ui;
    public Player_Map Map;
    [HideInInspector]
    public Stealth Kill;
    public Image Panel;
    public Transform Offset;
    public GameObject[] Ori_Obj;
    public GameObject DronePanel; 
    public Camera DroneCam;
    public Camera PlayerCam;
    public Transform[] DroneObj;
    public GameObject Knife;
    public GameObject Pistol;
    public GameObject Magazine_Ori;
    public GameObject Magazine_Parent;
    public GameObject Magazine_Parent_Before;
    public GameObject Magazine_Trash_Can;
    /// <summary>
    /// 0 alive and playable, 1 turning toward Dead_Pos while the death animation plays, 2 fading to
    /// the result scene, 3 after that scene load has been requested.
    /// </summary>
    [HideInInspector] public int Dead;
    /// <summary>
    /// World point the player turns toward in death state 1, taken from Map.Ala when Map.Check_Fire
    /// reports true.
    /// </summary>
    [HideInInspector] public Vector3 Dead_Pos;
    public Ending ending;
    private Animator Ani;
    private Rigidbody R;
    private float Speed;
    /// <summary>
    /// Shot is true for 0.2 s after a shot and blocks another shot or a manual reload; isReload
    /// stays true from ValueReload until SetParent.
    /// </summary>
    private bool Shot, isReload, Has_Key;
    /// <summary>
    /// The one item being picked up; Get_Gun and Get_Key only start a pickup while it is null, and
    /// Destroy_Ammo clears it.
    /// </summary>
    private Transform Object;
    /// <summary>
    /// Move_Time counts toward Run_Time, the footstep interval (0.75 s walking, 0.45 s running, 1.0
    /// s crouched or reloading); Effect_Time counts toward the 8 s low-power warning.
    /// </summary>
    private float Move_Time, Run_Time, Effect_Time;
    // Mouse movement summed over frames until the next physics step turns the player and the view.
    private float Mouse_X, Mouse_Y;
    /// <summary>
    /// The enemy caught by the current takedown; set in Stealth_Kill and cleared in Stealth_Dead,
    /// so Stealth_Hp and Stealth_Ai_Ani need it to be set.
    /// </summary>
    [HideInInspector] public AI ai;
    private PostProcessVolume Vol;

    /// <summary>
    /// True only when none of W, A, S, D is held; arrow keys feeding the same axes do not count.
    /// </summary>
    private bool NotMove()
    {
        return !Input.GetKey(KeyCode.W) && 
        !Input.GetKey(KeyCode.S) &&
        !Input.GetKey(KeyCode.D) && 
        !Input.GetKey(KeyCode.A);
    }

    /// <summary>
    /// Stage() runs Map.Stage_Up once before the mission text is chosen from Map.Stage. The
    /// footstep and warning timers start at or above their thresholds, so the first step sound and
    /// the first low-power warning play at once.
    /// </summary>
    private void Start()
    {
        ui.SetText();
        Stage();
        Object = null;
        ui.Set_Mission(Map.Stage);
        Dead = 0;
        Shot = isReload = Has_Key = false;
        R = GetComponent<Rigidbody>();
        Ani = GetComponent<Animator>();
        Kill = GetComponent<Stealth>();
        Speed = 25.0f;
        Move_Time = 2.0f;
        Run_Time = 0.75f;
        Effect_Time = 8.0f;
        ai = null;
        // The vignette used for the crouch effect is read from the main camera's volume, not the
        // drone camera's.
        Vol = Camera.main.GetComponent<PostProcessVolume>();
    }

    private void Update()
    {
        // Set_End turns the animator off, and it comes back on only while no stage transition is
        // running.
        if(Map.Up == 0 && !Ani.enabled)
        {
            Ani.enabled = true;
        }
        Ani.SetBool("Load", Player_UI.Loading_done);
        // Summed rather than assigned so that mouse motion from every frame between two physics
        // steps is kept.
        Mouse_X += Input.GetAxis("Mouse X");
        Mouse_Y += Input.GetAxis("Mouse Y");
        if(!ending.End && !ChangeView.Pause)
        {
            if (Dead == 0)
            {
                Cursor.visible = false;
                Cursor.lockState = CursorLockMode.Locked;
                ChangeViewLoading();
                if(ChangeView.Change == 0 && !ChangeView.Drone)
                {
                    Stage_Up();
                    if(!Kill.Kill && Player_UI.Loading_done)
                    {
                        Sound_Move();
                        Weapon();
                        if(!Ani.GetBool("Crouch"))
                        {
                            // Standing eases the vignette down to 0.4 by 0.01 a frame, and
                            // crouching raises it to 0.6 at the same rate, so a full change takes
                            // about 20 frames.
                            if(Vol.profile.GetSetting<Vignette>().intensity.value > 0.4f)
                            {
                                Vol.profile.GetSetting<Vignette>().intensity.value = 
                                Mathf.MoveTowards(Vol.profile.GetSetting<Vignette>().intensity.value, 0.4f, 0.01f);
                            }
                            Run();
                            if(Pistol.activeInHierarchy)
                            {
                                Shooting();
                                SetReload();
                            }
                            ChargeDrone();
                            Recovery();
                        }
                        else
                        {
                            if(Vol.profile.GetSetting<Vignette>().intensity.value < 0.6f)
                            {
                                Vol.profile.GetSetting<Vignette>().intensity.value = 
                                Mathf.MoveTowards(Vol.profile.GetSetting<Vignette>().intensity.value, 0.6f, 0.01f);
                            }
                        }
                        // Crouch also fades the aim marks, so it runs whether crouched or not, but
                        // only outside stage transitions.
                        if(Map.Up == 0) Crouch();
                    }
                }
                Low_Dead();
            }
            else if(Dead == 1)
            {
                // Death state 1 keeps turning 3% of the remaining angle per frame toward Dead_Pos.
                // The Dead trigger is set only while the current clip is not Dead, which stops it
                // retriggering, and the velocity is stopped at the same time.
                Vector3 Dir = Dead_Pos - transform.position;
                Dir.Normalize();
                Quaternion Rot = Quaternion.LookRotation(Dir);
                transform.rotation = Quaternion.Lerp(transform.rotation, Rot, 0.03f);
                if(Ani.GetCurrentAnimatorClipInfo(0)[0].clip.name != "Dead")
                {
                    Ani.SetTrigger("Dead");
                    R.velocity = Vector3.zero;
                }
            }
            else
            {
                Dead_Fade();
            }
        }
    }

    /// <summary>
    /// Move and Cast need the same conditions as Update's playable branch, so physics does nothing
    /// during loading, drone view, pause, death or the ending.
    /// </summary>
    private void FixedUpdate()
    {
        if (!ending.End && Player_UI.Loading_done && Dead == 0 && ChangeView.Change == 0 && !ChangeView.Drone && !ChangeView.Pause)
        {
            if(!Kill.Kill)
            {
                Move();
            }
            Cast();
        }
        // Reset on every physics step, even when nothing moved, so mouse motion made during a
        // pause or drone view is dropped instead of turning the player later.
        Mouse_X = Mouse_Y = 0;
    }

    private void Low_Dead()
    {
        if(ui.Player_Hp <= 0) End_2();
    }

    /// <summary>
    /// Flips both weapons, so exactly one stays active if exactly one was active before; the
    /// animator's Knife flag follows the new state.
    /// </summary>
    private void Change_Weapon()
    {
        Knife.SetActive(!Knife.activeInHierarchy);
        Pistol.SetActive(!Pistol.activeInHierarchy);
        Ani.SetBool("Knife", Knife.activeInHierarchy);
    }

    private void Weapon()
    {
        // V is ignored while the Change clip is already playing, so holding or repeating the key
        // cannot restart the swap.
        if(Input.GetKeyUp(KeyCode.V) && Ani.GetCurrentAnimatorClipInfo(0)[0].clip.name != "Change")
        {
            Ani.SetTrigger("Change");
            ui.Change_Weapon();
        }
    }

    private void Sound_Move()
    {
        if(Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.D))
        {
            Move_Time += Time.deltaTime;
            if(Move_Time >= Run_Time)
            {
                Move_Time = 0;
                Audio.PLAY_SOUND(Sound.E_Sound.WALK);
            }
        }
        else{
            // Resetting to 2.0, above every Run_Time value, makes the first footstep of the next
            // walk play at once.
            if(Move_Time != 2.0f) Move_Time = 2.0f;
        }
        // At or below 0.15 HP the warning repeats every 8 s of frame time.
        if(ui.Player_Hp <= 0.15f)
        {
            Effect_Time += Time.deltaTime;
            if(Effect_Time >= 8.0f)
            {
                Effect_Time = 0;
                Audio.PLAY_SOUND(Sound.E_Sound.LOW_POWER); 
            }
        }
    }
    private void Cast()
    {
        RaycastHit Hit;
        // The mask drops only the Player layer. For example, if Player were layer 8, 1 << 8 is 256
        // and its inverse keeps every other layer, so the ray cannot hit the player's own
        // collider.
        int Mask = 1 << LayerMask.NameToLayer("Player"); 
        Mask = ~Mask;
        if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out Hit, 20.0f, Mask))
        {
            Debug.DrawRay(Camera.main.transform.position, Camera.main.transform.forward * 20.0f, Color.red);
            if(Hit.collider != null)
            {
                // Each handler checks its own tag and key, so only the one matching the hit object
                // does anything; the order decides which runs first on the same E release.
                Going_Up(Hit.transform.gameObject);
                Get_Gun(Hit);
                Open_Vent(Hit);
                Get_Key(Hit);
                Set_Key(Hit);
                Set_End(Hit);
                Stealth_Kill(Hit);
                // Objects with these tags, or on takedown layer 18, show the prompt. The text
                // depends on whether a key card is held and on the equipped weapon, and it is
                // assigned only when it differs, so the Text is not marked changed every frame.
                if(Hit.transform.gameObject.tag == "Ammo" || Hit.transform.gameObject.tag == "Up" || Hit.transform.gameObject.tag == "Vent"
                 || Hit.transform.gameObject.tag == "Card" || Hit.transform.gameObject.tag == "Key" || Hit.transform.gameObject.tag == "Ending"
                  || Hit.transform.gameObject.layer == 18)
                {
                    if(!Has_Key)
                    {
                        if(Hit.transform.gameObject.tag == "Key")
                        {
                            if(ui.Press_E.text != "Need KeyCard") ui.Press_E.text = "Need KeyCard";
                        }
                        else if(Knife.activeInHierarchy && Hit.transform.gameObject.layer == 18)
                        {
                            if(ui.Press_E.text != "On Target") ui.Press_E.text = "On Target";
                        }
                        else{
                            if(ui.Press_E.text != "Press E") ui.Press_E.text = "Press E";
                        }
                    }
                    else
                    {
                        if(Knife.activeInHierarchy && Hit.transform.gameObject.layer == 18)
                        {
                            if(ui.Press_E.text != "On Target") ui.Press_E.text = "On Target";
                        }
                        else{
                            if(ui.Press_E.text != "Press E") ui.Press_E.text = "Press E";
                        }
                    }
                    // The prompt fades in or out by 0.1 alpha per physics step, so it takes ten
                    // steps from hidden to fully shown.
                    if(ui.Press_E.color.a < 1.0f)
                    {
                        ui.Press_E.color = new Color(ui.Press_E.color.r, ui.Press_E.color.g, ui.Press_E.color.b,
                         Mathf.MoveTowards(ui.Press_E.color.a, 1.0f, 0.1f));
                    }
                }
                else
                {
                    if(ui.Press_E.color.a > 0.0f)
                    {
                        ui.Press_E.color = new Color(ui.Press_E.color.r, ui.Press_E.color.g, ui.Press_E.color.b,
                         Mathf.MoveTowards(ui.Press_E.color.a, 0.0f, 0.1f));
                    }
                }
            }
        }
        else
        {
            if(ui.Press_E.color.a > 0.0f)
            {
                ui.Press_E.color = new Color(ui.Press_E.color.r, ui.Press_E.color.g, ui.Press_E.color.b,
                 Mathf.MoveTowards(ui.Press_E.color.a, 0.0f, 0.1f));
            }
        }
    }

    private void Run()
    {
        // Speed and step interval go back to walking values both on shift release and whenever no
        // movement key is held. If the player stops while holding shift and then moves again, they
        // walk until shift is pressed again.
        if(gameObject.activeInHierarchy && !isReload)
        {
            if(Input.GetKeyDown(KeyCode.LeftShift))
            {
                Speed = 50.0f;
                Ani.SetBool("Run", true);
                Run_Time = 0.45f;
            }
            if(Input.GetKeyUp(KeyCode.LeftShift))
            {
                Speed = 25.0f;
                Run_Time = 0.75f;
                Ani.SetBool("Run", false);
            }
            if(NotMove())
            {
                Speed = 25.0f;
                Run_Time = 0.75f;
                Ani.SetBool("Run", false);
            }
        }
    }

    private void Going_Up(GameObject other)
    {
        // Only allowed while Map.Up is 0, so one press starts one stage change. The door's
        // animator and Door sit three parents above the object that was hit.
        if(Input.GetKeyUp(KeyCode.E) && other.tag == "Up" && Map.Up == 0)
        {
            Ani.SetTrigger("Click");
            other.transform.parent.parent.parent.GetComponent<Animator>().SetBool("Done", 
            !other.transform.parent.parent.parent.GetComponent<Animator>().GetBool("Done"));
            other.transform.parent.parent.parent.GetComponent<Door>().A.Play();
            Audio.PLAY_SOUND(Sound.E_Sound.PICK);
            // Map.Up = 1 makes Stage_Up fade the panel to black on later frames.
            Map.Up = 1;
        }
    }

    private void Stealth_Kill(RaycastHit Hit)
    {
        // E works with either weapon, and a left click also works with the knife. The argument to
        // Kill.Stealth_Kill is 2 for the pistol and 1 for the knife, and Stealth_Dead passes 0 to
        // end it.
        if(Input.GetKeyUp(KeyCode.E) || (Knife.activeInHierarchy && Input.GetMouseButtonDown(0)))
        {
            if(Hit.transform.gameObject.layer == 18  && !Kill.Kill)
            {
                // The enemy is parented to Kill.Enemy_Pos and snapped to it, and its navigation is
                // switched off. The player's Rigidbody becomes kinematic so neither body is pushed
                // while the takedown plays.
                ai = Hit.transform.GetComponent<AI>();
                Hit.transform.parent = Kill.Enemy_Pos;
                ai.transform.position = Kill.Enemy_Pos.position;
                ai.transform.localRotation = Quaternion.identity;
                ai.Catch = true;
                if(ai.Nav != null) ai.Nav.enabled = false;
                R.isKinematic = true;
                if(Pistol.activeInHierarchy)
                {
                    Kill.Stealth_Kill(2);
                }      
                else
                {
                    Kill.Stealth_Kill(1);
                }
            }
        }
    }

    public void Start_Stealth()
    {
        Kill.P.Play();
        Kill.P.transform.GetChild(1).GetComponent<AudioSource>().Play();
    }

    public void Stealth_Hp()
    {
        ai.Hp = 0;
    }
    
    public void Stealth_Ai_Ani()
    {
        ai.Ani.SetInteger("Stealth", Ani.GetInteger("Stealth"));
    }

    /// <summary>
    /// Undoes Stealth_Kill: the takedown mode goes back to 0, physics resumes and any pending
    /// health recovery is applied before ai is cleared.
    /// </summary>
    public void Stealth_Dead()
    {
        Kill.Stealth_Kill(0);
        Kill.Kill = false;
        R.isKinematic = false;
        Recovery();
        ai = null;
    }

    public void Stage()
    {
        Map.Stage_Up();
    }

    private void ChangeDrone()
    {
        if(Input.GetKeyUp(KeyCode.Q) && Ani.GetInteger("Drone") == 0)
        {
            Ani.SetBool("Run", false);
            Speed = 25.0f;
            Ani.SetInteger("Drone", 1);
        }
    }

    /// <summary>
    /// Map.Up phases handled here: 1 fades the panel to black at 0.02 a frame (about 50 frames) and
    /// then moves to 2 with new music, mission and health; 3 fades back to clear and returns to 0;
    /// 4 fades to black and loads the result scene. This class moves 1 to 2 and 3 to 0 only.
    /// </summary>
    private void Stage_Up()
    {
        Map.Stage_Up();
        if(Map.Up == 1)
        {
            Panel.color = new Color(Panel.color.r, Panel.color.g, Panel.color.b, Mathf.MoveTowards(Panel.color.a, 1.0f, 0.02f));
            if(Panel.color.a >= 1.0f)
            {
                Map.Up = 2;
                Audio.PLAY_BACKGROUND_MUSIC(Map.Stage+1);
                // Mission text stops changing after stage 6, and leaving the fade at that stage
                // shows the ending box.
                if(Map.Stage < 6) ui.Set_Mission(Map.Stage+1);
                Has_Key = false;
                ui.Recovery_Hp();
            }
        }
        else if(Map.Up == 3)
        {
            Panel.color = new Color(Panel.color.r, Panel.color.g, Panel.color.b, Mathf.MoveTowards(Panel.color.a, 0.0f, 0.02f));
            if(Panel.color.a <= 0.0f)
            {
                Map.Up = 0;
                if(Map.Stage == 6)
                {
                    ending.Box.gameObject.SetActive(true);
                }
            }
        }
        else if(Map.Up == 4)
        {
            Panel.color = new Color(Panel.color.r, Panel.color.g, Panel.color.b, Mathf.MoveTowards(Panel.color.a, 1.0f, 0.02f));
            if(Panel.color.a >= 1.0f)
            {
                Cursor.visible = false;
                Cursor.lockState = CursorLockMode.Locked;
                SceneManager.LoadScene("ResultScene");
            }
        }
        // Checked every playable frame. A true result from Map.Check_Fire with the pistol state
        // starts death state 1 facing Map.Ala.
        if(Map.Check_Fire(Pistol.activeInHierarchy))
        {
            Dead_Pos = Map.Ala.transform.position;
            Dead = 1;
        }
    }

    private void Dead_Fade()
    {
        Panel.color = new Color(Panel.color.r, Panel.color.g, Panel.color.b, Mathf.MoveTowards(Panel.color.a, 1.0f, 0.02f));
        if(Panel.color.a >= 1.0f)
        {
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            SceneManager.LoadScene("ResultScene");
            // Moving to 3 keeps the result scene from being requested again once the fade has
            // finished.
            Dead = 3;
        }
    }

    public void Drone()
    {
        DroneObj[1].gameObject.SetActive(true);
        Ani.SetInteger("Drone", 2);
    }

    public void Throw()
    {
        DroneObj[1].GetComponent<Rigidbody>().useGravity = true;
        // The impulse combines the facing direction with a fixed upward part: facing +z gives (0,
        // 1, 1) × 30 = (0, 30, 30). Setting Change to 1 then starts the fade into drone view.
        DroneObj[1].GetComponent<Rigidbody>().AddForce(new Vector3(transform.forward.x, 1, transform.forward.z) * 30, ForceMode.Impulse);
        DroneObj[1].GetComponent<Hero>().jump = 2;
        DroneObj[1].parent = DroneObj[0];
        DroneObj[1].eulerAngles = new Vector3(DroneObj[1].eulerAngles.x, transform.eulerAngles.y, 0);
        ChangeView.Change = 1;
    }
    private void Move()
    {
        if(Map.Up == 0)
        {
            // Input is applied in local axes, then turned by the player's yaw; the vertical
            // velocity passes through unchanged, so gravity still acts. Turning and movement are
            // locked while a stage transition runs.
            R.velocity = transform.rotation * new Vector3(Input.GetAxis("Horizontal") * Speed, R.velocity.y, Input.GetAxis("Vertical") * Speed);
            R.MoveRotation(Quaternion.Euler(0, transform.eulerAngles.y + Mouse_X, 0));
            Offset.Rotate(-Mouse_Y, 0, 0);
            // Pitch is limited by clamping the quaternion's x component to ±0.5, which for a pure
            // pitch is about ±60 degrees.
            if(Offset.localRotation.x < -0.5f) Offset.localRotation = new Quaternion(-0.5f, Offset.localRotation.y, Offset.localRotation.z, Offset.localRotation.w);
            if(Offset.localRotation.x > 0.5f) Offset.localRotation = new Quaternion(0.5f, Offset.localRotation.y, Offset.localRotation.z, Offset.localRotation.w);
            // The collider moves forward or back with the pitch: x = 0.5 gives a centre z of 8 and
            // x = −0.5 gives −2.
            GetComponent<BoxCollider>().center = new Vector3(GetComponent<BoxCollider>().center.x, GetComponent<BoxCollider>().center.y, 3.0f + Offset.localRotation.x * 10.0f);
        }
        // Releasing all keys stops horizontal motion at once instead of waiting for the smoothed
        // axes to decay.
        if(NotMove())
        {
            R.velocity = new Vector3(0, R.velocity.y, 0);
            if(Ani.GetBool("Walk")) Ani.SetBool("Walk", false);
        }
        else
        {
            // Restores the walking step interval after crouching, running or reloading has ended,
            // without overriding any of those while they are active.
            if(!Ani.GetBool("Run") && Run_Time != 0.75f && !isReload && !Ani.GetBool("Crouch")) Run_Time = 0.75f;
            if(!Ani.GetBool("Walk")) Ani.SetBool("Walk", true);
        }
    }

    private void Shooting()
    {
        if(Input.GetMouseButtonDown(0))
        {
            // A click with ammo left fires, which cancels running. A click with an empty magazine
            // and spare ammo starts a reload instead.
            if(!Shot && ui.Bullet_Now > 0)
            {
                Ani.SetBool("Run", false);
                Speed = 25.0f;
                Ani.SetTrigger("Shot");
                StartCoroutine(CanShot());
            }
            if(ui.Bullet_Now == 0 && ui.Bullet_Lit > 0 && !isReload)
            {
                ValueReload();
            }
        }
    }

    /// <summary>
    /// Reloading slows the player to 10 and cancels running until SetParent restores the speed.
    /// </summary>
    private void ValueReload()
    {
        Ani.SetBool("Run", false);
        isReload = true;
        Speed = 10.0f;
        Run_Time = 1.0f;
        Ani.SetTrigger("Reload");
    }

    private void SetReload()
    {
        // R reloads only when the magazine is not full, spare ammo exists and the 0.2 s shot lock
        // has ended.
        if(Input.GetKeyDown(KeyCode.R) && !isReload && ui.Bullet_Now < Player_UI.Bullet && ui.Bullet_Lit > 0 && !Shot)
        {
            ValueReload();
        }
    }

    /// <summary>
    /// Every line is a toggle, so one call switches to the drone and a second call switches back.
    /// The drone's box and capsule colliders both get the opposite of the capsule's current trigger
    /// state, and the player's Rigidbody and collider switch the other way.
    /// </summary>
    private void ChangeValue()
    {
        ChangeView.Drone = !ChangeView.Drone;
        PlayerCam.enabled = !PlayerCam.enabled;
        DroneCam.enabled = !DroneCam.enabled;
        DroneCam.gameObject.GetComponent<PostProcessVolume>().enabled = DroneCam.enabled;
        DroneCam.gameObject.GetComponent<AudioListener>().enabled = DroneCam.enabled;
        DronePanel.SetActive(!DronePanel.activeInHierarchy);
        Panel.transform.parent.gameObject.SetActive(!DronePanel.activeInHierarchy);
        DroneObj[1].GetComponent<BoxCollider>().isTrigger = 
        DroneObj[1].GetChild(2).GetChild(0).GetComponent<CapsuleCollider>().isTrigger = 
        !DroneObj[1].GetChild(2).GetChild(0).GetComponent<CapsuleCollider>().isTrigger;
        R.isKinematic = !R.isKinematic;
        GetComponent<BoxCollider>().enabled = !GetComponent<BoxCollider>().enabled;
    }

    private void Crouch()
    {
        if(Input.GetKeyDown(KeyCode.C))
        {
            Ani.SetBool("Run", false);
            Ani.SetBool("Crouch", !Ani.GetBool("Crouch"));
            Speed = Ani.GetBool("Crouch") ? 10.0f : 25.0f;
            Run_Time = 1.0f;
            Audio.PLAY_SOUND(Ani.GetBool("Crouch") ? Sound.E_Sound.SIT : Sound.E_Sound.GET_UP);
            // Crouching shrinks the collider to height 10 with centre −4; standing restores height
            // 18 with centre 0.4.
            GetComponent<BoxCollider>().size = 
            new Vector3(GetComponent<BoxCollider>().size.x, Ani.GetBool("Crouch") ? 10.0f : 18.0f, GetComponent<BoxCollider>().size.z);
            GetComponent<BoxCollider>().center = 
            new Vector3(GetComponent<BoxCollider>().center.x, Ani.GetBool("Crouch") ? -4.0f : 0.4f, GetComponent<BoxCollider>().center.z);
        }
        if(Ani.GetBool("Crouch") || Ani.GetBool("Run"))
        {
            // The alpha of the selected aim mark decides whether a fade is needed, and all marks
            // then move 0.05 a frame, so a full fade takes 20 frames.
            if(ui.op.Vary_Aim[ui.op.AimIndex].color.a > 0.0f)
            {
                for(int i = 0; i < ui.op.Vary_Aim.Length; i++)
                {
                    Color C = ui.op.Vary_Aim[i].color;
                    C.a = Mathf.MoveTowards(C.a, 0.0f, 0.05f);
                    ui.op.Vary_Aim[i].color = C;
                }
            }
        }
        else
        {
            if(ui.op.Vary_Aim[ui.op.AimIndex].color.a < 1.0f)
            {
                for(int i = 0; i < ui.op.Vary_Aim.Length; i++)
                {
                    Color C = ui.op.Vary_Aim[i].color;
                    C.a = Mathf.MoveTowards(C.a, 1.0f, 0.05f);
                    ui.op.Vary_Aim[i].color = C;
                }
            }
        }
    }
    private void Recovery()
    {
        // The gun's flag is read once and then cleared, so each enemy killed gives one health
        // recovery.
        if(Pistol.GetComponent<Gun>().Dead_Enemy)
        {
            ui.Recovery_Hp();
            Pistol.GetComponent<Gun>().Dead_Enemy = false;
        }
    }

    /// <summary>
    /// ChangeView.Change phases handled here: 1 fades the panel to black and switches to the drone;
    /// 4 switches back at once and puts the drone away; 5 fades the panel clear and returns to 0.
    /// Phases 2 and 3 are left for other code.
    /// </summary>
    private void ChangeViewLoading()
    {
        if(ChangeView.Change == 1)
        {
            // Alpha is not clamped and the check is a strict greater-than, so the switch happens
            // on the frame after alpha passes 1.0, about 51 frames at 0.02 each.
            Panel.color = new Color(Panel.color.r, Panel.color.g, Panel.color.b, Panel.color.a + 0.02f);
            if(Panel.color.a > 1.0f)
            {
                ChangeValue();
                for(int i = 0; i < Ori_Obj.Length; i++)
                {
                    Ori_Obj[i].SetActive(!Ori_Obj[i].activeInHierarchy);
                }
                ChangeView.Change = 2;
            }
        }
        else if(ChangeView.Change == 4) // 드론 회수
        {
            ChangeValue();
            // Objects are toggled back in reverse order of the forward pass.
            for(int i = Ori_Obj.Length - 1; i >= 0; i--)
            {
                Ori_Obj[i].SetActive(!Ori_Obj[i].activeInHierarchy);
            }
            Ani.SetInteger("Drone", 4);
            // The drone goes back under DroneObj[2], hidden and with gravity off, ready for the
            // next Drone and Throw.
            DroneObj[1].parent = DroneObj[2];
            DroneObj[1].gameObject.SetActive(false);
            DroneObj[1].localPosition = Vector3.zero;
            DroneObj[1].eulerAngles = Vector3.zero;
            DroneObj[1].GetComponent<Rigidbody>().useGravity = false;
            ChangeView.Change = 5;
        }
        else if(ChangeView.Change == 5)
        {
            Panel.color = new Color(Panel.color.r, Panel.color.g, Panel.color.b, Panel.color.a - 0.02f);
            if(Panel.color.a < 0.0f)
            {
                Ani.SetInteger("Drone", 0);
                ChangeView.Change = 0;
            }
        }
        if(ChangeView.Change == 0 && Map.Up == 0)
        {
            // The first Q press sets the drone animation to 1; a later Q press, once Drone() has
            // set it to 2, requests a recall by setting Change to 3.
            if(Input.GetKeyUp(KeyCode.Q))
            {
                if(Ani.GetInteger("Drone") == 0)
                {
                    Ani.SetInteger("Drone", 1);
                    Audio.PLAY_SOUND(Sound.E_Sound.SIT);
                }
                else if(Ani.GetInteger("Drone") == 2)
                {
                    ChangeView.Change = 3;
                }
            } 
        }
    }

    private void ChargeDrone()
    {
        // Adds 0.001 per frame, so recharging from 0 takes about 1000 frames whatever the frame
        // rate; overshoot is clamped to 1.
        if(ChangeView.DroneHp < 1)
        {
            ChangeView.DroneHp += 0.001f;
        }
        else
        {
            if(ChangeView.DroneHp > 1)
            {
                ChangeView.DroneHp = 1;
            }
        }
    }

    /// <summary>
    /// Blocks another shot for 0.2 s. The UI ammo count is updated only when the lock ends.
    /// </summary>
    private IEnumerator CanShot()
    {
        Shot = true;
        yield return new WaitForSeconds(0.2f);
        Shot = false;
        ui.Shooting();
    }
    public void GunAni()
    {
        Audio.PLAY_SOUND(Sound.E_Sound.FIRE);
        Pistol.GetComponent<Animator>().SetTrigger("Shot");
        // During a pistol takedown (Stealth 2) the UI ammo count is updated here, because the
        // normal shot path through CanShot is not used.
        if(Ani.GetInteger("Stealth") == 2)
        {
            ui.Shooting();
        }
    }

    public void Reload()
    {
        // The Rigidbody and the delayed destroy must be applied before the magazine is reparented;
        // after the move, GetChild(0) would point to a different child. The order is Reload, then
        // ChangeMagazine, then SetParent.
        Magazine_Parent.transform.GetChild(0).gameObject.AddComponent<Rigidbody>();
        Destroy(Magazine_Parent.transform.GetChild(0).gameObject, 2.0f);
        Magazine_Parent.transform.GetChild(0).parent = Magazine_Trash_Can.transform;
        Pistol.GetComponent<Animator>().SetTrigger("Reload");
        ui.BulletReset();
    }

    public void Magazine_Out()
    {
        Audio.PLAY_SOUND(Sound.E_Sound.RELOAD_IN);
    }

    public void ChangeMagazine()
    {
        // The new magazine is created under Magazine_Parent_Before; SetParent later moves it into
        // the gun.
        Instantiate(Magazine_Ori, Magazine_Parent_Before.transform.position, 
        Magazine_Parent_Before.transform.rotation, Magazine_Parent_Before.transform);
    }
    public void SetParent()
    {
        // Finishes the reload: the new magazine is moved into the gun at zero local offset, the
        // ammo count is refilled, isReload is cleared and walking speed is restored.
        Transform Mag = Magazine_Parent_Before.transform.GetChild(0);
        Mag.parent = Magazine_Parent.transform;
        Mag.localPosition = Vector3.zero;
        Mag.localRotation = Quaternion.identity;
        ui.Reload();
        isReload = false;
        Speed = 25.0f;
    }

    public void End()
    {
        // Whichever weapon is held gets its collider and a light Rigidbody, so physics takes it
        // over.
        if(Pistol.activeInHierarchy)
        {
            Pistol.GetComponent<BoxCollider>().enabled = true;
            Pistol.AddComponent<Rigidbody>();
            Pistol.GetComponent<Rigidbody>().mass = 0.01f;
        }
        else
        {
            Knife.GetComponent<BoxCollider>().enabled = true;
            Knife.AddComponent<Rigidbody>();
            Knife.GetComponent<Rigidbody>().mass = 0.01f;
        }
    }

    public void End_2()
    {
        Dead = 2;
    }
    private void Get_Gun(RaycastHit Hit)
    {
        // E starts the pickup animation and stores the item; its effect is applied later in
        // Destroy_Ammo. Only one pickup can be in progress at a time.
        if(Input.GetKeyUp(KeyCode.E) && Hit.transform.gameObject.tag == "Ammo" && Object == null)
        {
            Object = Hit.transform;
            Audio.PLAY_SOUND(Sound.E_Sound.PICK);
            Ani.SetTrigger("Get");
        }
    }
    private void Open_Vent(RaycastHit Hit)
    {
        if(Input.GetKeyUp(KeyCode.E) && Hit.transform.gameObject.tag == "Vent")
        {
            Hit.transform.GetComponent<Animator>().SetTrigger("Open");
            // Removing the tag makes the vent stop counting as an interaction, so it opens only
            // once and the prompt fades.
            Hit.transform.gameObject.tag = "Untagged";
            Ani.SetTrigger("Get");
        } 
    }

    private void Get_Key(RaycastHit Hit)
    {
        if(Input.GetKeyUp(KeyCode.E) && Hit.transform.gameObject.tag == "Card" && Object == null)
        {
            Ani.SetTrigger("Get");
            Object = Hit.transform;
            Audio.PLAY_SOUND(Sound.E_Sound.PICK);
            Has_Key = true;
        }
    }

    private void Set_Key(RaycastHit Hit)
    {
        if(Input.GetKeyUp(KeyCode.E) && Hit.transform.gameObject.tag == "Key")
        {
            if(Has_Key)
            {
                // Unlocking switches off Need_Key on the door found above the reader. The card is
                // kept until the next stage, when Stage_Up clears Has_Key.
                FindDoor(Hit.transform).GetComponent<Door>().Need_Key = false;
                Audio.PLAY_SOUND(Sound.E_Sound.UNLOCK);
            }
            else
            {
                Audio.PLAY_SOUND(Sound.E_Sound.LOCK);
            }
        }
    }

    private void Set_End(RaycastHit Hit)
    {
        if(Hit.transform.gameObject.tag == "Ending" && Input.GetKeyUp(KeyCode.E))
        {
            // The trigger is set before the animator is turned off.
            Ani.SetTrigger("End");
            ui.HP_Image.gameObject.SetActive(false);
            ui.op.Player_Sound();
            Ani.enabled = false;
            ending.End  = true;
        }
    }

    public void Destroy_Ammo()
    {
        if(Object != null)
        {
            if(Object.tag == "Ammo")
            {
                // Random.Range with integers excludes the upper bound, so an ammo pickup adds 2, 3
                // or 4 spare rounds.
                ui.Bullet_Lit += UnityEngine.Random.Range(2, 5);
                ui.SetText();
                Destroy(Object.gameObject);
                Object = null;
            }
            else
            {
                // Items that are not ammo, such as key cards, are only removed; their effect was
                // already applied through Has_Key when they were picked up.
                Destroy(Object.gameObject);
                Object = null;
            }
        }
    }

    private Transform FindDoor(Transform T)
    {
        // Walks up the parents until a name contains "door" (case-sensitive); the hit object or
        // one of its ancestors must have such a name.
        if(T.name.Contains("door")) return T;
        else return FindDoor(T.parent);
    }

    public void Reloading()
    {
        Audio.PLAY_SOUND(Sound.E_Sound.RELOAD_IN);
        Audio.PLAY_SOUND(Sound.E_Sound.RELOAD);
    }

    private void Before_Play(int n)
    {
        // Steps below 10 play the matching pre-game sound, 10 shows the completion text, and any
        // higher step removes the loading UI and sets Loading_done, which enables input in Update
        // and FixedUpdate.
        if(n == 10) ui.Loading.text = "C O M P L E T E";
        else
        {
            if(n < 10) Audio.PLAY_BEFORE_SOUND(n);
            else
            {
                Destroy(ui.Loading.transform.parent.gameObject);
                Player_UI.Loading_done = true;
            }
        }
    }
}

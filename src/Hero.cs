/*
 * Drives a player-controlled drone and its HUD, using the shared ChangeView state to know when
 * drone mode is on. Update reads input and runs the view transition, recording clock, hold-to-hack
 * flag and HP display. FixedUpdate moves, jumps, aims, hacks and plays sounds, but only once On
 * reaches 2 with ChangeView.Change at 0 and HP left. On goes from 0 to 1 to 2: Drone starts the
 * entry fade, ChangeViewCtrl refills the HP bar to ChangeView.DroneHp, and CtrlUI then drains it
 * and writes the value back. Hacking raycasts from Offset, fills a bar while E is held and unlocks
 * the Door found above the hit object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Hero : MonoBehaviour
{

  #region VARIABLES

  public GameObject Rec;

  public Image JumpCool;

  public Image Hp;

  public Image Panel;

  public Text RecTime;

  public Transform Wheel;

  public Transform Offset;

  private Rigidbody R;

  /// <summary>
  /// Recording clock from largest unit to smallest; the last field rolls over at 100, the two
  /// before it at 60.
  /// </summary>
  private float[] RecCtrl;

  /// <summary>
  /// Activation stage: 0 inactive, 1 refilling the HP bar to the stored value, 2 controllable.
  /// </summary>
  private int On;

  private float Speed;

  [HideInInspector]
  public int jump;

  /// <summary>
  /// Starting at 1 makes the first low-HP blink come 1.1 s after HP drops below 0.2.
  /// </summary>
  private float HpCtrlTime;
  
  private float RecShowCtrlTime;

  private float RecNotShowTime;
  
  private bool Hack;

  public Text Hack_T;

  public Image Hack_I;

  private float HackTime;

  /// <summary>
  /// Object hit by the hack ray once the bar is full; CheckName walks it up to a door and clears
  /// it.
  /// </summary>
  private Transform Locked;

  public Text Press;

  /// <summary>
  /// Set from E press to E release so Hacking, which runs in FixedUpdate, sees a press that
  /// happened between physics steps.
  /// </summary>
  private bool Hold;

  public Sound Audio;

  private float Hack_Alpha_Speed = 0.05f;

  // Mouse movement summed over frames until the next physics step turns and pitches the drone.
  private float Mouse_X, Mouse_Y;

  #endregion VARIABLES

  #region BASIC

  void Start()
  {
    Hold = false;
    HackTime = 0;
    RecCtrl = new float[4];
    On = 0;
    RecNotShowTime = 1.5f;
    RecShowCtrlTime = 0;
    HpCtrlTime = 1;
    jump = 0;
    Speed = 20;
    R = GetComponent<Rigidbody>();
  }

  void Update()
  {
    if (!ChangeView.Pause)
    {
      Cursor.visible = false;
      Cursor.lockState = CursorLockMode.Locked;
      ChangeViewCtrl();
      Holding();
      Mouse_X += Input.GetAxis("Mouse X");
      Mouse_Y += Input.GetAxis("Mouse Y");
    }
  }

  void FixedUpdate()
  {
    if (!ChangeView.Pause)
    {
      if (ChangeView.Drone)
      {
        // Controls need activation finished, no view transition running and HP above zero; yaw
        // below still follows the mouse without them.
        if (On == 2 && ChangeView.Change == 0 && Hp.fillAmount > 0)
        {
          Hacking();
          Move();
          CamClipping();
          Jump();
          WheelRotation();
          Show_Press();
          Sound_Effect();
        }
        R.MoveRotation(Quaternion.Euler(0, transform.eulerAngles.y + Mouse_X, 0));
      }
    }
    // Cleared after every physics step, paused or not, so each batch of mouse movement is applied
    // once.
    Mouse_X = Mouse_Y = 0;
  }

  #endregion BASIC

  #region CALCULATION

  void OnCollisionEnter(Collision collision)
  {
    // Only a landing from a jump resets the state, cancelling horizontal drift.
    if (collision.collider.CompareTag("Ground") && jump == 2)
    {
      jump = 0;
      R.velocity = new Vector3(0, R.velocity.y, 0);
      Audio._DRONE_SOUND_PLAY(Sound.E_Drone_Sound.LAND);
    }
  }

  void Sound_Effect()
  {
    // With no WASD key held a grounded drone stops sliding and both movement loops stop.
    if (NotMove())
    {
      if (jump == 0) R.velocity = new Vector3(0, R.velocity.y, 0);
      if (Audio.IS_PLAYING(Sound.E_Drone_Sound.FORWARD)) Audio.STOP_PLAYING_DRONE(Sound.E_Drone_Sound.FORWARD);
      if (Audio.IS_PLAYING(Sound.E_Drone_Sound.BACKWARD)) Audio.STOP_PLAYING_DRONE(Sound.E_Drone_Sound.BACKWARD);
    }
    else
    {
      // S plays the backward loop only when none of W, A or D is held.
      if (Input.GetKey(KeyCode.W)||Input.GetKey(KeyCode.A)||Input.GetKey(KeyCode.D))
      {
        if (!Audio.IS_PLAYING(Sound.E_Drone_Sound.FORWARD)) Audio._DRONE_SOUND_PLAY(Sound.E_Drone_Sound.FORWARD);
      }
      else
      {
        if (Input.GetKey(KeyCode.S))
        {
          if (!Audio.IS_PLAYING(Sound.E_Drone_Sound.BACKWARD)) Audio._DRONE_SOUND_PLAY(Sound.E_Drone_Sound.BACKWARD);
        }
      }
    }
  }

  void Holding()
  {
    if (Input.GetKeyDown(KeyCode.E))
    {
      Hold = true;
    }
    if (Input.GetKeyUp(KeyCode.E))
    {
      Hold = false;
    }
  }

  void ChangeViewCtrl()
  {
    // The bar eases 0.02 per frame toward the stored HP, e.g. 25 frames from 0 to 0.5; MoveTowards
    // lands exactly on the target, so the equality check ends the stage.
    if (On == 1)
    {
      if (!Hp.gameObject.activeInHierarchy) Hp.gameObject.SetActive(true);
      Hp.fillAmount = Mathf.MoveTowards(Hp.fillAmount, ChangeView.DroneHp, 0.02f);

      if (Hp.fillAmount == ChangeView.DroneHp) On = 2;
    }
    else
    {
      if (On == 2)
      {
        if (Hp.fillAmount > 0)
        {
          // The last field counts hundredths of a second.
          RecCtrl[3] += Time.deltaTime * 100;
          // E.g. at deltaTime 0.016 the field gains 1.6 per frame; at 100 the excess is kept and
          // the next field goes up by one.
          if (RecCtrl[3] >= 100)
          {
            RecCtrl[3] -= 100;
            RecCtrl[2]++;
            if (RecCtrl[2] >= 60)
            {
              RecCtrl[2] = 0;
              RecCtrl[1]++;
              if (RecCtrl[1] >= 60)
              {
                RecCtrl[1] = 0;
                RecCtrl[0]++;
              }
            }
          }

          // Each field is padded to two digits; the last is floored, so 7.9 shows as 07.
          string[] result = new string[4] {
            RecCtrl[0] < 10 ? "0" + RecCtrl[0].ToString() : RecCtrl[0].ToString(), 
            RecCtrl[1] < 10 ? "0" + RecCtrl[1].ToString() : RecCtrl[1].ToString(), 
            RecCtrl[2] < 10 ? "0" + RecCtrl[2].ToString() : RecCtrl[2].ToString(), 
            RecCtrl[3] < 10 ? "0" + Mathf.Floor(RecCtrl[3]).ToString() : Mathf.Floor(RecCtrl[3]).ToString()
          };

          RecTime.text = result[0] + " : " + result[1] + " : " + result[2] + " : " + result[3];

          // Jumping is allowed when the cooldown is ready (fill 1) or fading out at fill 0; Jump
          // consumes state 1 on the next physics step.
          if (JumpCool.fillAmount == 1 || (JumpCool.transform.parent.gameObject.activeInHierarchy && JumpCool.fillAmount == 0))
          {
            if (Input.GetKeyDown(KeyCode.Space) && jump == 0)
            {
              if (JumpCool.fillAmount != 1) JumpCool.fillAmount = 1;
              jump = 1;
              JumpCool.transform.parent.gameObject.SetActive(true);
            }
          }
        }

        CtrlUI();
      }
    }

    Drone();
  }

  void Drone()
  {
    // Entering: the panel fades out 0.01 per frame, hack UI and prompt hidden, then Change 0 hands
    // over control; with no HP left On is never advanced, so control is not granted.
    if (ChangeView.Change == 2)
    {
      if (ChangeView.DroneHp > 0)
      {
        if (On == 0) On = 1;
        Panel.color = new Color(Panel.color.r, Panel.color.g, Panel.color.b, Panel.color.a - 0.01f);
        HackCool(true);
        Press.color = new Color(Press.color.r, Press.color.g, Press.color.b, 0);

        if (Panel.color.a < 0)
        {
          ChangeView.Change = 0;
        }
      }
      else
      {
        ChangeView.Change = 0;
      }
    }
    else
    {
      if (ChangeView.Change == 3)
      {
        // Leaving: the panel fades in 0.02 per frame, then On and the HP bar reset and Change
        // becomes 4; with no HP left this happens at once.
        if (ChangeView.DroneHp > 0)
        {
          Panel.color = new Color(Panel.color.r, Panel.color.g, Panel.color.b, Panel.color.a + 0.02f);
          if (Panel.color.a > 1)
          {
            On = 0;
            Hp.fillAmount = 0;
            ChangeView.Change = 4;
          }
        }
        else
        {
          On = 0;
          ChangeView.Change = 4;
        }
      }
    }
  }

  void Move()
  {
    // Velocity is set only while grounded so a jump keeps its impulse; input is in local space,
    // keeping vertical speed.
    if (jump == 0)
    {
      R.velocity = transform.rotation * new Vector3(Input.GetAxis("Horizontal") * Speed, R.velocity.y, Input.GetAxis("Vertical") * Speed);
    }
  }

  void Jump()
  {
    if (jump == 1)
    {
      // A level or downward aim is flattened to nearly horizontal and gets force 90 plus StopMove,
      // while an upward aim has its lift doubled at force 40; e.g. y 0.3 becomes 0.6 (force 40), y
      // -0.2 becomes -0.002 (force 90).
      float force = 40;
      Vector3 forward = Offset.forward;
      forward.y *= forward.y <= 0 ? 0.01f : 2;
      jump = 2;

      if (forward.y <= 0.01f)
      {
        force = 90;
        StartCoroutine(StopMove());
      }

      R.AddForce(forward * force, ForceMode.Impulse);
      Audio._DRONE_SOUND_PLAY(Sound.E_Drone_Sound.JUMP);
    }
  }

  void WheelRotation()
  {
    if (Input.GetAxis("Vertical") != 0 || Input.GetAxis("Horizontal") != 0)
    {
      // Vertical input drives the wheel when non-zero, otherwise Horizontal.
      Wheel.Rotate((Input.GetAxis("Vertical") != 0 ? Input.GetAxis("Vertical") : Input.GetAxis("Horizontal")) * Speed, 0, 0);
    }
  }

  void CamClipping()
  {
    // Pitches the camera pivot, then clamps the quaternion's x component to between -0.3 and 0.3.
    Offset.Rotate(-Mouse_Y, 0, 0);
    
    if (Offset.localRotation.x < -0.3f)
    {
      Offset.localRotation = new Quaternion(-0.3f, Offset.localRotation.y, Offset.localRotation.z, Offset.localRotation.w);
    }
    if (Offset.localRotation.x > 0.3f)
    {
      Offset.localRotation = new Quaternion(0.3f, Offset.localRotation.y, Offset.localRotation.z, Offset.localRotation.w);
    }
  }

  void CtrlUI()
  {
    // The next period depends on the new state: shown 1.5 s, hidden 0.7 s.
    RecShowCtrlTime += Time.deltaTime;

    if (RecShowCtrlTime >= RecNotShowTime)
    {
      RecShowCtrlTime = 0;
      Rec.SetActive(!Rec.activeInHierarchy);

      if (!Rec.activeInHierarchy)
      {
        RecNotShowTime = 0.7f;
      }
      else
        RecNotShowTime = 1.5f;
    }

    // Draining 0.01 per second, a full bar lasts 100 s; writing it to ChangeView.DroneHp keeps it
    // across view changes.
    ChangeView.DroneHp = Hp.fillAmount -= 0.01f * Time.deltaTime;

    if (Hp.fillAmount < 0.2f)
    {
      // Image clamps fillAmount to 0..1, so the drain stops exactly at 0 and the panel and its
      // first child text fade in.
      if (Hp.fillAmount == 0)
      {
        if (ChangeView.DroneHp != 0) ChangeView.DroneHp = 0;
        
        if (Panel.color.a < 1.1f)
        {
          Panel.color = new Color(Panel.color.r, Panel.color.g, Panel.color.b, Panel.color.a + 0.02f);
          Panel.transform.GetChild(0).GetComponent<Text>().color = new Color(Panel.transform.GetChild(0).GetComponent<Text>().color.r, Panel.transform.GetChild(0).GetComponent<Text>().color.g, Panel.transform.GetChild(0).GetComponent<Text>().color.b, Panel.transform.GetChild(0).GetComponent<Text>().color.a + 0.02f);
        }
      }
      else
      {
        HpCtrlTime += Time.deltaTime;

        if (HpCtrlTime > 2.1f)
        {
          HpCtrlTime = 0;
          StartCoroutine(Clocking());
        }
      }
    }

    // The cooldown drains 0.7 per second (about 1.4 s from full), then fades out 0.02 per frame
    // and is hidden and refilled to 1.
    if (JumpCool.transform.parent.gameObject.activeInHierarchy)
    {
      JumpCool.fillAmount -= 0.7f * Time.deltaTime;

      if (JumpCool.fillAmount == 0)
      {
        JumpCool.color = new Color(JumpCool.color.r, JumpCool.color.g, JumpCool.color.b, JumpCool.color.a - 0.02f);
        Image JumpCoolParent = JumpCool.transform.parent.GetComponent<Image>();
        JumpCoolParent.color = new Color(JumpCoolParent.color.r, JumpCoolParent.color.g, JumpCoolParent.color.b, JumpCoolParent.color.a - 0.02f);

        if (JumpCoolParent.color.a < 0)
        {
          JumpCool.transform.parent.gameObject.SetActive(false);
          JumpCool.fillAmount = 1;
        }
      }
      else
      {
        if (JumpCool.color.a < 1)
        {
          JumpCool.color = new Color(JumpCool.color.r, JumpCool.color.g, JumpCool.color.b, JumpCool.color.a + 0.01f);
          Image JumpCoolParent = JumpCool.transform.parent.GetComponent<Image>();
          JumpCoolParent.color = new Color(JumpCoolParent.color.r, JumpCoolParent.color.g, JumpCoolParent.color.b, JumpCoolParent.color.a + 0.01f);
        }
      }
    }
  }

  IEnumerator Clocking()
  {
    int count = 0;
    // Four toggles 0.3 s apart leave the bar as it started.
    while (count < 4)
    {
      count++;
      Hp.gameObject.SetActive(!Hp.gameObject.activeInHierarchy);
      yield return new WaitForSeconds(0.3f);
    }
  }

  IEnumerator StopMove()
  {
    yield return new WaitForSeconds(0.7f);

    // Ends the dash unless a landing already did.
    if (jump != 0)
    {
      R.velocity = Vector3.zero;
      jump = 0;
    }
  }

  #endregion CALCULATION

  #region HACK

  bool NotMove()
  {
    if (!Input.GetKey(KeyCode.W) && !Input.GetKey(KeyCode.S) && !Input.GetKey(KeyCode.D) && !Input.GetKey(KeyCode.A)) return true;
    return false;
  }

  bool CanHacked()
  {
    // Walls are in the mask so they block the ray; only a hit on layer 20 counts as hackable.
    int hack_Wall = (1 << LayerMask.NameToLayer("Wall")) | (1 << LayerMask.NameToLayer("Lock"));
    Debug.DrawRay(Offset.position, Offset.forward * 100, Color.red);
    if (Physics.Raycast(Offset.position, Offset.forward, out RaycastHit hit, 100f, hack_Wall))
    {
      if (hit.collider != null && hit.transform.gameObject.layer == 20)
      {
        // The target is stored only when the bar is already full, so the unlock comes on a later
        // CanHacked call.
        if (Hack_I.fillAmount == 1) Locked = hit.transform;
        return true;
      }
      else return false;
    }
    return false;
  }

  void Hacking()
  {
    // Without E held or a valid target the hack UI fades out and progress resets to 0.
    if (Hold)
    {
      if (CanHacked())
      {
        HackCool(false);
      }
      else
      {
        HackCool(true);
      }
    }
    else
    {
      if (Hack_I.fillAmount < 1 && Hack_I.fillAmount > 0)
      {
        Hack_I.fillAmount = Mathf.MoveTowards(Hack_I.fillAmount, 0, 0.01f);
      }

      HackCool(true);
    }
    
    if(Locked != null) CheckName();
  }

  void Show_Press()
  {
    if (CanHacked())
    {
      if(Press.text != "Hold E") Press.text = "Hold E";
      if(Press.color.a < 1) Press.color = new Color(Press.color.r, Press.color.g, Press.color.b, Mathf.MoveTowards(Press.color.a, 1, 0.1f));
    }
    else
    {
      if(Press.color.a > 0) Press.color = new Color(Press.color.r, Press.color.g, Press.color.b, Mathf.MoveTowards(Press.color.a, 0, 0.1f));
    }
  }

  void HackCool(bool What)
  {
    // Fading in must finish, text and bar both opaque, before typing and filling start.
    if (What)
    {
      if(Hack_T.text != null) Hack_T.text = "";
      if(Hack_T.color.a > 0) Hack_T.color = new Color(Hack_T.color.r, Hack_T.color.g, Hack_T.color.b, Hack_T.color.a - Hack_Alpha_Speed);
      if(Hack_I.color.a > 0) Hack_I.color = new Color(Hack_I.color.r, Hack_I.color.g, Hack_I.color.b, Hack_I.color.a - Hack_Alpha_Speed);
      Hack_I.fillAmount = 0;
      if (Hack_I.transform.parent.GetComponent<Image>().color.a > 0)
      {
        Image ICF = Hack_I.transform.parent.GetComponent<Image>();
        ICF.color = new Color(ICF.color.r, ICF.color.g, ICF.color.b, ICF.color.a - Hack_Alpha_Speed);
      }
    }
    else
    {
      if (Hack_I.color.a >= 1 && Hack_T.color.a >= 1)
      {
        Typing();
        if (Hack_I.fillAmount < 1)
        {
          // 0.01 per physics step, so a hack takes 100 steps once the UI is visible.
          Hack_I.fillAmount = Mathf.MoveTowards(Hack_I.fillAmount, 1, 0.01f);
        }
      }
      else
      {
        if (Hack_T.color.a < 1) Hack_T.color = new Color(Hack_T.color.r, Hack_T.color.g, Hack_T.color.b, Hack_T.color.a + Hack_Alpha_Speed);
        if (Hack_I.color.a < 1) Hack_I.color = new Color(Hack_I.color.r, Hack_I.color.g, Hack_I.color.b, Hack_I.color.a + Hack_Alpha_Speed);
        if (Hack_I.transform.parent.GetComponent<Image>().color.a < 1)
        {
          Image ICF = Hack_I.transform.parent.GetComponent<Image>();
          ICF.color = new Color(ICF.color.r, ICF.color.g, ICF.color.b, ICF.color.a + Hack_Alpha_Speed);
        }

      }
    }
  }

  string CreateRandomCharacter(int count)
  {
    string Result = "";
    for (int i = 0; i < count; i++)
    {
      // Integer Range excludes the maximum, giving character codes 32 to 125.
      Result += ((char)UnityEngine.Random.Range(32, 126)).ToString();
    }

    return Result;
  }

  void Typing()
  {
    // While filling, the text becomes eight random characters every 0.08 s.
    if (Hack_I.fillAmount < 1)
    {
      if(!Audio.IS_PLAYING(Sound.E_Drone_Sound.HACKING))
        Audio._DRONE_SOUND_PLAY(Sound.E_Drone_Sound.HACKING);
      HackTime += Time.deltaTime;
      if (HackTime >= 0.08f)
      {
        Hack_T.text = CreateRandomCharacter(8);
        HackTime = 0;
      }
    }
    else
    {
      if (Hack_T.text != "Complete")
      {
        string msg = "Complete";
        int TextCount = 0;
        // Overwrites the text with Complete; if it is shorter the array becomes the whole word.
        char[] TextBox = Hack_T.text.ToCharArray();
        if(Audio.IS_PLAYING(Sound.E_Drone_Sound.HACKING))
          Audio.STOP_PLAYING_DRONE(Sound.E_Drone_Sound.HACKING);
        
        while (TextCount < msg.Length)
        {
          try
          {
            TextBox[TextCount] = msg[TextCount];
          }
          catch (System.IndexOutOfRangeException)
          {
            TextBox = msg.ToCharArray();
          }
          TextCount++;

          Hack_T.text = new string(TextBox);
        }
      }
    }
  }

  void CheckName()
  {
    // Climbs parents until a name contains door, then unlocks that Door.
    if (Locked.name.Contains("door"))
    {
      Locked.GetComponent<Door>().Locked = false;
      Locked = null;
    }
    else
    {
      Locked = Locked.parent;
      CheckName();
    }
  }

  #endregion HACK
}

/*
 * Keeps the player's HUD: ammo counts fed to the gun Animator and texts, a power readout, a slowly
 * recharging drone battery, a stepping indicator, a pulsing low-power warning, a spinning hit
 * flash and the chapter title. Update runs the per-frame effects only after loading is done and
 * outside pause and drone view. Reloading takes two calls, BulletReset then Reload, with
 * Before_reload carrying the rounds left between them. Change_Weapon steps the Change integers of
 * the Knife and Pistol Animators, and Change_Layer redraws one of them on top.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player_UI : MonoBehaviour
{

    /// <summary>
    /// Indexed by Set_Mission, so valid stages are 0 to 6.
    /// </summary>
    readonly string[] mission = { "DO YOUR BEST", "KEEP STEALTH", "YOU CAN BE A ASSASSIN", "BEST TIMING", "ON AIR", "THIS IS WHY YOUR HERO", "END THIS GAME" };
    /// <summary>
    /// Magazine size; Start also puts 18 rounds in reserve (Bullet_Lit).
    /// </summary>
    public static readonly int Bullet = 9;
    public Option op;
    public float Player_Hp = 1f;
    public Animator GunAni;
    public Text Hp;
    public Image DroneHp;
    public Text NowBullet;
    public TextMesh Bullet_Text;
    [HideInInspector] public int Bullet_Lit;
    [HideInInspector] public int Bullet_Now;
    int Before_reload;
    public Text Number;
    public Image Some;
    float Some_Time;
    public Image HP_Image;
    public GameObject Low;
    bool Low_Change;
    public Image See;
    public Text Press_E;
    public Text Loading;
    [HideInInspector] public static bool Loading_done;
    public static bool Hit;
    public Image Hit_Img;
    public Image Tap;
    public Text Mission;
    public Animator Knife;
    public Animator Pistol;
    public Transform Change_Image;
    // Start is called before the first frame update
    void Start()
    {
        Some_Time = 0;
        Low_Change = true;
        Hit = false;
        // Loading_done is static, so a value set before this scene started hides the loading panel
        // right away.
        if(Loading_done){
            Loading.transform.parent.gameObject.SetActive(false);
        }
        Bullet_Lit = 18;
        Bullet_Now = Bullet;
        // Random.Range with ints excludes the top value, so the number runs from 1 to 9999.
        VALUE.Number = Random.Range(1, 10000);
        Number.text = "No."+VALUE.Number.ToString();
    }

    // Update is called once per frame
    void Update()
    {
        if(Loading_done && !ChangeView.Pause && !ChangeView.Drone){
            Battery();
            if(See.color.a > 0){
                See.color = new Color(See.color.r, See.color.g, See.color.b, Mathf.MoveTowards(See.color.a,0,0.004f));
            }
            // Tap shows only while Tab is held: it appears on key down and hides on key up.
            if(Input.GetKeyDown(KeyCode.Tab)){
                Tap.gameObject.SetActive(true);
            }
            if(Input.GetKeyUp(KeyCode.Tab)){
                Tap.gameObject.SetActive(false);
            }
        }
        // While the gun is in the Cant_Shot clip with rounds loaded, the count is pushed to the
        // Animator and texts every frame.
        if(GunAni.gameObject.activeInHierarchy && GunAni.GetCurrentAnimatorClipInfo(0)[0].clip.name == "Cant_Shot" && Bullet_Now >0){
            SetText();
        }
    }
    public void Change_Weapon(){
        // Knife cycles 0, 2, 4, 3, 4, 3 and Pistol cycles 0, 1, 3, 4, 3, 4. From the second call
        // on, the two alternate between 3 and 4 in opposite phase.
        if(Knife.GetInteger("Change") == 0){
            Knife.SetInteger("Change", 2);
        }else if(Knife.GetInteger("Change") == 2){
            Knife.SetInteger("Change", 4);
        }else if(Knife.GetInteger("Change") == 4){
            Knife.SetInteger("Change", 3);
        }else{
            Knife.SetInteger("Change", 4);
        }
        if(Pistol.GetInteger("Change") == 0){
            Pistol.SetInteger("Change", 1);
        }else if(Pistol.GetInteger("Change") == 1){
            Pistol.SetInteger("Change", 3);
        }else if(Pistol.GetInteger("Change") == 3){
            Pistol.SetInteger("Change", 4);
        }else{
            Pistol.SetInteger("Change", 3);
        }
    }
    public void Change_Layer(){
            // Setting the parent to Change_Image's parent and back makes the transform the last
            // child of Change_Image, which draws it over its siblings in UI order. The knife moves
            // up while Pistol's Change is 4 or 1, and the pistol moves up otherwise.
            if(Pistol.GetInteger("Change") == 4 || Pistol.GetInteger("Change") == 1){
                Knife.transform.SetParent(Change_Image.parent);
                Knife.transform.SetParent(Change_Image);
            }else{
                Pistol.transform.SetParent(Change_Image.parent);
                Pistol.transform.SetParent(Change_Image);
            }
    }
    public void Set_Mission(int stage){
        Mission.text = "CHAPTER\n\n" + mission[stage];
    }
    void Battery(){
        // The cast truncates, so a power of 0.456 reads 45 %.
        int a = (int)(Player_Hp * 100);
        Hp.text = "Power :  "+ a.ToString()+" %";
        // Red eases toward 1 minus power, and green and blue ease toward power, each by 0.01 per
        // frame. Full power aims at cyan (0, 1, 1) and empty at red.
        HP_Image.color = new Color(Mathf.MoveTowards(HP_Image.color.r, 1 - Player_Hp, 0.01f), Mathf.MoveTowards(HP_Image.color.g, Player_Hp, 0.01f), Mathf.MoveTowards(HP_Image.color.b, Player_Hp, 0.01f), HP_Image.color.a);
        // The drone battery rises 0.000002 per frame toward 1 and is written to both the static
        // value and the fill.
        DroneHp.fillAmount = ChangeView.DroneHp = Mathf.MoveTowards(ChangeView.DroneHp, 1, 0.000002f);
        Some_Time += Time.deltaTime;
        // Once a second the fill steps by 0.25, so it shows 0, 0.25, 0.5, 0.75 and 1, then resets
        // to 0.
        if(Some_Time>=1){
            Some_Time = 0;
            if(Some.fillAmount<1){
                Some.fillAmount += 0.25f;
            }else{
                Some.fillAmount = 0;
            }
        }
        // At 15 % power or less, the alpha of child 3's text moves 0.008 per frame and is copied
        // to children 0 to 3. The direction flips when the last child's alpha leaves the range 0
        // to 0.5, so the warning pulses. Above 15 % it fades out instead.
        if(Player_Hp <= 0.15f){
            Color Z;
            Z = Low.transform.GetChild(3).GetComponent<Text>().color;
            if(Low_Change){
                Z.a += 0.008f;
            }else{
                Z.a -= 0.008f;
            }
            Text Hp_Tex = Low.transform.GetChild(3).GetComponent<Text>();
            Text Number = Low.transform.GetChild(2).GetComponent<Text>();
            Low.transform.GetChild(1).GetComponent<Image>().color = Low.transform.GetChild(0).GetComponent<Image>().color = Z;
            Hp_Tex.color = Number.color = Z;
            if(Low.transform.GetChild(Low.transform.childCount-1).GetComponent<Text>().color.a <0 || Low.transform.GetChild(Low.transform.childCount-1).GetComponent<Text>().color.a >0.5f){
                    Low_Change = !Low_Change;
            }
        }else{
            if(Low.transform.GetChild(Low.transform.childCount-1).GetComponent<Text>().color.a >= 0){
                Color Z;
                Z = Low.transform.GetChild(3).GetComponent<Text>().color;
                Z.a -= 0.008f;
                Text Hp_Tex = Low.transform.GetChild(3).GetComponent<Text>();
                Text Number = Low.transform.GetChild(2).GetComponent<Text>();
                Low.transform.GetChild(1).GetComponent<Image>().color = Low.transform.GetChild(0).GetComponent<Image>().color = Z;
                Hp_Tex.color = Number.color = Z;
            }
        }
        // The flash rises 0.1 alpha per frame while turning 4.5 degrees per frame, so it peaks in
        // 10 frames at 45 degrees. It then clears Hit and fades back, and its rotation resets once
        // alpha is 0.05 or below.
        if(Hit){
            Hit_Img.color = new Color(Hit_Img.color.r, Hit_Img.color.g, Hit_Img.color.b, Mathf.MoveTowards(Hit_Img.color.a,1,0.1f));
            Vector3 Rotation = Hit_Img.rectTransform.localEulerAngles;
            Rotation.z += 4.5f;
            Hit_Img.rectTransform.localEulerAngles = Rotation;
            if(Hit_Img.color.a >=1){
                Hit = false;
            }
        }else{
            if(Hit_Img.color.a >= 0){
                Hit_Img.color = new Color(Hit_Img.color.r, Hit_Img.color.g, Hit_Img.color.b, Mathf.MoveTowards(Hit_Img.color.a,0,0.1f));
                if(Hit_Img.color.a <=0.05f){
                    Hit_Img.rectTransform.localEulerAngles = Vector3.zero;
                }
            }
        }
    }
    public void Shooting(){
        if(Bullet_Now > 0){
            Bullet_Now --;
            SetText();
        }
    }
    public void SetText(){
        GunAni.SetInteger("Bullet", Bullet_Now);
        NowBullet.text = Bullet_Now.ToString() + " \\ " + Bullet_Lit.ToString();
        Bullet_Text.text = Bullet_Now.ToString();
    }
    /// <summary>
    /// Zeroes the loaded count for display, keeping it in Before_reload for Reload to add back.
    /// </summary>
    public void BulletReset(){
        Before_reload = Bullet_Now;
        Bullet_Now = 0;
        SetText();
    }
    public void Reload(){
        if(Bullet_Lit>0){
            // For example, 3 left with 18 in reserve fills to 9 and leaves 12 in reserve. 3 left
            // with 4 in reserve gives 7 loaded and 0 in reserve.
            if(Bullet_Lit + Before_reload >= Bullet){
                Bullet_Lit -= Bullet - Before_reload;
                Bullet_Now = Bullet;
            }else{
                Bullet_Now = Bullet_Lit+Before_reload;
                Bullet_Lit -= Bullet_Lit;
            }
            SetText();
        }
    }
    public void Recovery_Hp(){
        // Adds 0.1 below 0.9 and otherwise caps at 1: 0.85 becomes 0.95, and 0.95 becomes 1.
        if(Player_Hp<0.9f){
            Player_Hp += 0.1f;
        }else{
            Player_Hp = 1;
        }
    }
}

/*
 * Builds the settings menu and applies each choice to the engine. Start fills the dropdowns from
 * the engine's quality levels, supported resolutions, full-screen modes and speaker modes, and
 * selects the entries in use now. UI callbacks apply each choice, and most of them play a click
 * through Player_Sound, which needs the AudioSource fetched in Start. Each frame, Update toggles
 * the panels on Escape, fades the tab labels, tints the panel images toward colour c chosen by
 * UI_CLICK, and in GameScene keeps the shown reticle image tinted with the picked colour. The aim
 * dropdowns and Vary_Aim are only set up when the active scene is named "GameScene".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class Option : MonoBehaviour
{
    #region 값 변경시 재생되는 효과음
    AudioSource Audio;
    #endregion
    #region 그래픽 모드
    public Dropdown Mode;
    #endregion
    #region 그래픽 품질
    public Dropdown DP;
    #endregion
    #region 해상도
    public Dropdown RE_DP;
    #endregion
    #region 오디오 소리 모드
    public Dropdown Audio_Mode;
    #endregion
    #region UI_Opeacity
    /// <summary>
    /// Target colour for the ui, Done and Done_Aim fade. Start seeds it from Dis.color, and
    /// UI_CLICK replaces it with the opened tab's colour at alpha 1.
    /// </summary>
    Color c;
    /// <summary>
    /// Fade switch: UI_CLICK sets it whenever c changes, and Update clears it once every tinted
    /// image equals c, which also stops the tab alpha fades.
    /// </summary>
    bool ChangeColor;
    public Text Dis;
    public GameObject D;
    public Text Au;
    public GameObject A;
    #endregion
    #region 볼륨 조정 
    public Slider BGM;
    #endregion
    #region 설정 및 메뉴
    public Image ui;
    public GameObject Setting_Image;
    public GameObject Setting;
    public Image Done;
    #endregion
    #region 조준경 뷰 Ingame
    public Image Done_Aim;
    public GameObject Reticle;
    public Dropdown Reticle_Type;
    public GameObject Aim;
    /// <summary>
    /// Filled in Start from Aim's first three children, one per Reticle_Type option. AimIndex is
    /// the index of the image currently shown and tinted.
    /// </summary>
    [HideInInspector] public Image[] Vary_Aim;
    [HideInInspector] public int AimIndex;
    /// <summary>
    /// Each name must match a static Color property, because STRING_COLOR looks the colour up by
    /// reflection on the lowercased name. The order is also the Aim_Color option order.
    /// </summary>
    readonly string[] color = { "white", "green", "yellow", "cyan" };
    public Dropdown Aim_Color;
    #endregion
    #region Logo Screen Quit
    public GameObject Quit;
    public GameObject Credit;
    #endregion

    /// <summary>
    /// String 을 Color로 리턴
    /// </summary>
    /// <param name="s">Parsing</param>
    Color STRING_COLOR(string s) => (Color)typeof(Color).GetProperty(s.ToLowerInvariant()).GetValue(null, null);

    #region 기본 설정.
    /// <summary>
    /// The dropdown indices built here are relied on later: the Mode index equals the
    /// FullScreenMode value, and the Audio_Mode index is one less than the AudioSpeakerMode value.
    /// </summary>
    private void Start()
    {
        Audio = GetComponent<AudioSource>();
        ChangeColor = true;
        c = Dis.color;
        DP.options.Clear();
        for (int i = 0; i < QualitySettings.names.Length; i++)
        {
            Dropdown.OptionData Da = new Dropdown.OptionData();
            Da.text = QualitySettings.names[i];
            DP.options.Add(Da);
        }
        // Options were added in QualitySettings.names order, so the current quality level is also
        // the matching dropdown index.
        DP.value = QualitySettings.GetQualityLevel();
        RE_DP.options.Clear();
        for (int i = 0; i < Screen.resolutions.Length; i++)
        {
            Dropdown.OptionData Da = new Dropdown.OptionData();
            Da.text = Screen.resolutions[i].width.ToString() + " X " + Screen.resolutions[i].height.ToString();
            RE_DP.options.Add(Da);
            // If several entries match the current screen size, the last one is selected. If none
            // matches, RE_DP.value is left unchanged.
            if (Screen.resolutions[i].width == Screen.width && Screen.resolutions[i].height == Screen.height)
            {
                RE_DP.value = i;
            }
        }
        Mode.options.Clear();
        // Enum values 0 to 3 are turned into their names, so the dropdown index converts straight
        // back to FullScreenMode in Resolution.
        for (int i = 0; i < 4; i++)
        {
            Dropdown.OptionData Da = new Dropdown.OptionData();
            Da.text = ((FullScreenMode)(i)).ToString();
            Mode.options.Add(Da);
        }
        Mode.value = (int)Screen.fullScreenMode;
        Audio_Mode.options.Clear();
        // Starting at 1 skips speaker-mode value 0, so each entry sits at index value − 1.
        // Dropping "Mode" and swapping "point" for "." turns, for example, Mode5point1 into 5.1.
        for (int i = 1; i < 8; i++)
        {
            Dropdown.OptionData Da = new Dropdown.OptionData();
            string s = ((AudioSpeakerMode)(i)).ToString();
            s = s.Replace("Mode", "");
            Da.text = s.Replace("point", ".");
            Audio_Mode.options.Add(Da);
        }
        Audio_Mode.value = (int)AudioSettings.GetConfiguration().speakerMode - 1;
        //아래 조건문은 GameScene에서만 작동하는 조건문입니다.
        if (SceneManager.GetActiveScene().name == "GameScene")
        {
            //조준경 색상 옵션
            Aim_Color.options.Clear();
            for (int i = 0; i < color.Length; i++)
            {
                Dropdown.OptionData Da = new Dropdown.OptionData();
                Da.text = color[i];
                Aim_Color.options.Add(Da);
            }
            // The chained assignment selects the first colour (white) in the dropdown and marks
            // reticle image 0 as the active one.
            Aim_Color.value = AimIndex = 0;
            //조준경 모드 타입 옵션
            Reticle_Type.options.Clear();
            string[] s = { "Default", "CrossHairs", "Attached CrossHairs" };
            for (int i = 0; i < 3; i++)
            {
                Dropdown.OptionData Da = new Dropdown.OptionData();
                Da.text =s[i];
                Reticle_Type.options.Add(Da);
            }
            Reticle_Type.value = 0;
            // Three slots, one per reticle type. Aim therefore needs at least three children that
            // each carry an Image.
            Vary_Aim = new Image[s.Length];
            for (int i = 0; i < Vary_Aim.Length; i++)
            {
                Vary_Aim[i] = Aim.transform.GetChild(i).GetComponent<Image>();
            }
        }
    }
    #endregion

    #region 업데이트 함수
    private void Update()
    {
        #region ESC Button 누르면 세팅 창이 나오거나 사라지는 코드입니다.
        if (SceneManager.GetActiveScene().name == "GameScene")
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                // Opening the panel pauses through ChangeView.Pause and frees the cursor.
                // Setting_Done undoes both when the panel closes.
                if (Setting_Image.activeInHierarchy == false)
                {
                    Setting_Image.SetActive(true);
                    ChangeView.Pause = true;
                    Cursor.visible = true;
                    Cursor.lockState = CursorLockMode.None;
                    Player_Sound();
                }
                else
                {
                    Setting_Done();
                }
            }
        }
        else
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                Setting_Done();
            }
        }
        #endregion
        #region 각각 값이 변경되면 변경되는 Color Value Change Function입니다.
        if (Setting_Image.activeInHierarchy && ChangeColor)
        {
            //Display or Audio 이미지의 색상 값 변경 효과 일종의 EasingFunction
            if (D.activeInHierarchy)
            {
                // Alpha moves 0.03 per frame, so going from 0.4 to fully opaque takes 20 frames.
                // The != guard skips the rewrite once the target is reached.
                if (Dis.color.a != 1)
                {
                    Dis.color = new Color(Dis.color.r, Dis.color.g, Dis.color.b, Mathf.MoveTowards(Dis.color.a, 1f, 0.03f));
                }
            }
            else
            {
                if (Dis.color.a != 0.4f)
                {
                    Dis.color = new Color(Dis.color.r, Dis.color.g, Dis.color.b, Mathf.MoveTowards(Dis.color.a, 0.4f, 0.03f));
                }
            }
            //아래 조건문 부터 위 조건문과 같습니다.
            if (A.activeInHierarchy)
            {
                if (Au.color.a != 1)
                {
                    Au.color = new Color(Au.color.r, Au.color.g, Au.color.b, Mathf.MoveTowards(Au.color.a, 1f, 0.03f));
                }
            }
            else
            {
                if (Au.color.a != 0.4f)
                {
                    Au.color = new Color(Au.color.r, Au.color.g, Au.color.b, Mathf.MoveTowards(Au.color.a, 0.4f, 0.03f));
                }
            }
            //Ui → 설정 화면에 쓰이는 이미지 / Done → 설정을 끝마치고 종료하는데 눌리는 버튼.
            ui.color = new Color(Mathf.MoveTowards(ui.color.r, c.r, 0.02f), Mathf.MoveTowards(ui.color.g, c.g, 0.02f), Mathf.MoveTowards(ui.color.b, c.b, 0.02f), 1f);
            // Only RGB steps toward c, by 0.02 per frame, while alpha is held at 1. Going from 0
            // to 1 on a channel takes 50 frames.
            Done.color = new Color(Mathf.MoveTowards(Done.color.r, c.r, 0.02f), Mathf.MoveTowards(Done.color.g, c.g, 0.02f), Mathf.MoveTowards(Done.color.b, c.b, 0.02f), 1f);
            //아래 조건문은 GameScene에서만 작동하는 조건문입니다.
            if (SceneManager.GetActiveScene().name == "GameScene")
            {
                Done_Aim.color = new Color(Mathf.MoveTowards(Done_Aim.color.r, c.r, 0.02f), Mathf.MoveTowards(Done_Aim.color.g, c.g, 0.02f), Mathf.MoveTowards(Done_Aim.color.b, c.b, 0.02f), 1f);
            }
            if (SceneManager.GetActiveScene().name == "GameScene")
            {
                // In GameScene, Done_Aim must also have reached c before the fade stops, because
                // only that scene tints it.
                if (ui.color == c && Done.color == c && Done_Aim.color == c)
                {
                    ChangeColor = false;
                }
            }
            else
            {
                if (ui.color == c && Done.color == c)
                {
                    ChangeColor = false;
                }
            }
        }
        #endregion
        #region 조준경 값에 변경시 변경되는 색상 함수입니다.
        // Runs only while the reticle panel is open. The shown aim image is retinted whenever its
        // RGB differs from the named colour selected, and its own alpha is kept.
        if (SceneManager.GetActiveScene().name == "GameScene" && Reticle.activeInHierarchy)
        {
            //조준경 모드 전환시 전환되는 색상 값 변경 함수.
            if ((Vary_Aim[AimIndex].color.r != STRING_COLOR(color[Aim_Color.value]).r) ||
               (Vary_Aim[AimIndex].color.g != STRING_COLOR(color[Aim_Color.value]).g) ||
               (Vary_Aim[AimIndex].color.b != STRING_COLOR(color[Aim_Color.value]).b))
            {
                Vary_Aim[AimIndex].color = new Color(STRING_COLOR(color[Aim_Color.value]).r, STRING_COLOR(color[Aim_Color.value]).g, STRING_COLOR(color[Aim_Color.value]).b, Vary_Aim[AimIndex].color.a);
            }
        }
        #endregion
    }
    #endregion

    #region Qualitiy 품질 수정
    /// <summary>
    /// The dropdown index is passed straight in as the quality level. The true argument also
    /// applies the expensive changes. The click sounds only while the settings panel is open.
    /// </summary>
    public void SetQuality()
    {
        QualitySettings.SetQualityLevel(DP.value, true);
        if (Setting_Image.activeInHierarchy)
        {
            Player_Sound();
        }
    }
    #endregion

    #region Resolution 해상도 수정
    public void Resolution()
    {
        // The index maps back into Screen.resolutions in the same order Start listed it. The mode
        // comes from the Mode index cast back to FullScreenMode.
        Screen.SetResolution(Screen.resolutions[RE_DP.value].width, Screen.resolutions[RE_DP.value].height, (FullScreenMode)Mode.value);
        if (Setting_Image.activeInHierarchy)
        {
            Player_Sound();
        }
    }
    #endregion

    #region 오디오 모드 세팅
    public void Audio_Mode_Change()
    {
        AudioConfiguration A = AudioSettings.GetConfiguration();
        // Adding 1 undoes the offset from Start. AudioSettings.Reset then reinitialises audio
        // output with the changed configuration.
        A.speakerMode = (AudioSpeakerMode)(Audio_Mode.value + 1);
        AudioSettings.Reset(A);
        if (Setting_Image.activeInHierarchy)
        {
            Player_Sound();
        }
    }
    #endregion

    #region 음량 조절 
    public void Change_Audio()
    {
        // The slider value becomes the global listener volume, which scales every AudioSource.
        AudioListener.volume = BGM.value;
    }
    #endregion

    #region Done 버튼을 눌렀을때 발동하는 함수.
    /// <summary>
    /// In GameScene, closes the innermost open layer first. Reticle goes while Setting is open,
    /// then Setting, and last Setting_Image, which also unpauses and locks the cursor. Elsewhere it
    /// closes Setting_Image, else Credit, else toggles Quit.
    /// </summary>
    public void Setting_Done()
    {
        //만약 GameScene이면 아래 조건문 발동
        if (SceneManager.GetActiveScene().name == "GameScene")
        {
            if (Setting.activeInHierarchy == false && Reticle.activeInHierarchy == false && Setting_Image.activeInHierarchy)
            {
                Player_Sound();
                Setting_Image.SetActive(false);
                ChangeView.Pause = false;
                Cursor.visible = false;
                Cursor.lockState = CursorLockMode.Locked;
            }
            else if (Setting.activeInHierarchy && Reticle.activeInHierarchy == false)
            {
                Player_Sound();
                Setting.SetActive(false);
            }
            else if (Setting.activeInHierarchy && Reticle.activeInHierarchy)
            {
                Player_Sound();
                Reticle.SetActive(false);
            }
        }
        else //아니면 해당 조건문이 발동
        {
            if (Setting_Image.activeInHierarchy)
            {
                Player_Sound();
                Setting_Image.SetActive(false);
            }
            else if (Credit.activeInHierarchy)
            {
                Credit.SetActive(false);
                Player_Sound();
            }
            else
            {
                // With neither Setting_Image nor Credit open, Escape or Done shows the Quit panel,
                // and pressing again hides it.
                Quit.SetActive(!Quit.activeInHierarchy);
                Player_Sound();
            }
        }
    }
    #endregion

    #region UI_CLICKED
    public void UI_CLICK(bool _display)
    {
        Player_Sound();
        if (_display)
        {
            // The colour of the tab being opened, at full alpha like ui and Done, becomes the target
            // for their fade.
            c = Dis.color;
            D.SetActive(true);
            A.SetActive(false);
        }
        else
        {
            D.SetActive(false);
            A.SetActive(true);
            c = Au.color;
        }
        c.a = 1;
        // Restarts the Update fade toward the new target, even if an earlier fade had already
        // finished.
        ChangeColor = true;
    }
    #endregion

    #region Change Aim Setting
    public void Set_Menu()
    {
        Player_Sound();
        Reticle.SetActive(true);
    }
    /// <summary>
    /// Shows only the reticle image picked in Reticle_Type. Moving AimIndex makes Update tint the
    /// newly shown image with the selected colour.
    /// </summary>
    public void ChooseWhat()
    {
        Player_Sound();
        if (AimIndex != Reticle_Type.value)
        {
            Vary_Aim[AimIndex].gameObject.SetActive(false);
            Vary_Aim[Reticle_Type.value].gameObject.SetActive(true);
            AimIndex = Reticle_Type.value;
        }
    }
    #endregion

    #region Change Start/Option/Quit 화면 전환.
    /// <summary>
    /// 0 resumes play the same way Setting_Done does, 1 opens the Setting panel, and any other
    /// value plays the click and quits.
    /// </summary>
    public void Click_Menu(int n)
    {
        if (n == 0)
        {
            Setting_Image.SetActive(false);
            ChangeView.Pause = false;
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;
            Player_Sound();
        }
        else if (n == 1)
        {
            Setting.SetActive(true);
            Player_Sound();
        }
        else
        {
            Player_Sound();
            Application.Quit();
        }
    }
    #endregion
    /// <summary>
    /// Shared click effect; Audio is only assigned in Start, so this relies on Start having run.
    /// </summary>
    public void Player_Sound()
    {
        Audio.Play();
    }
}

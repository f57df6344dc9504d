/*
 * Drives the title menu. Start fills A from the children of Sound and plays the first. Update
 * first fades the Go image out; then, with Be_Start set, it loops those tracks in child order and
 * handles mouse hover, press and release on 3D buttons tagged "Finish". On release it calls
 * Text_Sync.Sync(false) on the pressed object, which may set the static Loading flag; Update then
 * shows Go, fades it in and loads LoadingScene. Menu input is ignored while any of the Option
 * object's Quit, Credit or Setting_Image panels is active.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class Logo : MonoBehaviour
{
    /// <summary>
    /// Start clears this flag because a static keeps its value across scene loads.
    /// </summary>
    public static bool Loading;
    public Image Go;
    bool Be_Start;
    Option O;
    /// <summary>
    /// The button currently highlighted or pressed, or null. Hover only claims a button while this
    /// is null, so a second button is not highlighted until it is cleared.
    /// </summary>
    Transform T;
    public Transform Sound;
    AudioSource[] A;
    int Idx;
    // Start is called before the first frame update
    void Start()
    {
        Idx = 0;
        O = GetComponent<Option>();
        Be_Start = false;
        Loading = false;
        T = null;
        A = new AudioSource[Sound.childCount];
        for(int i=0; i<A.Length; i++){
            A[i] = Sound.GetChild(i).GetComponent<AudioSource>();
        }
        A[Idx].Play();
    }
    void Update()
    {
        if(Be_Start){
            // When the current track ends, the next child's source plays, and after the last one
            // Idx wraps to 0. With three tracks the order is 0, 1, 2, 0.
            if(!A[Idx].isPlaying){
                if(Idx < A.Length - 1){
                    Idx++;
                    A[Idx].Play();
                }else{
                    Idx = 0;
                    A[Idx].Play();
                }
                Debug.Log(Idx);
            }
            if(!O.Quit.activeInHierarchy && !O.Credit.activeInHierarchy && !O.Setting_Image.activeInHierarchy){
                RaycastHit Ray;
                if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out Ray)){
                    // A press darkens the button to 87/255 gray and syncs its label to the parent
                    // color. Plain hover turns both white, but only with the mouse button fully up
                    // and no button already claimed.
                    if(Ray.collider != null && Ray.transform.tag == "Finish"){
                        if(Input.GetMouseButtonDown(0)){
                            T = Ray.transform;
                            Color T_Color = new Color(87/255f,87/255f,87/255f);
                            T.GetComponent<Text_Sync>().Sync(true);
                            T.GetComponent<Renderer>().material.SetColor("_BaseColor", T_Color);
                            T.GetChild(0).GetComponent<TextMesh>().color = Color.gray;
                        }else if(!Input.GetMouseButtonUp(0) && !Input.GetMouseButton(0) && T == null){
                            T = Ray.transform;
                            T.GetComponent<Renderer>().material.SetColor("_BaseColor", Color.white);
                            T.GetChild(0).GetComponent<TextMesh>().color = Color.white;
                        }
                    }
                }else{
                    // Moving off every collider restores the idle gray, unless the button is held.
                    if(T != null && !Input.GetMouseButton(0) && !Input.GetMouseButtonUp(0)){
                        Color T_Color = new Color(171/255f,171/255f,171/255f);
                        T.GetComponent<Renderer>().material.SetColor("_BaseColor", T_Color);
                        T.GetChild(0).GetComponent<TextMesh>().color = new Color(191/255f,191/255f,191/255f);
                        T = null;
                    }
                }
                // A release ends a press anywhere on screen, even off the button, so the pressed
                // button's action still fires. Its colors return to idle gray (171 body, 191
                // text), and O.Player_Sound is called.
                if(Input.GetMouseButtonUp(0)){
                    if(T != null){
                        T.GetComponent<Text_Sync>().Sync(false);
                        Color T_Color = new Color(171/255f,171/255f,171/255f);
                        T.GetComponent<Renderer>().material.SetColor("_BaseColor", T_Color);
                        T.GetChild(0).GetComponent<TextMesh>().color = new Color(191/255f,191/255f,191/255f);
                        O.Player_Sound();
                        T = null;
                    }
                    
                }
            }
            if(Loading){
                // Go is activated on one frame and only starts fading in on the next. The scene
                // loads once Go's alpha reaches 1, about 34 frames from 0 at 0.03 per frame.
                if(Go.gameObject.activeInHierarchy){
                    Go.color = new Color(Go.color.r, Go.color.g, Go.color.b, Mathf.MoveTowards(Go.color.a, 1, 0.03f));
                    if(Go.color.a>=1){
                    SceneManager.LoadScene("LoadingScene");
                    }
                }else{
                    Go.gameObject.SetActive(true);
                }
            }
        }else{
            // Be_Start stays false until Go has fully faded out, so no menu input or music cycling
            // runs before that.
            Go.color = new Color(Go.color.r, Go.color.g, Go.color.b, Mathf.MoveTowards(Go.color.a, 0, 0.03f));
            if(Go.color.a <= 0){
                Go.gameObject.SetActive(false);
                Be_Start = true;
            }
        }
    }
}

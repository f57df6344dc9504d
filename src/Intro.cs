using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class Intro : MonoBehaviour
{
    public ParticleSystem P;
    public AudioSource A,A_0, A_1, A_2;
    public Image I;
    bool Done;
    public Image Img;
    public Text T;
    public Image Panel;
    // Start is called before the first frame update
    void Start()
    {
        Done = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Once Done is set, the panel fade continues every frame whatever the fill amount is. The
        // Animator is disabled only on the first such frame.
        if(I.fillAmount >= 1 || Done){
            if(!Done){
                GetComponent<Animator>().enabled = false;
                Done = true;
            }
            Panel.color = new Color(Panel.color.r, Panel.color.g, Panel.color.b, Mathf.MoveTowards(Panel.color.a,1,0.01f));
            if(Panel.color.a >= 1){
                Load_Scene();
            }
        }
        if(I.fillAmount < 1){
            if(Input.GetKey(KeyCode.Space)){
                I.color = new Color(I.color.r,I.color.g, I.color.b, Mathf.MoveTowards(I.color.a,1,0.03f));
                Img.color = new Color(Img.color.r, Img.color.g, Img.color.b, Mathf.MoveTowards(Img.color.a,1,0.03f));
                T.color = new Color(T.color.r, T.color.g, T.color.b, Mathf.MoveTowards(T.color.a,1,0.03f));
                // From empty, about 125 held frames fill the bar, since each frame adds 0.008.
                I.fillAmount = Mathf.MoveTowards(I.fillAmount, 1, 0.008f);
            }else{
                I.color = new Color(I.color.r,I.color.g, I.color.b, Mathf.MoveTowards(I.color.a,0,0.03f));
                Img.color = new Color(Img.color.r, Img.color.g, Img.color.b, Mathf.MoveTowards(Img.color.a,0,0.03f));
                T.color = new Color(T.color.r, T.color.g, T.color.b, Mathf.MoveTowards(T.color.a,0,0.03f));
                I.fillAmount = Mathf.MoveTowards(I.fillAmount, 0, 0.008f);
            }
        }
    }
    void Spark(){
        P.Play();
        P.transform.GetChild(1).GetComponent<AudioSource>().Play();
    }
    void Boom(int n){
        // The sound depends on the name of the Animator's current clip on layer 0. "Break 0" with
        // an n of 0 plays A, and any other n plays A_1 and A_2 together. "Break" plays A_0, and
        // other clips play nothing.
        if(GetComponent<Animator>().GetCurrentAnimatorClipInfo(0)[0].clip.name == "Break 0"){
            if(n == 0){
                A.Play();
            }else{
                A_1.Play();
                A_2.Play();
            }
        }else if(GetComponent<Animator>().GetCurrentAnimatorClipInfo(0)[0].clip.name == "Break"){
            A_0.Play();
        }
    }
    void Load_Scene(){
        UnityEngine.SceneManagement.SceneManager.LoadScene("LogoScene");
    }
    void isDone(){
        Done = true;
    }
}

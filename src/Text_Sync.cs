/*
 * Acts as the label of a menu button. Logo calls Sync(true) on press to tint the label with its
 * parent Image's color. On release it calls Sync(false), which resets the label to white, plays
 * the click sound unless the object is named "Dont", and runs the action chosen by the object's
 * name.
 */
using UnityEngine;
using UnityEngine.UI;

public class Text_Sync : MonoBehaviour
{
    Image P;
    Text T;
    public Image I;
    public AudioSource Audio;
    // Start is called before the first frame update
    void Start()
    {
        if(transform.parent != null){
            P = transform.parent.GetComponent<Image>();
        }
        T = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void Sync(bool Press){
        if(Press){
            if(P != null){
                T.color = P.color;
            }
        }else{
            if(T.name != "Dont"){
                Audio.Play();
            }
            T.color = Color.white;
            // "Start" sets Logo.Loading, which Logo's Update turns into the loading screen.
            // "Setting", "Credits" and "Exit" show panel I, "Keep" hides it and "Yes" quits.
            if(T.name == "Start"){
            Logo.Loading = true;
            }else if(T.name == "Setting" || T.name == "Credits" || T.name == "Exit"){
                I.gameObject.SetActive(true);
            }else if(T.name == "Keep"){
                I.gameObject.SetActive(false);
            }else if(T.name == "Yes"){
                Application.Quit();
            }
        }
    }
}

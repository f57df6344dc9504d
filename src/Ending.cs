using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class Ending : MonoBehaviour
{
    public bool End;

    /// <summary>
    /// Revealed one character per key press; its length also anchors Idx's later thresholds.
    /// </summary>
    private readonly string s = "TASKKILL /F /IM BRAINWASHING.EXE";

    public TextMesh T;
    private float time;
    private bool Do;
    /// <summary>
    /// Counts revealed characters up to s.Length, becomes s.Length + 1 after Enter, then grows by
    /// one per finished dot cycle until s.Length + 3.
    /// </summary>
    private int Idx;

    public Transform Pos, target;
    public Transform Box;

    public Text tex;
    public Image I;
    /// <summary>
    /// Stage of Type from 1 to 4; the move from 1 to 2 happens only when the parameterless Typing
    /// coroutine finishes.
    /// </summary>
    private int End_;

    public AudioSource A;
    public AudioSource[] Type_A;
    void Start()
    {
        Do = true;
        End_ = 1;
        time = 0;
        Idx = 0;
        Box.gameObject.SetActive(false);
    }

    void Update()
    {
        if(Box.gameObject.activeInHierarchy)
        {
            // The clip plays on while the box is active, until the command is entered.
            if(!A.isPlaying && Idx <= s.Length) A.Play();
            // Drops the box 0.3 units per frame until it is at or below 24.4, so it can end up to
            // 0.3 below that mark.
            if(Box.position.y > 24.4f)
            {
                Vector3 vec = Box.position;
                vec.y -= 0.3f;
                Box.position = vec;
            }
        }

        if (End == true)
        {
            if (Camera.main.transform.position != Pos.position)
            {
                Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, Pos.position, 0.5f);
            }
            Camera.main.transform.parent = target;
            Camera.main.transform.rotation = Quaternion.Lerp(Camera.main.transform.rotation, Quaternion.identity, 0.05f);
            Type();
        }
    }

    IEnumerator Typing(string str)
    {
        tex.text = "";
        foreach (char c in str)
        {
            tex.text += c;
            Type_A[Random.Range(0, Type_A.Length)].Play();
            yield return new WaitForSeconds(0.15f);
        }
    }

    /// <summary>
    /// The local s shadows the command field, and stage 2 only begins after the whole line has been
    /// typed.
    /// </summary>
    IEnumerator Typing()
    {
        T.text = "";
        string s = "PROCESS SHUTDOWN";
        foreach (char c in s)
        {
            T.text += c;
            Type_A[Random.Range(0, Type_A.Length)].Play();
            yield return new WaitForSeconds(0.15f);
        }
        End_ = 2;
    }

    private void Type()
    {
        if (End_ == 1)
        {
            if (Idx < s.Length)
            {
                time += Time.deltaTime;
                if (time >= 0.8f)
                {
                    time = 0;
                    // Toggles a trailing underscore every 0.8 seconds to blink a cursor.
                    T.text = Do ? T.text.Insert(T.text.Length, "_") : T.text.Remove(T.text.Length - 1);
                    Do = !Do;
                }

                if (Input.anyKeyDown)
                {
                    Idx++;

                    Type_A[Random.Range(0, Type_A.Length)].Play();
                    T.text = s.Substring(0, Idx);
                    T.text += " ";
                }
            }
            else if (Idx == s.Length && Input.GetKeyUp(KeyCode.Return))
            {
                // Pushing Idx past s.Length stops both stage-1 branches from firing again while
                // the coroutine types.
                Idx += 1;
                Type_A[Random.Range(0, Type_A.Length)].Play();
                StartCoroutine(Typing());
                A.Stop();
                time = 0;
            }
        }
        else if(End_ == 2)
        {
            if (Idx < s.Length + 3)
            {
                time += Time.deltaTime;
                if (time >= 0.5f)
                {
                    time = 0;

                    // Three trailing dots complete a cycle: every dot is cleared and Idx advances,
                    // so two cycles take Idx from s.Length + 1 to s.Length + 3.
                    if (T.text[T.text.Length-3] == '.' && T.text[T.text.Length-2] == '.' && T.text[T.text.Length-1] == '.')
                    {
                        T.text = T.text.Replace(".", "");
                        Idx++;
                    }
                    else
                    {
                        T.text += ".";
                    }
                }
            }

            if (Idx == s.Length + 3)
            {
                // Alpha rises 0.01 per frame, so the fade-in takes about 100 frames from fully
                // transparent.
                I.color = new Color(1, 1, 1, Mathf.MoveTowards(I.color.a, 1, 0.01f));
                if(I.color.a >= 1)
                {
                    StartCoroutine(Typing("GOOD JOB BUDDY"));
                    time = 0;
                    End_ = 3;
                }
            }
        }
        else if (End_ == 3)
        {
            // Waiting starts only after the coroutine has typed the full line.
            if (tex.text == "GOOD JOB BUDDY")
            {
                time += Time.deltaTime;
                if (time >= 3f)
                {
                    StartCoroutine(Typing("THANK YOU FOR PLAYING"));
                    time = 0;
                    End_ = 4;
                }
            }
        }
        else
        {
            if (tex.text == "THANK YOU FOR PLAYING")
            {
                time += Time.deltaTime;
                if (time >= 2f)
                {
                    // The three-argument Color keeps alpha at 1 while RGB drops 0.02 per frame,
                    // taking about 50 frames from white to black.
                    I.color = new Color(Mathf.MoveTowards(I.color.r, 0, 0.02f),
                                        Mathf.MoveTowards(I.color.g, 0, 0.02f),
                                        Mathf.MoveTowards(I.color.b, 0, 0.02f));
                    if (I.color.r <= 0)
                    {
                        Cursor.visible = true;
                        Cursor.lockState = CursorLockMode.None;
                        SceneManager.LoadScene("LogoScene");
                    }
                }
            }
        }
    }
}

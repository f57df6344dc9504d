using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;
public static class VALUE
{
    #region 연구자 유형 점수 (Static Class)
    public static int Number = 100;
    #endregion
}
public class Result : MonoBehaviour
{
    #region 연구자 유형 화면 재생 효과음.
    private AudioSource Audio;
    #endregion
    #region 주기적으로 재생되는 파티클 이펙트입니다.
    public ParticleSystem P;
    #endregion
    #region 일종의 이지팅 비율.
    public Image I; public Text Num;
    /// <summary>
    /// Overlay state: 0 idle, 1 fading out, 2 fading in then LoadingScene, 3 fading in then
    /// LogoScene.
    /// </summary>
    private int On;
    #endregion
    #region 파티클 이펙트 재생 주기 타이머.
    private float T_T;
    #endregion
    private void Start()
    {
        T_T = 0f;
        Audio = GetComponent<AudioSource>();
        On = 0;
        StartCoroutine(T());
        Num.text = "No." + VALUE.Number.ToString();
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
        Idx = 0;
        // Sound must have at least one child with an AudioSource, since A[0] is played straight
        // away.
        A = new AudioSource[Sound.childCount];
        for(int i=0; i < A.Length;i++) {
            A[i] = Sound.GetChild(i).GetComponent<AudioSource>();
        }
        A[Idx].Play();
    }

    private void Update()
    {
        if(A[Idx].isPlaying == false) {
            // Plays the tracks in order and wraps around: with 3 tracks, the end of index 2 starts
            // index 0 again.
            if(Idx>=A.Length - 1) {
                Idx = 0;
                A[Idx].Play();
            }
            else {
                Idx++;
                A[Idx].Play();
            }
        }
        T_T += Time.deltaTime;
        // The timer is reset to 0 rather than reduced by 4, so each burst comes at least 4 seconds
        // after the last.
        if (T_T >= 4f)
        {
            T_T = 0f;
            P.Play();
            // The burst sound comes from P's second child (index 1).
            P.transform.GetChild(1).GetComponent<AudioSource>().Play();
        }
        //On 변수 따라 변경되는 이지팅 값으로 값이 변경.
        if (On == 1)
        {
            I.color = new Color(I.color.r, I.color.g, I.color.b, Mathf.MoveTowards(I.color.a, 0f, 0.02f));
            if (I.color.a <= 0)
            {
                On = 0;
                I.gameObject.SetActive(false);
            }
        }
        #region 화면 전환 함수
        else if (On > 1)
        {
            I.color = new Color(I.color.r, I.color.g, I.color.b, Mathf.MoveTowards(I.color.a, 1f, 0.02f));
            if (I.color.a >= 1)
            {
                if (On == 2)
                {
                    SceneManager.LoadScene("LoadingScene");
                }
                else
                {
                    SceneManager.LoadScene("LogoScene");
                }
            }
        }
        #endregion
    }
    #region UI 변경 함수 → Yes or No 버튼 눌렀을때 On 변수를 S조절하는 함수.
    public void Click_UI(bool Yes)
    {
        I.gameObject.SetActive(true);
        Audio.Play();
        if (Yes)
        {
            On = 2;
        }
        else
        {
            On = 3;
        }
    }
    #endregion

    /// <summary>
    /// Waits 0.5 seconds, then starts the fade-out of the overlay.
    /// </summary>
    IEnumerator T()
    {
        yield return new WaitForSeconds(0.5f);
        On = 1;
    }
    #region 사운드 관련 참조 → 배경음을 순서대로 반복 재생합니다.
    public Transform Sound;
    AudioSource[] A;
    int Idx;
    #endregion
}

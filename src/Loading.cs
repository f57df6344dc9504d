/*
 * Shows a loading scene while GameScene loads in the background, holding its activation until a
 * five-second bar finishes. Meanwhile a TV light flickers through random colors.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{
    public Image S; //로딩바

    private bool IsDone;
    private float T;  //로딩 바 차오를 용
    private AsyncOperation OP;  //백그라운드에서 씬 불러옴

    public Light TV;
    public Renderer TV_light;
    float T_Light;
    float Limit_T;

    void Start()
    {
        StartCoroutine(StartLoad("GameScene"));  //코루틴 가동
        Limit_T = Random.Range(0.1f, 1f);
    }

    void Update()
    {
        if (IsDone)
        {
            T += Time.deltaTime;
            S.fillAmount = T / 5;
            // Activation is allowed only after 5 s of T. If the load is still below 0.9 by then,
            // the scene switches once it gets there.
            if (T >= 5)
            {
                OP.allowSceneActivation = true;
            }
            T_Light += Time.deltaTime;
            // After each random wait of 0.1 to 1 s, the TV material's emission gets a new random
            // opaque color and the light copies it.
            if(T_Light >= Limit_T){
                T_Light = 0;
                Limit_T = Random.Range(0.1f, 1f);
                TV_light.material.SetColor("_EmissionColor", new Color(Random.Range(0,1f), Random.Range(0,1f), Random.Range(0,1f), 1));
                TV.color = TV_light.material.GetColor("_EmissionColor");
            }
        }
    }

    public IEnumerator StartLoad(string strSceneName)
    {
        // After the 0.7 s wait the async load starts. IsDone is set before polling, so Update's
        // timed fill starts at once and shares S with the progress writes below.
        yield return new WaitForSeconds(0.7f);

        OP = SceneManager.LoadSceneAsync(strSceneName);
        OP.allowSceneActivation = false;  //자동으로 씬이 넘어가는것을 방지

        if (!IsDone)
        {
            IsDone = true;
            //100% 돌아갔는지 검사
            while (OP.progress < 0.9f)
            {
                // Unity halts progress at 0.9 while activation is held, so this loop ends there
                // rather than at 1.
                S.fillAmount = OP.progress;
                yield return true;
            }
        }
    }
}

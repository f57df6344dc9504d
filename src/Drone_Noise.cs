/*
 * Scrolls the Image material's texture vertically over time while the game isn't paused, keeping
 * the saved horizontal offset, and puts the saved offset back when the component is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class Drone_Noise : MonoBehaviour
{
    public float scrollSpeed;
    private Vector3 savedOffset;
    private Image render;

    private void Start()
    {
        render = GetComponent<Image>();
        savedOffset = render.material.mainTextureOffset;
    }

    private void Update()
    {
        if(!ChangeView.Pause)
        {
            // Mathf.Repeat wraps the value into 0 to 1; at scrollSpeed 0.5 and time 3, y is 0.5.
            float y = Mathf.Repeat(Time.time * scrollSpeed, 1);
            Vector2 offset = new Vector2(savedOffset.x, y);
            render.material.SetTextureOffset("_MainTex", offset);
        }
    }

    void OnDisable()
    {
        render.material.SetTextureOffset("_MainTex", savedOffset);
    }
}

/*
 * Blinks a text object and an image while blinking is on, counting physics steps: one step in ten
 * is hidden and the rest are shown. When blinking is off, both stay hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class gogogo : MonoBehaviour
{
    public GameObject GoGoGoText;
    public Image GoGoGoImg;

    bool isBlinking;
    int blinkSteps;

    private void FixedUpdate()
    {
        if (isBlinking)
        {
            blinkSteps++;
            if (blinkSteps % 10 < 1)
            {
                GoGoGoText.SetActive(false);
                // Alpha 0 hides the image while keeping it active.
                GoGoGoImg.color = new Color(1f, 1f, 1f, 0f);
            }
            else
            {
                GoGoGoText.SetActive(true);
                GoGoGoImg.color = Color.white;
            }
        }
        else
        {
            GoGoGoText.SetActive(false);
            GoGoGoImg.color = new Color(1f, 1f, 1f, 0f);
        }
    }

    public void SetBlinking(bool blinking)
    {
        isBlinking = blinking;
    }
}

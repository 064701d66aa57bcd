/*
 * Raises an Image's alpha by one unit per second until it is fully opaque, so a fade from
 * transparent takes one second. After that it stops changing the color.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeToBlack : MonoBehaviour
{
    private Image img;
    private bool isFading = true;

    private void Awake()
    {
        img = GetComponent<Image>();
    }

    private void Update()
    {
        if (img != null)
        {
            if (isFading)
            {
                Color oldCol = img.color;
                oldCol.a += Time.deltaTime;
                if (oldCol.a >= 1)
                {
                    oldCol.a = 1;
                    isFading = false;
                }
                img.color = oldCol;
            }
        }
    }
}

/*
 * Fades an Image in by one alpha unit per second and loads the "Credits" scene on the frame alpha
 * reaches 1; clearing isFading prevents a second load request.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FadeToCredits : MonoBehaviour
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
                    // LoadScene takes effect after this frame, so the final color below is still
                    // assigned.
                    GoToCredits();
                }
                img.color = oldCol;
            }
        }
    }

    private void GoToCredits()
    {
        SceneManager.LoadScene("Credits");
    }
}

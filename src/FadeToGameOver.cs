/*
 * Fades an Image to opaque over timeToGoToGameOver seconds, holds it for another half second, then
 * loads the "GameOver" scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FadeToGameOver : MonoBehaviour
{
    private Image img;
    private bool isFading = true;
    private float currentTime = 0;
    private float timeToGoToGameOver = 2f;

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
                // Alpha is computed from elapsed time rather than incremented, so the Image's
                // starting alpha has no effect.
                currentTime += Time.deltaTime;

                Color oldCol = img.color;
                // Alpha is time divided by timeToGoToGameOver, e.g. 1 second gives alpha 0.5.
                oldCol.a = currentTime / timeToGoToGameOver;

                if (oldCol.a >= 1)
                {
                    oldCol.a = 1;
                }
                img.color = oldCol;

                // The scene loads at 2.5 s; alpha reaches 1 at 2 s and stays clamped for the extra
                // 0.5 s.
                if (currentTime >= timeToGoToGameOver + 0.5f)
                {
                    isFading = false;
                    SceneManager.LoadScene("GameOver");
                }
            }
        }
    }
}

/*
 * Title screen: shows the hiscore from the persistent main object. StartGame disables the buttons,
 * adds a fade overlay and starts a two-second countdown that fades the music before loading Game.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class Title : MonoBehaviour
{
    public GameObject FadeToBlack;

    public GameObject canvas;
    public Button startBtn;
    public Button quitBtn;
    public AudioSource music;
    public TextMeshProUGUI hiscoreText;

    float timeTilNextScene = 2f;
    float startTime = 2f;

    bool isFading = false;

    Main main;

    private void Start()
    {
        main = GameObject.Find("main").GetComponent<Main>();
        int hiscore = main.hiscore;
        hiscoreText.text = "Hiscore: " + hiscore;
    }

    private void Update()
    {
        if (isFading)
        {
            timeTilNextScene -= Time.deltaTime;
            // Volume falls from 0.5 to 0 as the countdown runs; with one second left it is 0.25.
            music.volume = Mathf.Lerp(0f, 0.5f, timeTilNextScene / startTime);

            if (timeTilNextScene <= 0f)
            {
                music.Stop();
                isFading = false;
                OnSceneLoadGame();
            }
        }
    }

    public void StartGame()
    {
        isFading = true;
        // Disabling the Button components stops further clicks from restarting the fade.
        startBtn.enabled = false;
        quitBtn.enabled = false;
        Instantiate(FadeToBlack, canvas.transform);
    }

    void OnSceneLoadGame()
    {
        SceneManager.LoadScene("Game");
    }
}

/*
 * Sets up the credits screen: it shows the score held in Main and, if that beats main.hiscore,
 * stores it as the new high score and spawns the newHiscore banner.
 */
using UnityEngine;
using TMPro;

public class Credits : MonoBehaviour
{
    private Main main = null;
    private int score;
    public TextMeshProUGUI scoreText;
    public GameObject canvas;
    public GameObject newHiscore;

    void Start()
    {
        main = GameObject.Find("main").GetComponent<Main>();
        score = main.score;

        scoreText.text = "Score: " + score.ToString();

        int hiscore = main.hiscore;

        // A score equal to the high score does not count as a new one.
        if(score > hiscore)
        {
            main.hiscore = score;
            Instantiate(newHiscore, canvas.transform);
        }
    }
}

/*
 * Before the first scene loads, spawns the Resources prefab Main as a persistent object named main
 * that holds score, hiscore and health across scenes.
 */
using UnityEngine;

public class Main : MonoBehaviour
{
    public int score;
    public int hiscore;
    public int health = 6;

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    public static void LoadMain()
    {
        GameObject main = Instantiate(Resources.Load("Main")) as GameObject;
        DontDestroyOnLoad(main);
        main.name = "main";
    }
}

using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game through the example's scenes and plays it with its commands; no script may throw.
/// </summary>
public abstract class Play : IDisposable
{
    protected Play()
    {
        Scenes.Boot();
    }

    public void Dispose() => Assert.Equal(0, Host.Exceptions);

    protected static GameObject Tank => GameObject.Find("Tank");

    /// <summary>
    /// Opens a scene directly, with its chance seeded, and runs its first frame.
    /// </summary>
    protected static void Open(string scene)
    {
        Random.InitState(7);
        Run("scene " + scene, "wait 0.02");
    }

    protected static void Run(params string[] commands)
    {
        foreach (var command in commands)
        {
            Assert.Equal("", Commands.Run(command));
        }
    }

    protected static void Aim(Vector3 point) => Run(FormattableString.Invariant($"aim {point.x} {point.y}"));

    /// <summary>
    /// Runs frames until done, calling eachFrame before each; fails after that many seconds.
    /// </summary>
    protected static void Until(Func<bool> done, float seconds, Action eachFrame = null)
    {
        for (float time = 0; time < seconds && !done(); time += Time.deltaTime)
        {
            eachFrame?.Invoke();
            Host.Step();
        }
        Assert.True(done());
    }

    protected static string Text(string name) => GameObject.Find(name).GetComponent<TextMeshProUGUI>().text;

    protected static string Hearts() => string.Join(" ", new[] { "Heart1", "Heart2", "Heart3" }.Select(h => GameObject.Find(h).GetComponent<Image>().sprite.name));

    protected static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));

    protected static T One<T>() where T : Object => Object.FindObjectsOfType<T>().Single();

    /// <summary>
    /// Removes the level's crates, so that shots and drives meet only what a test puts there.
    /// </summary>
    protected static void ClearCrates()
    {
        foreach (Transform crate in GameObject.Find("Stuff").transform)
        {
            Object.Destroy(crate.gameObject);
        }
        Run("wait 0.02");
    }
}

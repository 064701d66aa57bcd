/*
 * Tests the game's rules on the Game and Boss scenes, using Play's helpers: each test opens a
 * scene with seeded chance, calls the controllers' methods directly, then checks hearts, the boss
 * bar, the score and crates. Play's Dispose then fails any test in which a script threw.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The rules that the jobs rest on: hearts, the health cap, one game over, the boss's bar and
/// bonus, boss bullets.
/// </summary>
public class RuleTests : Play
{
    [Theory]
    [InlineData("Game")]
    [InlineData("Boss")]
    public void HeartsShowEachHalfHeartHealthStopsAtSixAndGameOverComesOnce(string scene)
    {
        Open(scene);
        // Both controllers expose PlayerHealth, which takes a change counted in half hearts.
        Action<int> health = scene == "Game" ? One<GameController>().PlayerHealth : One<BossLevel>().PlayerHealth;
        var shown = new[] { "empty empty empty", "half empty empty", "full empty empty", "full half empty", "full full empty", "full full half", "full full full" };
        // Health is raised one half heart past its start, and the hearts must still read full,
        // which shows the cap of six.
        health(1);
        Assert.Equal(shown[6], Hearts());
        // The index into shown is the half hearts left, so the first loss must read "full full
        // half".
        for (int halfHearts = 5; halfHearts >= 0; halfHearts--)
        {
            health(-1);
            Assert.Equal(shown[halfHearts], Hearts());
        }
        // A loss past zero must still leave exactly one FadeToGameOver.
        health(-1);
        Assert.Single(Object.FindObjectsOfType<FadeToGameOver>());
    }

    [Fact]
    public void BossBarShowsHealthLeftAndHitsAfterDeathPayNothing()
    {
        Open("Boss");
        var level = One<BossLevel>();
        var fill = level.HealthBar.GetComponent<Image>();
        for (int hit = 1; hit <= 16; hit++)
        {
            level.DamageBoss();
        }
        // Sixteen hits take a quarter of the bar.
        Assert.Equal(0.75f, fill.fillAmount);
        // This loop runs one hit past an empty bar, and that extra hit must not change the score.
        for (int hit = 17; hit <= 65; hit++)
        {
            level.DamageBoss();
        }
        Assert.Equal(0f, fill.fillAmount);
        Assert.Equal("Score: 10000", Text("Score"));
    }

    [Fact]
    public void BossBulletsPassCrates()
    {
        Open("Boss");
        var crate = GameObject.Find("Boxes").transform.Cast<Transform>().First();
        var bullet = Object.Instantiate(One<BossController>().bossBullet, crate.position, Quaternion.identity);
        bullet.tag = "BossBullet";
        Run("wait 0.1");
        Assert.True(crate != null);
    }
}

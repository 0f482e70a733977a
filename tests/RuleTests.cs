/*
 * Checks single rules of the game. These include the high-score table, capped damage, bullet
 * pierce, when the root may be eaten, boss waves, number-range interpolation, and a tie at tenth
 * place. Most tests build the world with PlayTests.Start, place objects or raise events directly,
 * then advance frames with Run. The high-score tests go through PlayerPrefs and clear it first.
 */
using System.Collections.Generic;
using System.Linq;
using Game.Bunnies;
using Game.Environment;
using Game.Weapons;
using UnityEngine;
using Xunit;
using static Game.Tests.PlayTests;

// The engine keeps one world, so tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
  /// <summary>
  /// The rules that the game rests on.
  /// </summary>
  public class RuleTests
  {
    [Fact]
    public void HighScoresKeepTheTenBestHighestFirstAndLoadWhatWasSaved()
    {
      PlayerPrefs.DeleteAll();
      var manager = new HighScoreManager();
      // Adds twelve scores, 10 through 120.
      for (int score = 1; score <= 12; score++)
      {
        manager.Add($"P{score}", score * 10);
      }

      // A fresh manager loads from the saved prefs, so this proves that Add stored the table.
      var fresh = new HighScoreManager();
      fresh.Load();

      // Range(3, 10) reversed times 10 gives 120 down to 30. The two lowest scores, 10 and 20,
      // fall off the table of ten.
      Assert.Equal(Enumerable.Range(3, 10).Reverse().Select(s => s * 10), fresh.Scores.Select(s => s.score));
      Assert.Equal("P12", fresh.Scores[0].name);
    }

    [Fact]
    public void AHitDoesAtMostTheRemainingHealthAndABunnyDiesOnce()
    {
      var game = Start();
      var bunny = Object.Instantiate(game.rabbit, new Vector3(20, 20, 0), Quaternion.identity);
      bunny.Generate(1, 1);
      var weapon = new GameObject("Weapon").AddComponent<Weapon>();
      var hits = new List<float>();
      var deaths = 0;
      game.events.OnBunnyHit += (b, damage) => hits.Add(damage);
      game.events.OnBunnyDie += (b, damage) => deaths++;
      // The first hit uses the weapon's default damage.
      bunny.Hit(weapon);
      weapon.damage = 5;
      // This hit reports 1 rather than 5 because only that much health remains. The hit after it
      // finds the bunny dead, so it reports no damage and no second death.
      bunny.Hit(weapon);
      bunny.Hit(weapon);
      Assert.Equal(new[] { 1f, 1f }, hits);
      Assert.Equal(1, deaths);
    }

    [Fact]
    public void ABulletHitsOneBunnyMoreThanItsPierce()
    {
      var game = Start();
      Run("click TitlePlayButton");
      // The three rabbits stand in a column on the bullet's upward path from y = -8, at -6, -5 and
      // -4 in that order.
      var rabbits = new[] { -6, -5, -4 }.Select(y => Object.Instantiate(game.rabbit, new Vector3(6, y, 0), Quaternion.identity)).ToList();
      rabbits.ForEach(r => r.Generate(1, 0));
      var weapon = new GameObject("Weapon").AddComponent<Weapon>();
      weapon.pierce = 1;
      var bullet = Object.Instantiate(game.bullet, new Vector3(6, -8, 0), Quaternion.identity);
      bullet.Shoot(new Vector2(0, 1), 12, 8, weapon);
      Run("frames 30");
      // Pierce 1 lets the bullet pass through the first rabbit and stop in the second. The third
      // keeps its health of 1, and the spent bullet compares equal to null once it is destroyed.
      Assert.Equal(new[] { 0f, 0f, 1f }, rabbits.Select(r => r.Health));
      Assert.True(bullet == null);
    }

    [Fact]
    public void TheRootIsRefusedWhileAPlotLives()
    {
      Start();
      Run("click TitlePlayButton", "frames 5");
      var bunny = Object.FindObjectsOfType<Bunny>()[0];
      var root = Object.FindObjectsOfType<MotherRoot>()[0];
      // While any farm plot still stands, eating the root for 120 frames must leave it in place.
      bunny.StartEating(root);
      Run("frames 120");
      Assert.True(root != null);
      foreach (var plot in Object.FindObjectsOfType<FarmPlot>())
      {
        // Removes every plot, so the next attempt on the root is allowed and ends the game.
        plot.Eaten();
      }
      bunny.StartEating(root);
      Run("frames 120");
      Assert.True(root == null);
      Assert.Contains("Button BtnBackToTitle", Screen);
    }

    [Fact]
    public void TheLastWaveMayBeABossOnceOneIsUnlocked()
    {
      var game = Start();
      // A chance of 1 makes a boss certain wherever one is allowed, yet the opening wave of level
      // one still shows none.
      game.waves.bossChance = 1;
      Run("click TitlePlayButton", "frames 5");
      Assert.DoesNotContain("Boss", Screen);
      game.events.RaiseSpawnWave(3);
      Run("frames 300");
      var boss = Object.FindObjectsOfType<Bunny>().Single(b => b.settings == game.boss.settings);
      Assert.Equal(3, boss.transform.localScale.x);
    }

    [Fact]
    public void RangesClampLerpButNotLerpUnclamped()
    {
      var range = new NumberRangeFloat { min = 1, max = 2 };
      // 1 + 0.5 × (2 − 1) = 1.5. At t = 1.5, Lerp clamps t to 1 and gives 2, while LerpUnclamped
      // gives 2.5. The int range gives 1 + 1.5 × 2 = 4.
      Assert.Equal(1.5f, range.Lerp(0.5f));
      Assert.Equal(2f, range.Lerp(1.5f));
      Assert.Equal(2.5f, range.LerpUnclamped(1.5f));
      Assert.Equal(4, new NumberRangeInt { min = 1, max = 3 }.LerpUnclamped(1.5f));
    }

    [Fact]
    public void AScoreThatOnlyTiesTheTenthPlaceShowsTheTableAndNoInput()
    {
      PlayerPrefs.DeleteAll();
      var table = new HighScoreManager();
      for (int i = 0; i < 10; i++)
      {
        table.Add("PRO", 0);
      }
      Start();
      // A game played without shooting ends at 0. That only ties the ten stored zeros, so it
      // doesn't enter the table, and no name is asked.
      PlayUntilGameOver();
      Assert.Equal(10, Screen.Split('\n').Count(l => l == "Label LblPlayerName: PRO"));
      Assert.DoesNotContain("TxtHighScoreName", Screen);
    }
  }
}

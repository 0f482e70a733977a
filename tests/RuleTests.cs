using System.Linq;
using Game;
using UnityEngine;
using Xunit;

// The engine keeps one world, so tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
  /// <summary>
  /// The rules that the jobs rest on.
  /// </summary>
  public class RuleTests
  {
    [Fact]
    public void HighScoresKeepTheTenBestHighestFirstAndLoadWhatWasSaved()
    {
      PlayerPrefs.DeleteAll();
      var manager = new HighScoreManager();
      for (int score = 1; score <= 12; score++)
      {
        manager.Add($"P{score}", score * 10);
      }

      var fresh = new HighScoreManager();
      fresh.Load();

      Assert.Equal(Enumerable.Range(3, 10).Reverse().Select(s => s * 10), fresh.Scores.Select(s => s.score));
      Assert.Equal("P12", fresh.Scores[0].name);
    }
  }
}

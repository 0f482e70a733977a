/*
 * Plays whole games through the example's text commands. Each test calls Start, which seeds the
 * random generator with 1 and builds a fresh Scenes. It then feeds commands to Program.Run and
 * checks Engine.Describe's text of the screen, or the components that Object.FindObjectsOfType
 * finds. Some tests reach into the Scenes fields, such as events, levelState and the prefabs, to
 * raise events or read state directly. The fixed seed makes counts, positions and the offered
 * cards repeat from run to run, so the expected values depend on it.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using Game.Bunnies;
using Game.Character;
using Game.Environment;
using Game.Weapons;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Game.Tests
{
  /// <summary>
  /// Plays the game from the example's scenes, driven with its commands.
  /// </summary>
  public class PlayTests
  {
    internal static Scenes Start()
    {
      // The seed is set before the scenes are built so that everything they randomize draws from
      // the same sequence in every test.
      Random.InitState(1);
      return new Scenes();
    }

    internal static void Run(params string[] commands) => Array.ForEach(commands, Program.Run);

    internal static string Screen => Engine.Describe();

    /// <summary>
    /// Only the target's x and y go into the command. The loops below call this again each pass, so
    /// the aim follows a bunny that keeps moving.
    /// </summary>
    internal static void Aim(Component target) => Run($"aim {target.transform.position.x} {target.transform.position.y}");

    /// <summary>
    /// Plays without shooting until the bunnies have eaten the farm.
    /// </summary>
    internal static void PlayUntilGameOver() => Run("click TitlePlayButton", "frames 3600");

    [Fact]
    public void PlayShowsTheGameScreenAndSpawnsLevelOne()
    {
      Start();
      Run("click TitlePlayButton", "frames 5");
      Assert.Contains("Label LblScore: 000", Screen);
      // When the play button is missing from the description, the title screen has been replaced
      // by the game screen.
      Assert.DoesNotContain("TitlePlayButton", Screen);
      Assert.NotEmpty(Object.FindObjectsOfType<Bunny>());
    }

    [Fact]
    public void EscapeOnTheTitleQuits()
    {
      Start();
      var quit = false;
      Application.quitting += () => quit = true;
      Run("escape");
      Assert.True(quit);
    }

    [Fact]
    public void FarmerMovesWithinHisBoundsAndFacesThePointer()
    {
      Start();
      Run("click TitlePlayButton", "aim -2 8", "move 1 1", "frames 300");
      var farmer = Object.FindObjectsOfType<FarmerController>()[0].transform;
      // The pointer at (-2, 8) lies straight left of (8, 8). The difference (-10, 0) normalizes to
      // the expected up vector (-1, 0). Holding a diagonal move for 300 frames, which is five
      // seconds at 1/60 s, must leave him stopped at exactly (8, 8), the corner of his bounds.
      Assert.Equal(new Vector2(8, 8), (Vector2)farmer.position);
      Assert.Equal(new Vector2(-1, 0), (Vector2)farmer.up);
    }

    [Fact]
    public void HoldingFireShootsOncePerReloadAndBulletsLastRangeOverSpeed()
    {
      var game = Start();
      var shots = 0;
      // Only clips named shot are counted, so rabbit and other sounds raised during play don't
      // change the total.
      game.events.OnPlayClip += (clip, volume) => shots += clip.name == "shot" ? 1 : 0;
      Run("click TitlePlayButton", "aim 0 -10", "shoot on", "frames 60");
      // Sixty frames are one second, so three shots in that time fixes the reload pace.
      Assert.Equal(3, shots);
      Assert.NotEmpty(Object.FindObjectsOfType<Bullet>());
      // Forty more frames, two thirds of a second, with no new shots must be enough for every
      // bullet in flight to expire.
      Run("shoot off", "frames 40");
      Assert.Empty(Object.FindObjectsOfType<Bullet>());
    }

    [Fact]
    public void LevelOneSpawnsOneWaveOfRabbitsOnTheEdge()
    {
      Start();
      Run("click TitlePlayButton", "frames 10");
      var rabbits = Object.FindObjectsOfType<Bunny>();
      Assert.InRange(rabbits.Length, 3, 4);
      // The larger of |x| and |y| is the distance to a square ring around the centre. For example,
      // (10, 3) gives 10, which lies within 8.5 to 11.5.
      Assert.All(rabbits, r => Assert.InRange(Math.Max(Math.Abs(r.transform.position.x), Math.Abs(r.transform.position.y)), 8.5f, 11.5f));
    }

    [Fact]
    public void BunniesEatThePlotsThenTheRootAndTheGameIsOver()
    {
      Start();
      PlayUntilGameOver();
      Assert.Empty(Object.FindObjectsOfType<FarmPlot>());
      Assert.Empty(Object.FindObjectsOfType<MotherRoot>());
      Assert.Contains("Button BtnBackToTitle", Screen);
    }

    [Fact]
    public void AKillScoresLevelScaledPointsOnTheCounter()
    {
      var game = Start();
      Run("click TitlePlayButton", "frames 5", "shoot on");
      // Keeps re-aiming at the first bunny until the first kill scores or 600 passes go by.
      for (int i = 0; i < 600 && game.levelState.score == 0; i++)
      {
        Aim(Object.FindObjectsOfType<Bunny>()[0]);
      }
      Assert.Equal(110, game.levelState.score);
      Run("frames 20");
      Assert.Contains("Label LblScore: 110", Screen);
    }

    [Fact]
    public void ClearingALevelOffersThreeUpgradesAndThePickedOneStartsTheNext()
    {
      Start();
      Run("click TitlePlayButton", "frames 5", "shoot on");
      for (int i = 0; i < 1000 && !Screen.Contains("bonus-card"); i++)
      {
        // Once no bunny is left, the weapon serves as the aim target, so Aim still has a component
        // while the level ends and the cards come up.
        Aim((Component)Object.FindObjectsOfType<Bunny>().FirstOrDefault() ?? Object.FindObjectsOfType<Weapon>()[0]);
      }
      Assert.Equal(3, Screen.Split('\n').Count(l => l.StartsWith("Button bonus-card__icon")));
      // With seed 1 the first card is Range, which adds 2 to the weapon's range of 8.
      Assert.Contains("Label bonus-card__text: Range", Screen);
      Run("shoot off", "click bonus-card__icon 1");
      Assert.Equal(10, Object.FindObjectsOfType<Weapon>()[0].range);
      Assert.Equal(2, Object.FindObjectsOfType<LevelManager>()[0].currentLevel);
      Assert.DoesNotContain("bonus-card", Screen);
    }

    [Fact]
    public void AGameOverScoreIsSavedOnceUnderTheTypedNameInUpperCase()
    {
      // Clears the stored table first, so the only entry can come from this game.
      PlayerPrefs.DeleteAll();
      Start();
      PlayUntilGameOver();
      Run("type ann");
      // A new manager reads only what was saved, so this checks the stored table and not some
      // manager's memory.
      var saved = new HighScoreManager();
      saved.Load();
      Assert.Equal(new[] { "ANN" }, saved.Scores.Select(s => s.name));
      Assert.Contains("Label LblPlayerName: ANN", Screen);
      // The name field is gone once the name is entered, so a second entry can't be typed.
      Assert.DoesNotContain("TxtHighScoreName", Screen);
    }

    [Fact]
    public void BackToTitleLeavesNothingOfTheLastGameAndANewGameStartsAtZero()
    {
      var game = Start();
      Run("click TitlePlayButton");
      // Raising a score directly makes the old game end nonzero, so the later zero shows that the
      // new game reset it.
      game.events.RaiseScoreChange(500);
      Run("frames 3600", "click BtnBackToTitle");
      // The whole description must match exactly: the title button and three root objects at the
      // origin. Any leftover bunny, plot or label from the last game would add a line.
      Assert.Equal("Button TitlePlayButton: Play\nMain Camera (0.00, 0.00)\nUI (0.00, 0.00)\nTitleScreen (0.00, 0.00)\n", Screen);
      Run("click TitlePlayButton", "frames 60");
      Assert.Equal(0, game.levelState.score);
      Assert.Contains("Label LblScore: 000", Screen);
    }

    [Fact]
    public void ClipsRaisedInPlayAreHeard()
    {
      var heard = new StringWriter();
      // The AudioSource stub prints each clip it plays, so capturing the console lets the played
      // sound be read back.
      Console.SetOut(heard);
      Start();
      Run("click TitlePlayButton", "frames 5");
      Assert.Contains("Sound rabbits at volume 1", heard.ToString());
    }

    [Fact]
    public void AnEquippedWeaponShootsItsOwnBulletsAndShowsItsSprite()
    {
      var game = Start();
      Run("click TitlePlayButton", "aim 0 -10");
      var shotgun = new GameObject("Shotgun").AddComponent<Weapon>();
      shotgun.bulletPrefab = game.bullet;
      shotgun.weaponGfx = new Sprite { name = "Shotgun" };
      shotgun.spread = 2;
      // Equipping goes through the event rather than a command, so the farmer must pick up the new
      // weapon from that event alone.
      game.events.RaiseFarmerEquip(shotgun);
      Run("shoot on", "frames 60");
      Assert.Equal(5, Object.FindObjectsOfType<Bullet>().Length);
      // The first SpriteRenderer found must show the sprite of the weapon just equipped.
      Assert.Equal(shotgun.weaponGfx, Object.FindObjectsOfType<SpriteRenderer>()[0].sprite);
    }
  }
}

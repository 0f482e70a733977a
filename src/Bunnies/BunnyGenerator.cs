/*
 * Spawns a level's bunnies in timed waves when OnSpawnWave is raised, and tracks how many bunnies
 * are alive and how many waves are still pending. SpawnLevel works out the wave count, the delay
 * between waves and the bunnies per wave from the settings at level / 10. It then starts one
 * delayed SpawnWave coroutine per wave, each at a random point on the edge of the bounds. The
 * final pending wave may become a single boss. Each death scores points, and WaveComplete fires
 * one second after the last bunny dies with no waves left.
 */
using Game.Events;
using Game.Utils;
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Game.Bunnies
{
  public class BunnyGenerator : MonoBehaviour
  {
    public Bounds generateBounds;
    public BunnyGeneratorSO settings;
    int currentLevel;

    /// <summary>
    /// Live bunny count: raised on each spawn and lowered by each death event.
    /// </summary>
    int bunnies;
    /// <summary>
    /// Waves that have not finished spawning. It is lowered only at the end of a wave, so bunnies
    /// that die while a wave is still spawning cannot complete the level early.
    /// </summary>
    int wavesLeft;
    [SerializeField]
    GameEventSO events;

    public AudioClip bossSound;
    public AudioClip rabbitSound;

    void OnEnable()
    {
      events.OnSpawnWave += SpawnLevel;
      events.OnBunnyDie += OnBunnyDie;
    }

    void OnBunnyDie(Bunny bunny, float damage)
    {
      bunnies--;
      // currentLevel / 10f is the parameter passed to the score multiplier range; level 5 passes
      // 0.5. The product is rounded to whole points.
      var points = Mathf.RoundToInt(bunny.settings.baseScore * settings.scoreMultiplier.Lerp(currentLevel / 10f));
      events.RaiseScoreChange(points);
      // Both checks are needed because between delayed waves the live count can reach 0 while more
      // waves are still to come.
      if (bunnies <= 0 && wavesLeft <= 0)
      {
        StartCoroutine(WaveComplete());
      }
    }

    IEnumerator WaveComplete()
    {
      yield return new WaitForSeconds(1);
      events.RaiseWaveComplete();
    }

    void OnDisable()
    {
      events.OnSpawnWave -= SpawnLevel;
      events.OnBunnyDie -= OnBunnyDie;

    }

    public void SpawnLevel(int level)
    {
      Debug.Log($"Spawning level {level}");
      int waves = settings.waves.LerpUnclamped(level / 10f);
      float waveDelay = settings.waveDelay.Lerp(level / 10f);
      // This local shadows the field; it is the bunny count for every wave, not the live counter.
      // The count is scaled by a random multiplier and rounded.
      int bunnies = Mathf.RoundToInt(settings.bunnyCount.LerpUnclamped(level / 10f) * settings.randomBunnyMultiplier.GetRandom());

      currentLevel = level;

      // Every wave gets at least one bunny.
      bunnies = Mathf.Max(bunnies, 1);
      wavesLeft = waves;
      // Wave i starts after waveDelay * i; with a delay of 2 and 3 waves they start at 0, 2 and 4
      // seconds.
      for (int i = 0; i < waves; i++)
      {
        Vector2 genPosition = generateBounds.RandomOnEdge();

        StartCoroutine(SpawnWave(waveDelay * i, level, genPosition, bunnies, settings.waveRadius));
      }
    }

    IEnumerator SpawnWave(float timeDelay, int level, Vector2 center, int bunnies, float radius)
    {
      yield return new WaitForSeconds(timeDelay);

      // wavesLeft is checked once the delay ends, so only the final pending wave can roll for a
      // boss, with probability bossChance.
      if (wavesLeft == 1 && Random.Range(0f, 1f) <= settings.bossChance)
      {
        // Only bosses unlocked at this level are considered. If none are, typeOfBunny is null and
        // a normal wave spawns instead.
        var typeOfBunny = settings.bosses.Where(b => b.firstLevel <= level).Select(b => b.prefab).FirstAtRandom();
        if (typeOfBunny != null)
        {
          Debug.Log("Boss incoming!");

          Vector2 pos = center + Random.insideUnitCircle * radius;
          var instantiatedBunny = Instantiate(typeOfBunny, pos, Quaternion.identity);

          var bunnySpeedModifier = settings.levelSpeedModifier.LerpUnclamped(level / 10f) * settings.randomSpeedModifier.GetRandom();
          var bunnyHealthModifier = Mathf.RoundToInt(settings.levelHealthModifier.LerpUnclamped(level / 10f) * settings.randomHealthModifier.GetRandom());
          // Bosses get a fixed scale of 3 instead of a random size.
          instantiatedBunny.Generate(bunnySpeedModifier, bunnyHealthModifier, 3);

          events.RaisePlayClip(bossSound);

          this.bunnies++;
          // A boss wave counts as one bunny and ends without the rabbit sound.
          wavesLeft--;
          yield break;
        }
      }

      for (int i = 0; i < bunnies; i++)
      {
        Debug.Log($"Spawning wave {i}");
        Vector2 pos = center + Random.insideUnitCircle * radius;
        // Each bunny picks its type separately from the types unlocked at this level.
        var typeOfBunny = settings.bunnyWeights
          .Where(b => b.firstLevel <= level)
          .Select(r => r.prefab)
          .FirstAtRandom();

        var instantiatedBunny = Instantiate(typeOfBunny, pos, Quaternion.identity);

        var bunnySpeedModifier = settings.levelSpeedModifier.LerpUnclamped(level / 10f) * settings.randomSpeedModifier.GetRandom();
        var bunnyHealthModifier = Mathf.RoundToInt(settings.levelHealthModifier.LerpUnclamped(level / 10f) * settings.randomHealthModifier.GetRandom());
        var bunnySizeModifier = settings.bunnySizeModifier.GetRandom();
        instantiatedBunny.Generate(bunnySpeedModifier, bunnyHealthModifier, bunnySizeModifier);

        this.bunnies++;
        // Yielding null spawns one bunny per frame rather than the whole wave in a single frame.
        yield return null;
      }

      events.RaisePlayClip(rabbitSound);
      wavesLeft--;
    }


    private void OnDrawGizmosSelected()
    {
      Gizmos.color = Color.cyan;
      Gizmos.DrawWireCube(generateBounds.center, generateBounds.size);
    }
  }
}

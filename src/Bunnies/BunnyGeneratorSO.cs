/*
 * Designer settings for BunnyGenerator: ranges sampled by level or at random that set the waves,
 * bunny stats, score and boss spawns.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Bunnies
{
  [CreateAssetMenu]
  public class BunnyGeneratorSO : ScriptableObject
  {
    [Header("Waves")]
    public NumberRangeInt waves;
    public NumberRangeInt bunnyCount;
    public NumberRangeFloat randomBunnyMultiplier;
    public NumberRangeFloat waveDelay;
    /// <summary>
    /// Radius of the circle around the wave's edge point that its bunnies spawn in.
    /// </summary>
    public float waveRadius;
    
    [Header("Bunny Selection")]
    public List<BunnyWeightGeneration> bunnyWeights;
    [Header("Bunny")]
    public NumberRangeInt levelHealthModifier;
    public NumberRangeFloat randomHealthModifier;
    public NumberRangeFloat levelSpeedModifier;
    public NumberRangeFloat randomSpeedModifier;
    public NumberRangeFloat bunnySizeModifier;
    public NumberRangeFloat scoreMultiplier;

    public List<BunnyWeightGeneration> bosses;
    /// <summary>
    /// Compared with a random value using &lt;=, so 0.5 turns about half of final waves into boss
    /// waves.
    /// </summary>
    public float bossChance = 0.5f;
  }

  /// <summary>
  /// A spawnable prefab together with the first level it may appear at. It is used for both normal
  /// bunnies and bosses.
  /// </summary>
  [System.Serializable]
  public class BunnyWeightGeneration
  {
    public Bunny prefab;
    public int firstLevel;
  }
}

/*
 * Stats for one bunny type, which Bunny reads for movement, health and eating, and BunnyGenerator
 * reads for score.
 */
using UnityEngine;

namespace Game.Bunnies
{
  [CreateAssetMenu]
  public class BunnySO : ScriptableObject
  {
    public float speed = 1;
    public int baseHealth = 1;
    public float eatDistance = 0.5f;
    public float hopTime = 0.25f;
    public int baseScore = 100;
    public float eatingTime = 1;
  }
}

/*
 * Base move speed for the farmer, copied into FarmerController in Awake.
 */
using UnityEngine;

namespace Game.Character
{
  [CreateAssetMenu]
  public class FarmerSettingsSO : ScriptableObject
  {
    public float moveSpeed = 1f;
  }
}

/*
 * One upgrade choice with an icon, a title and the stat changes FarmerController applies;
 * multipliers of 1 and a range of 0 leave those stats unchanged.
 */
using UnityEngine;

namespace Game.Character
{
  [CreateAssetMenu]
  public class WeaponUpgrade : ScriptableObject
  {
    public Sprite icon;
    public string title;
    
    public bool increaseSpread;
    public bool increaseDamage;
    public int increaseRange;
    public bool increasePierce;
    public float reloadMultiplier = 1;
    public float speedMultiplier = 1;
  }
}

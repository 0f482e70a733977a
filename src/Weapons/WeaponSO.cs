/*
 * Asset of base weapon stats that Weapon copies into its own fields on Start.
 */
using UnityEngine;

namespace Game.Weapons
{
    [CreateAssetMenu]
    public class WeaponSO : ScriptableObject
    {
        public float damage = 1f, reloadTime = 0.5f, ammoSpeed = 10f, range = 5f;
        public int spread = 0;
        public int pierce = 0;
    }
}

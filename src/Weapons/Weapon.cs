/*
 * A weapon that copies its stats from a base asset on Start, picks a random shot sound, and fires
 * a main bullet plus a random spread of extra bullets, each carrying a reference to it.
 */
using System.Collections.Generic;
using Game.Events;
using UnityEngine;

namespace Game.Weapons
{
    public class Weapon : MonoBehaviour
    {
        public Bullet bulletPrefab;
        [HideInInspector] public float damage = 1f, reloadTime = 1f, ammoSpeed = 10f, range = 5f;
        [HideInInspector] public int spread = 0,pierce = 0;
        public GameEventSO events;
        public Sprite weaponGfx;
        public WeaponSO baseValues;
    
        [SerializeField] private List<AudioClip> shootSounds;

        void Start()
        {
            // Copied into instance fields so changes to them leave the shared asset untouched.
            damage = baseValues.damage;
            reloadTime = baseValues.reloadTime;
            ammoSpeed = baseValues.ammoSpeed;
            range = baseValues.range;
            spread = baseValues.spread;
            pierce = baseValues.pierce;
        }

        public bool GetRandomShootSound(out AudioClip clip)
        {
            clip = default;
            if (shootSounds != null && shootSounds.Count > 0)
            {
                // Integer Range excludes the upper bound, so any index can be picked.
                clip = shootSounds[Random.Range(0, shootSounds.Count)];
                return true;
            }

            return false;
        }

        public void Shoot(Vector2 position, Vector2 dir)
        {
            var bullet = Instantiate(bulletPrefab, position, Quaternion.identity);
            bullet.Shoot(dir, ammoSpeed, range, this);
            // Spread 2 gives a cone of plus or minus 10 degrees and four extra bullets, five in
            // all.
            float spreadAngle = 5 * spread;
            for (int i = 0; i < spread*2; i++)
            { 
                var bul = Instantiate(bulletPrefab, position, Quaternion.identity);
                var offsetDir = (Vector2)(Quaternion.Euler(0,0,Random.Range(-spreadAngle, spreadAngle)) * (Vector3)dir);
                bul.Shoot(offsetDir, ammoSpeed, range, this);
            }
        }
    }
}

/*
 * A bullet that flies along its up direction, hits bunnies it passes through and vanishes after
 * its range or its last allowed hit.
 */
using Game.Bunnies;
using UnityEngine;

namespace Game.Weapons
{
    public class Bullet : MonoBehaviour
    {
        Weapon weapon;
        [SerializeField] private Collider hitCollider;
        private float speed;
        private int pierceTargets;

        public void Shoot(Vector2 direction, float speed, float range, Weapon weapon)
        {
            transform.up = direction;
            this.speed = speed;
            this.weapon = weapon;
            // One hit plus the weapon's pierce: pierce 0 stops at the first bunny, pierce 2 hits
            // three.
            this.pierceTargets = weapon.pierce + 1;
            // Lifetime covers the range at this speed, e.g. range 5 at speed 10 lasts 0.5 seconds.
            var TTL = range / speed;
            Destroy(gameObject, TTL);
        }
        private void OnTriggerEnter2D(Collider2D collider)
        {
            if(pierceTargets <=0) { 
                return;
            }
            if (collider.TryGetComponent(out Bunny bunny))
            {
                pierceTargets--;
                bunny.Hit(weapon);
                if (pierceTargets <= 0)
                {
                    Destroy(gameObject);
                }
            }
        }
        private void Update()
        {
            transform.position += transform.up * speed * Time.deltaTime;
        }
    }
}

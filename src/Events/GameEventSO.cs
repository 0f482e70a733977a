/*
 * Acts as a shared event hub held in a ScriptableObject asset: components that reference the same
 * asset subscribe to its events, and others call the matching Raise method to notify them all.
 * Gameplay, wave, score, upgrade and screen changes all travel through it, so senders and
 * receivers never reference each other. Each Raise method uses a null-conditional invoke, so
 * raising an event with no subscribers does nothing. Handlers run synchronously in subscription
 * order, and since the asset is not tied to any scene object, subscribers must unsubscribe when
 * disabled or their handlers stay attached.
 */
using System.Collections.Generic;
using Game.Bunnies;
using Game.Character;
using Game.Weapons;
using UnityEngine;

namespace Game.Events
{
    [CreateAssetMenu]
    public class GameEventSO : ScriptableObject
    {
        public delegate void ScreenChangeDelegate(string screenName, bool additive);
        public delegate void BunnyDamageDelegate(Bunny bunny, float damage);
        /// <summary>
        /// Carries a clip and a volume scale, which RaisePlayClip defaults to 1.
        /// </summary>
        public event System.Action<AudioClip, float> OnPlayClip;
        public event System.Action<Weapon> OnFarmerShoot;
        public event System.Action<Weapon> OnFarmerEquip;
        /// <summary>
        /// Both bunny events pass the bunny and the damage of the hit.
        /// </summary>
        public event BunnyDamageDelegate OnBunnyHit;
        public event BunnyDamageDelegate OnBunnyDie;
        public event System.Action<int> OnSpawnWave;
        public event System.Action OnWaveComplete;
        public event System.Action<string> OnSwitchScreen;
        public event System.Action OnHideScreen;
        public event System.Action OnStartPlaying;
        public event System.Action<int> OnGameOver;
        public event System.Action<int> OnScoreChange;
        public event System.Action OnGameReset;
        public event System.Action<WeaponUpgrade> OnWeaponUpgrade;
        /// <summary>
        /// Carries the offered upgrades; a chosen one comes back through OnWeaponUpgrade.
        /// </summary>
        public event System.Action<List<WeaponUpgrade>> OnBonusSelect;
        
        public void RaisePlayClip(AudioClip clip, float volumeScale = 1f)
        {
            OnPlayClip?.Invoke(clip, volumeScale);
        }
        
        public void RaiseFarmerShoot(Weapon weapon)
        {
            OnFarmerShoot?.Invoke(weapon);
        }
        public void RaiseFarmerEquip(Weapon weapon)
        {
            OnFarmerEquip?.Invoke(weapon);
        }

        /// <summary>
        /// The remaining Raise methods are internal, so only code in the same assembly can fire
        /// them.
        /// </summary>
        internal void RaiseBunnyHit(Bunny bunny, float damageDone)
        {
            OnBunnyHit?.Invoke(bunny, damageDone);
        }
        internal void RaiseBunnyDeath(Bunny bunny,float damageDone)
        {
            OnBunnyDie?.Invoke(bunny, damageDone);
        }

        internal void RaiseSpawnWave(int level)
        {
            OnSpawnWave?.Invoke(level);
        }
        internal void RaiseWaveComplete()
        {
            OnWaveComplete?.Invoke();
        }
        internal void RaiseGameOver(int score)
        {
            OnGameOver?.Invoke(score);
        }
        internal void RaiseStartPlaying()
        {
            OnStartPlaying?.Invoke();
        }

        /// <summary>
        /// Carries the name UIManager looks up; an unknown name leaves no screen shown.
        /// </summary>
        internal void RaiseSwitchScreen(string screenName)
        {
            OnSwitchScreen?.Invoke(screenName);
        }

        internal void RaiseHideScreen()
        {
            OnHideScreen?.Invoke();
        }
        internal void RaiseUpgradeWeapon(WeaponUpgrade upgrade)
        {
            OnWeaponUpgrade?.Invoke(upgrade);
        }

        internal void RaiseScoreChange(int score)
        {
            OnScoreChange?.Invoke(score);
        }

        internal void RaiseBonusSelect(List<WeaponUpgrade> weaponUpgrades)
        {
            OnBonusSelect?.Invoke(weaponUpgrades);
        }

        internal void RaiseGameReset()
        {
            OnGameReset?.Invoke();
        }
    }
}

/*
 * Drives the wave loop: a completed wave offers three random upgrades through the bonus event, and
 * picking one starts the next wave.
 */
using System.Collections.Generic;
using System.Linq;
using Game.Character;
using Game.Events;
using UnityEngine;

namespace Game
{
    public class LevelManager : MonoBehaviour
    {
        [SerializeField] private GameEventSO events;
        public int currentLevel = 0;
        
        [SerializeField] private List<WeaponUpgrade> upgrades;

        private void Start()
        {
            events.RaiseSwitchScreen("game");
            // Pre-increment makes the first wave level 1.
            events.RaiseSpawnWave(++currentLevel);
        }

        private void OnEnable()
        {
            events.OnWaveComplete += WaveComplete;
            events.OnWeaponUpgrade += OnWeaponUpgrade;
        }
        private void OnWeaponUpgrade(WeaponUpgrade upgrade)
        {
            // Every chosen upgrade advances the level by one and spawns that wave.
            events.RaiseSpawnWave(++currentLevel);
        }

        private void OnDisable()
        {
            events.OnWaveComplete -= WaveComplete;
            events.OnWeaponUpgrade -= OnWeaponUpgrade;
        }

        
        
        

        private void WaveComplete()
        {
            events.RaiseBonusSelect(
                (upgrades.OrderBy(o => UnityEngine.Random.Range(0, 1000)).Take(3)).ToList());
        }
    }
}

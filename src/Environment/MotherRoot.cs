using System.Collections.Generic;
using Game.Events;
using UnityEngine;

namespace Game.Environment
{
    /// <summary>
    /// Eaten last, once no plot is left; eating it ends the game.
    /// </summary>
    public class MotherRoot : MonoBehaviour, IEdible
    {
        [SerializeField] private GameEventSO events;
        [SerializeField] private LevelStateSO levelState;
        [SerializeField] private FarmState farmState;
        [SerializeField] private List<FarmPlot> plots;

        private void OnEnable()
        {
            farmState.plots = plots;
            farmState.root = this;
        }

        public void Eaten()
        {
            events.RaiseGameOver(levelState.score);
            Destroy(gameObject);
        }

        /// <summary>
        /// The bunny itself refuses to eat the root while a plot lives.
        /// </summary>
        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.GetComponent<Bunnies.Bunny>())
            {
                collision.GetComponent<Bunnies.Bunny>().StartEating(this);
            }
        }
    }
}

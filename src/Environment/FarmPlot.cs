/*
 * A plot that bunnies eat: a bunny entering its trigger is told to start eating it unless the plot
 * is already destroyed, and Eaten marks it destroyed and removes the object.
 */
using UnityEngine;

namespace Game.Environment
{
    public class FarmPlot : MonoBehaviour, IEdible
    {
        public enum FarmPlotState {
            Fallow,
            Growing,
            Grown,
            Destroyed
        }
        public FarmPlotState state = FarmPlotState.Fallow;
        
        [SerializeField] private GameObject fallowGfx, destroyedGfx;

        public void Eaten()
        {
            state = FarmPlotState.Destroyed;
            // Unity's overloaded null check is false once the object is destroyed, so a repeated
            // call skips Destroy.
            if (this != null && gameObject != null)
            {
                Destroy(gameObject);
            }
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (state == FarmPlotState.Destroyed)
            {
                return;
            }
            if (collision.GetComponent<Bunnies.Bunny>())
            {
                collision.GetComponent<Bunnies.Bunny>().StartEating(this);
            }
        }
    }
}

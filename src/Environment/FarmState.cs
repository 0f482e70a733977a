using System.Collections.Generic;
using UnityEngine;

namespace Game.Environment
{
    /// <summary>
    /// Shared by the bunny prefabs; the MotherRoot fills it when the farm is loaded.
    /// </summary>
    [CreateAssetMenu]
    public class FarmState : ScriptableObject
    {
        public List<FarmPlot> plots = new List<FarmPlot>();
        public MotherRoot root;
    }
}

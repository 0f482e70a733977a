using System;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class NumberRangeInt
    {
        public int min;
        public int max;

        /// <summary>
        /// Rounded to the nearest int; t past 1 goes on beyond max.
        /// </summary>
        public int LerpUnclamped(float t)
        {
            return Mathf.RoundToInt(Mathf.LerpUnclamped(min, max, t));
        }
    }
}

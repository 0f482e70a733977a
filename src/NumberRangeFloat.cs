using System;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Read at level / 10: a 1 to 2 range gives 1.5 at level 5.
    /// </summary>
    [Serializable]
    public class NumberRangeFloat
    {
        public float min;
        public float max;

        public float Lerp(float t)
        {
            return Mathf.Lerp(min, max, t);
        }

        public float LerpUnclamped(float t)
        {
            return Mathf.LerpUnclamped(min, max, t);
        }

        public float GetRandom()
        {
            return UnityEngine.Random.Range(min, max);
        }
    }
}

/*
 * Asset holding the current level and score for other components; Reset zeroes both.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu]
    public class LevelStateSO : ScriptableObject
    {
        public int level = 0;
        public int score = 0;

        internal void Reset()
        {
            level = 0;
            score = 0;
        }
    }
}

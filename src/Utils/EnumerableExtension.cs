using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game.Utils
{
    public static class EnumerableExtension
    {
        /// <summary>
        /// Each element is equally likely; an empty sequence gives default.
        /// </summary>
        public static T FirstAtRandom<T>(this IEnumerable<T> items)
        {
            var list = items.ToList();
            return list.Count == 0 ? default : list[Random.Range(0, list.Count)];
        }
    }
}

/*
 * Adds bounds helpers that work on x and y only: a random point on the rectangle's edge, and a
 * clamp of a point into it.
 */
using UnityEngine;

namespace Game.Utils
{
    public static class BoundsExtension
    {
        public static Vector2 RandomOnEdge(this Bounds bounds)
        {
            float x = 0f, y = 0f;

            // A coin flip picks the left or right edge with a random height, or the bottom or top
            // edge with a random width.
            if (Random.Range(0,2) == 1)
            {
                x = Random.Range(0, 2) == 1? bounds.max.x:bounds.min.x;

                y = Random.Range(bounds.min.y, bounds.max.y);
            }
            else
            {
                y = Random.Range(0, 2) == 1? bounds.max.y:bounds.min.y;

                x = Random.Range(bounds.min.x, bounds.max.x);
            }
            return new Vector2(x,y);
        }
        public static Vector2 Clamp(this Bounds bounds, Vector2 position)
        {
            return new Vector2(
                Mathf.Clamp(position.x, bounds.min.x, bounds.max.x), 
                Mathf.Clamp(position.y, bounds.min.y, bounds.max.y));
        }
    }
}

using System;
using System.Collections.Generic;
using UnityEngine;

namespace NORTATRA
{
    /// <summary>
    /// Check points of a scribble or foam zone, in the local space of the container they belong to.
    /// FoamToolNoHand puts at most one foam blob on each point, and a point is reached when the
    /// pointer comes within gridSize.x * 0.01 of it (a gridSize.x of 50 gives 0.5 units).
    /// </summary>
    [Serializable]
    public class ScribbleCheckData
    {
        /// <summary>
        /// The zone's points. Two points with the same x and y count as one.
        /// </summary>
        public List<Vector2> checkPoints = new List<Vector2>();

        /// <summary>
        /// Spacing of the grid the points were taken from, in hundredths of a unit.
        /// </summary>
        public Vector2 gridSize = new Vector2(50, 50);
    }
}

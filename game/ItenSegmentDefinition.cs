using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class defines the points where a coin to be collected will be generated, each template should contain a list of points.
/// </summary>
public class ItenSegmentDefinition : MonoBehaviour
{
	#region Public
    /// <summary>
    /// 4 Lanes
    /// </summary>
    public const int LINES = 4;
    /// <summary>
    /// 16 lines.
    /// </summary>
    public const int COLUMNS = 16;

    /// <summary>
    /// List of points where a coin must be created.
    /// </summary>
    public Pair[] grid;
	#endregion

	#region Public methods
    /// <summary>
    /// Calculate the nearest points of the virtual grid
    /// to match the predefined coins positions based on the childs of the object.
    /// </summary>
    public void CalculatePoints()
    {
        int linesLongCube = LINES;
        int columnsLongCube = COLUMNS;

        grid = new Pair[linesLongCube * columnsLongCube];

        float halfLineDistance = linesLongCube * 0.5f - 0.5f;
        float halfColumnDistance = columnsLongCube * 0.5f - 0.5f;

        for (int i = 0; i < columnsLongCube; i++)
        {
            for (int j = 0; j < linesLongCube; j++)
            {
                grid[i * linesLongCube + j] = new Pair(new Vector3(0.0f, j - halfLineDistance, i - halfColumnDistance), null, j, i);
            }
        }
        // grid here contains all possible locations, the final positions are calculated on ItenSegment CalculatePoints()

        foreach (Transform t in transform)
        {
            float nearestDistance = float.MaxValue;
            Pair nearest = null;

            foreach (Pair candidate in grid)
            {
                float dist = Vector3.Distance(candidate.position, t.localPosition);

                if (dist < nearestDistance)
                {
                    nearestDistance = dist;
                    nearest = candidate;
                }
            }

            if (nearest == null)
            {
                continue;
            }

            nearest.coin = t;
        }
    }
	#endregion

    #region class
    /// <summary>
    /// This class represents a point to generate a coin. Includes the virtual lane and section position.
    /// </summary>
    public class Pair
    {
		#region public fields
        public Vector3 position;
        public Transform coin;
        public int line, segment;
		#endregion

		#region public methods
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="position">Point where the coin must be generated</param>
        /// <param name="trans">Transform (position) of the coin on a virtual grid (small scale) while editing the coin template.</param>
        /// <param name="line">Line where this coin must reside, the lane</param>
        /// <param name="segment">Column where the coin must reside, the section</param>
        public Pair(Vector3 position, Transform trans, int line, int segment)
        {
            this.position = position;
            this.coin = trans;
            this.line = line;
            this.segment = segment;
        }
		#endregion
	}
	#endregion
}

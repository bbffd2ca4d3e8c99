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
    public const int COLLUNS = 16;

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
        int collunsLongCube = COLLUNS;

        grid = new Pair[linesLongCube * collunsLongCube];

        float halfLineDistance = linesLongCube * 0.5f - 0.5f;
        float halfCollunDistance = collunsLongCube * 0.5f - 0.5f;

        for (int i = 0; i < collunsLongCube; i++)
        {
            for (int j = 0; j < linesLongCube; j++)
            {
                grid[i * linesLongCube + j] = new Pair(new Vector3(0.0f, j - halfLineDistance, i - halfCollunDistance), null, j, i);
            }
        }
        // grid here contains all possible locations, the final positions are calculated on ItenSegment CalculatePoints()

        foreach (Transform t in transform)
        {
            float d = float.MaxValue;
            Pair p = null;

            foreach (Pair v in grid)
            {
                float dist = Vector3.Distance(v.p, t.localPosition);

                if (dist < d)
                {
                    d = dist;
                    p = v;
                }
            }

            if (p == null)
            {
                continue;
            }

            p.t = t;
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
        public Vector3 p;
        public Transform t;
        public int l, s;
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
            this.p = position;
            this.t = trans;
            this.l = line;
            this.s = segment;
        }
		#endregion
	}
	#endregion
}

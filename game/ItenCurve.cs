/*
 * Lays out coins along a spline and lets players collect them. For each of lines parallel rows,
 * Start builds a path from start through curve's children to end, shifted by offset times the row
 * index. It samples 201 points on that path and drops a coin every distance along the way. The
 * trigger callbacks track colliders registered in GM.instance.playersMovement. Update tests each
 * tracked player against every coin with a box check, pulls coins toward players whose properties
 * are inSpecial, reports hits through gotCoin, and destroys the collected coins after the loops.
 * OnDrawGizmos repeats the layout for editor preview.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class represents a curve of coins to be collected.
/// </summary>
public class ItenCurve : MonoBehaviour
{
    #region Public
    /// <summary>
    /// Represents the coin prefab.
    /// </summary>
    [SerializeField]
    private GameObject iten;

    /// <summary>
    /// Represents the start of the curve.
    /// </summary>
    [SerializeField]
    private Transform start;
    /// <summary>
    /// Represents the end of the curve.
    /// </summary>
    [SerializeField]
    private Transform end;

    /// <summary>
    /// Parent of the points to the path.
    /// </summary>
    [SerializeField]
    private Transform curve;

    /// <summary>
    /// Number of parallel lines.
    /// </summary>
    [Range(1, 10), SerializeField]
    private int lines = 1;
    /// <summary>
    /// Offset to the next lines.
    /// </summary>
    [SerializeField]
    private Vector3 offset = V3.up;
    /// <summary>
    /// Distance between each a coin.
    /// </summary>
    [SerializeField]
    private float distance = 1f;
    #endregion

    #region Private
	/// <summary>
	/// Bounding size used for collision detection.
	/// </summary>
	public const float boundingSize = 0.75f;
    /// <summary>
    /// The list of players inside the trigger.
    /// </summary>
    private List<Transform> players = new List<Transform>();
    /// <summary>
    /// List of objects in the collection.
    /// </summary>
    private List<GameObject> objs = new List<GameObject>();
    /// <summary>
    /// List of objects that will be removed the the collection.
    /// </summary>
    private List<GameObject> toRemove = new List<GameObject>();
	#endregion

	#region Unity methods
	private void Start()
    {
        if(curve == null || start == null || end == null)
        {
            return;
        }

        int childCount = curve.childCount;
        if (childCount < 2)
        {
            return;
        }

        for (int line = 0; line < lines; line++)
        {
            // With three rows and an offset of up, the rows are shifted by 0, 1 and 2 units
            // upward.
            Vector3 finalOffset = offset * line;

            // Middle points follow the child index order of curve, not a sort by name.
            Vector3[] path = new Vector3[2 + childCount];

            path[0] = start.position + finalOffset;
            path[path.Length - 1] = end.position + finalOffset;

            for (int i = 0; i < childCount; i++)
            {
                path[1 + i] = curve.GetChild(i).position + finalOffset;
            }

            LTSpline spline = new LTSpline(path);

            Vector3 prevP = Vector3.one;
            float curDist = 0;

            // Chord lengths between samples at t = 0, 0.005 … 1 are summed, and a coin is placed
            // at the first sample where the sum reaches distance, after which the sum resets. With
            // distance 1 and samples 0.3 apart, a coin lands every fourth sample, 1.2 units apart.
            for (int j = 0; j <= 200; j++)
            {
                Vector3 p = spline.point(j / 200f);

                curDist += Vector3.Distance(p, prevP);

                prevP = p;

                if (curDist >= distance)
                {
                    curDist = 0;

                    GameObject coin = Instantiate(iten, prevP, iten.transform.rotation) as GameObject;
                    coin.transform.parent = transform;
                    objs.Add(coin);
                }
            }
        }

        players = new List<Transform>(GM.instance.players.Length);
    }

    /// <summary>
    /// Only colliders whose transform is a key in playersMovement are tracked, so other objects
    /// entering the trigger are ignored.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (GM.instance.playersMovement.ContainsKey(other.transform))
        {
            players.Add(other.transform);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        players.Remove(other.transform);
    }
    #endregion

    #region Update
    private void Update()
    {
        if(players.Count < 1)
        {
            return;
        }

        for(int i = 0; i < players.Count; i++)
        {
            Vector3 playerPos = players[i].position;

            if(!GM.instance.playersMovement.ContainsKey(players[i]))
            {
                players.RemoveAt(i);
                return;
            }

            PlayerProperties properties = GM.instance.playersMovement[players[i]].properties;

            for (int j = 0; j < objs.Count; j++)
            {
                Vector3 coinPos = objs[j].transform.position;

                if (properties != null && properties.inSpecial)//Se estiver usando o power up de aproximação de moedas, aproxima cada moeda que estiver próxima do player.
                {
                    Vector3 diff = playerPos - coinPos;

                    float dist = diff.magnitude;
                    Vector3 dir = diff.normalized;

                    // The pull is 0.5 divided by the squared distance each frame: a coin 1 unit
                    // away moves 0.5, and one 2 units away moves 0.125.
                    coinPos = coinPos + dir * (0.5f / (dist * dist));

                    objs[j].transform.position = coinPos;//Only change position when using power up, update position on every update frame is slow.
                }

                float dX = playerPos.x - coinPos.x;
                // Subtracting 0.5 centres the vertical test half a unit below the player's
                // position; a coin counts if its y lies between 1.25 below and 0.25 above it.
                float dY = playerPos.y - coinPos.y - 0.5f;
                float dZ = playerPos.z - coinPos.z;

                // The toRemove check reports each coin once, even when two players overlap it in
                // the same frame.
                if (!toRemove.Contains(objs[j]) && dX < boundingSize && dX > -boundingSize && dZ < boundingSize && dZ > -boundingSize && dY < boundingSize && dY > -boundingSize)
                {
                    toRemove.Add(objs[j]);
                    properties.gotCoin(coinPos, false);
                }
            }
        }

        // Destruction is deferred until after the loops, so objs is not changed while it is being
        // indexed.
        for(int i = 0; i < toRemove.Count; i++)
        {
            Destroy(toRemove[i]);
            objs.Remove(toRemove[i]);
        }

        toRemove.Clear();
    }
    #endregion

    #region Debug
    private void OnDrawGizmos()
    {
        if (curve == null || start == null || end == null)
        {
            return;
        }

        int childCount = curve.childCount;
        if (childCount < 2)
        {
            return;
        }

        Gradient grad = new Gradient();
        GradientColorKey[] colorKey = new GradientColorKey[3];
        colorKey[0].color = Color.blue;
        colorKey[0].time = 0.0f;
        colorKey[1].color = Color.green;
        colorKey[1].time = 0.5f;
        colorKey[2].color = Color.red;
        colorKey[2].time = 1.0f;
        GradientAlphaKey[] alphaKey = new GradientAlphaKey[2];
        alphaKey[0].alpha = 1.0f;
        alphaKey[0].time = 0.0f;
        alphaKey[1].alpha = 1.0f;
        alphaKey[1].time = 1.0f;

        grad.SetKeys(colorKey, alphaKey);

        for (int line = 0; line < lines; line++)
        {
            // The row colour runs across the gradient: with three rows, t is 0, 0.5 and 1, giving
            // blue, green and red.
            Color color = grad.Evaluate(line / (lines - 1f));

            Vector3 finalOffset = offset * line;

            Vector3[] path = new Vector3[2 + childCount];

            path[0] = start.position + finalOffset;
            path[path.Length - 1] = end.position + finalOffset;

            for (int i = 0; i < childCount; i++)
            {
                path[1 + i] = curve.GetChild(i).position + finalOffset;
            }

            LTSpline spline = new LTSpline(path);

            Gizmos.color = color * 0.75f;

            Gizmos.DrawLine(path[0], path[1]);
            Gizmos.DrawLine(path[path.Length - 2], path[path.Length - 1]);

            Gizmos.color = color;

            spline.gizmoDraw();

            Vector3 prevP = Vector3.one;
            float curDist = 0;

            for (int i = 0; i <= 200; i++)
            {
                Vector3 p = spline.point(i / 200f);

                curDist += Vector3.Distance(p, prevP);

                prevP = p;

                if (curDist >= distance)
                {
                    curDist = 0;

                    // The spheres mark where Start would place coins, using the same sampling
                    // rule.
                    Gizmos.DrawSphere(prevP, 0.25f);
                }
            }
        }
    }
    #endregion
}

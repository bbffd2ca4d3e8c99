using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class represents a segment where the player can collect the coins (or itens). If no template is defined, random will be used.
/// </summary>
public class ItenSegment : MonoBehaviour
{
	#region public
    /// <summary>
    /// Default template to the coins, if none defined, random will be used.
    /// </summary>
    public GameObject template;
	#endregion

	#region private
    /// <summary>
    /// Distance between the lines to a coin template.
    /// </summary>
    [Range(0, 10), SerializeField]
    private float distanceY;
	/// <summary>
	/// Range between the distance of each column of the same line to a template.
	/// </summary>
	[SerializeField, Range(0, 10)]
    private float distanceZ;

	/// <summary>
	/// Curvature parallel to the X axis.
	/// </summary>
	[SerializeField, Range(0, 10)]
    private float curve;
    /// <summary>
    /// Curvature parallel to the Y axis.
    /// </summary>
    [Range(0, 10), SerializeField]
    private float curveY;

	/// <summary>
	/// Reference to the coins of this template and their respective positions.
	/// </summary>
	private List<GameObject> objs = new List<GameObject>();

	/// <summary>
	/// List of the players currently inside the trigger.
	/// </summary>
	private List<Transform> players;
	/// <summary>
	/// List of non collected coins that should be removed.
	/// </summary>
	private List<GameObject> toRemove;

	/// <summary>
	/// Bounding size used for collision detection.
	/// </summary>
	public const float boundingSize = 0.75f;
	#endregion

	#region properties
	public Vector3[] grid { get; private set; }
	#endregion

	#region Unity Methods
	private void Awake()
	{
        CalculatePoints();
	}

    private void Start()
    {
		players = new List<Transform>(GM.instance.players.Length);
		toRemove = new List<GameObject>();
    }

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

	#region Update method
    private void Update()
    {
        if (players.Count < 1)
        {
            return;
        }

        for(int i = 0; i < players.Count; i++)
        {
            Vector3 playerPos = players[i].position;

            if (!GM.instance.playersMovement.ContainsKey(players[i]))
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

                    coinPos = coinPos + dir * (0.5f / (dist * dist));

                    objs[j].transform.position = coinPos;//Only change position when using power up, update position on every update frame is slow.
                }

                float dX = playerPos.x - coinPos.x;
                float dY = playerPos.y - coinPos.y - 0.5f;
                float dZ = playerPos.z - coinPos.z;

                if (!toRemove.Contains(objs[j]) && dX < boundingSize && dX > -boundingSize && dZ < boundingSize && dZ > -boundingSize && dY < boundingSize && dY > -boundingSize)
                {
                    toRemove.Add(objs[j]);
                    properties.gotCoin(coinPos, false);
                }
            }
        }

        for (int i = 0; i < toRemove.Count; i++)
        {
            Destroy(toRemove[i]);
            objs.Remove(toRemove[i]);
        }

        toRemove.Clear();
    }
	#endregion

	#region Methods
    /// <summary>
    /// Calculate the positions of each coin based on the offsets values.
    /// </summary>
    private void CalculatePoints()
    {
        if(distanceY < 0.25f) distanceY = 0.25f;
        if(distanceZ < 0.25f) distanceZ = 0.25f;

        float offsetY = distanceY;
        float offsetZ = distanceZ;

        int linesLongCube = ItenSegmentDefinition.LINES;//cube grid
        int columnsLongCube = ItenSegmentDefinition.COLUMNS;//cube grid

        grid = new Vector3[linesLongCube * columnsLongCube];

        float halfLineDistance = linesLongCube * distanceY * 0.5f - offsetY * 0.5f;//Half line size
        float halfColumnDistance = columnsLongCube * distanceZ * 0.5f - offsetZ * 0.5f;//Half colunm size

        float curveX = this.curve * -0.5f;//Begin of curve X
        float stepCurveX = this.curve / columnsLongCube;//Step for each position

        float curveY = this.curveY * -0.5f;//Begin of curve Y
        float stepCurveY = this.curveY / columnsLongCube;//Step for each position

        for (int column = 0; column < columnsLongCube; column++)//Run first all column to optimize the cached curve value on each column instead of line.
        {
            curveX += stepCurveX;//Step to next column
            float curveZ = curveX * curveX;

            if (this.curve < 0f)
            {
                curveZ *= -1f;
            }

            curveY += stepCurveY;//Step to next column
            float curveH = curveY * curveY;

            if (this.curveY < 0f)
            {
                curveH *= -1f;
            }

            for (int line = 0; line < linesLongCube; line++)
            {
				grid[column * linesLongCube + line] = new Vector3(curveH, offsetY * line - halfLineDistance + curveZ, offsetZ * column - halfColumnDistance);//Most efficient operation.
            }
        }
    }

	/// <summary>
	/// Creates a new set of coins based on the template.
	/// </summary>
	/// <param name="iten">The coin prefab.</param>
	/// <param name="definition">The definition of the template.</param>
	public void CreateObject(GameObject iten, ItenSegmentDefinition definition)
    {
        objs.Clear();

        foreach (Transform t in transform)
        {
            Destroy(t.gameObject);
        }

		foreach (ItenSegmentDefinition.Pair p in definition.grid)
        {
            if (p.coin == null)
            {
                continue;
            }

			GameObject go = Instantiate(iten) as GameObject;
            go.transform.parent = transform;
            go.transform.localPosition = grid[p.segment * ItenSegmentDefinition.LINES + p.line];

            objs.Add(go);
        }
    }
	#endregion
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class represents a group of coins that can be collected by a player.
/// </summary>
public class ItenGroup : MonoBehaviour
{
    #region Private
	/// <summary>
	/// Bounding size used for collision detection.
	/// </summary>
	public const float boundingSize = 0.75f;
    /// <summary>
    /// The list of players inside the trigger.
    /// </summary>
    private List<Transform> players;
	/// <summary>
	/// List of objects in the collection.
	/// </summary>
	private List<Transform> objs;
	/// <summary>
	/// List of objects that will be removed the the collection.
	/// </summary>
	private List<GameObject> toRemove = new List<GameObject>();
	#endregion

	#region Unity methods
	private void Start()
    {
        objs = new List<Transform>(transform.childCount);

        foreach (Transform t in transform)
        {
            objs.Add(t);
        }

        players = new List<Transform>(GM.instance.players.Length);

        InvokeRepeating("UpdateCollision", 0f, 0.1f);//Optimization, best value for collision timer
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
	private void UpdateCollision()
    {
        if (players.Count < 1)
        {
            return;
        }

        for (int i = 0; i < players.Count; i++)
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
                Vector3 coinPos = objs[j].position;

                float dX = playerPos.x - coinPos.x;
                float dY = playerPos.y - coinPos.y - 0.5f;
                float dZ = playerPos.z - coinPos.z;

                if (!toRemove.Contains(objs[j].gameObject) && dX < boundingSize && dX > -boundingSize && dZ < boundingSize && dZ > -boundingSize && dY < boundingSize && dY > -boundingSize)
                {
                    toRemove.Add(objs[j].gameObject);
                    properties.gotCoin(coinPos, false);
                }
            }
        }

        for (int i = 0; i < toRemove.Count; i++)
        {
            Destroy(toRemove[i]);
            objs.Remove(toRemove[i].transform);
        }

        toRemove.Clear();
    }
	#endregion
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class represents a coin generator script. Creates coins based on the informed templated.
/// </summary>
public class ItenManager : MonoBehaviour
{
	#region private
    /// <summary>
    /// Coin prefab object.
    /// </summary>
    public GameObject coin;

    /// <summary>
    /// List of coins group definition objects reference, used to generate the itens.
    /// </summary>
    public GameObject[] templates;
	#endregion

	#region Unity Methods
    private void Start()
    {
        ItenSegment[] segments = GetComponentsInChildren<ItenSegment>();

        List<ItenSegmentDefinition> definitions = new List<ItenSegmentDefinition>(templates.Length);

        foreach (GameObject template in templates)
        {
            ItenSegmentDefinition def = template.GetComponent<ItenSegmentDefinition>();

            if (def != null)
            {
                def.CalculatePoints();
                definitions.Add(def);
            }
        }

        if (definitions.Count < 1)
        {
            return;
        }

        for (int i = 0; i < segments.Length; i++)
        {
            ItenSegment segment = segments[i];
            segment.CreateObject(coin, segment.template == null ? definitions[Random.Range(0, definitions.Count)] : segment.template.GetComponent<ItenSegmentDefinition>());
        }
    }
	#endregion
}

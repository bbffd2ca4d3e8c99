/*
 * Collects the SwipeControlClassic and SwipeVertical components from the keepActive objects,
 * keeping only objects that have both, and switches on every object in activates when the
 * component starts.
 */
using System.Collections.Generic;
using UnityEngine;

public class ButtonBack : MonoBehaviour
{
    public List<GameObject> activates = new List<GameObject>();
    public List<GameObject> deactivates = new List<GameObject>();
    public List<GameObject> keepActive = new List<GameObject>();
    List<SwipeControlClassic> keepSwipe = new List<SwipeControlClassic>();
    List<SwipeVertical> keepVert = new List<SwipeVertical>();

    void Start()
    {
        foreach (GameObject go in keepActive)
        {
            SwipeControlClassic scc = go.GetComponent<SwipeControlClassic>();
            if (scc == null)
                continue;
            SwipeVertical sv = go.GetComponent<SwipeVertical>();
            if (sv == null)
                continue;

            // Both lists are appended together, so they stay the same length and index i in each
            // refers to the same object.
            keepSwipe.Add(scc);
            keepVert.Add(sv);
        }
        foreach (GameObject go in activates)
            go.SetActive(true);
    }

    void Update()
    {

    }

    public void deactivate()
    {
        
    }

}

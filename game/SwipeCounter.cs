/*
 * Builds a row of indicator markers, one per object listed by the sibling SwipeVertical, and
 * highlights the marker matching the SwipeControl's current value. Start checks the required
 * components and assets, removing itself if any is missing, then creates the markers and hides the
 * whole object. Update repaints all markers only when the value changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwipeCounter : MonoBehaviour
{
    /// <summary>
    /// Starting current at -1 makes the first Update repaint unless currentValue is also -1.
    /// </summary>
    int count = -1, current = -1;

    SwipeControl swipeCon;
    SwipeVertical swipeVer;

    public GameObject trueFalse;
    public Texture trueTexture, falseTexture;

    public Vector3 distance = Vector3.zero, position = Vector3.zero;

    List<GameObject> trueFalses = new List<GameObject>();

    void Start()
    {
        swipeCon = GetComponent<SwipeControl>();
        if (swipeCon == null)
        {
            Destroy(this);
            Debug.LogError("Object doesn't posesses a SwipeControl script. The SwipeCounter script will be destroyed");
            return;
        }
        swipeVer = GetComponent<SwipeVertical>();
        if (swipeVer == null)
        {
            Destroy(this);
            Debug.LogError("Object doesn't posesses a SwipeVertical script. The SwipeCounter script will be destroyed");
            return;
        }
        if (trueFalse == null)
        {
            Destroy(this);
            Debug.LogError("True-False object for the swipe interface haven't been found. The SwipeCounter script will be destroyed");
            return;
        }
        if (trueTexture == null)
        {
            Destroy(this);
            Debug.LogError("True texture for the swipe interface haven't been found. The SwipeCounter script will be destroyed");
            return;
        }
        if (falseTexture == null)
        {
            Destroy(this);
            Debug.LogError("False texture for the swipe interface haven't been found. The SwipeCounter script will be destroyed");
            return;
        }

        count = swipeVer.getObjs.Count;

        // Subtracting half the total row length centres the row on position: with count 4 and
        // distance (1,0,0), cover is (2,0,0) and the markers sit at x offsets -2, -1, 0 and 1.
        Vector3 cover = distance * (float)count / 2;
        for (int i = 0; i < count; i++)
        {
            GameObject tf = Instantiate(trueFalse, position + (distance * i) - cover, Quaternion.Euler(270, 0, 0)) as GameObject;
            tf.transform.parent = gameObject.transform;
            tf.SetActive(false);
            trueFalses.Add(tf);
        }

        // Update runs only after something else reactivates this object.
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (current != swipeCon.currentValue)
        {
            foreach (GameObject go in trueFalses)
            {
                go.renderer.material.mainTexture = falseTexture;
            }
            current = swipeCon.currentValue;
            // currentValue is used directly as an index, so it must be between 0 and count-1.
            trueFalses[current].renderer.material.mainTexture = trueTexture;
        }
    }

}

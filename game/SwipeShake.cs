/*
 * Gathers the SwipeVertical components of direct children once, and on every frame while
 * MakeManager.isShaking is set, calls RandomObj on each of them.
 */
using System.Collections.Generic;
using UnityEngine;

public class SwipeShake : MonoBehaviour
{
    List<SwipeVertical> swipes = new List<SwipeVertical>();

    void Awake()
    {
        // Only immediate children are scanned, not deeper descendants.
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            SwipeVertical sv = gameObject.transform.GetChild(i).gameObject.GetComponent<SwipeVertical>();
            if (sv == null)
                continue;
            swipes.Add(sv);
        }
    }

    void Update()
    {
        if (MakeManager.isShaking)
        {
            foreach (SwipeVertical sv in swipes)
            {
                sv.RandomObj();
            }
        }
    }
}

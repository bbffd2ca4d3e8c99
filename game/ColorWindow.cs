/*
 * Picks up its ButtonColor and Colors children by name and removes itself if either is missing or
 * the button has no collider. Shortly after waking, it gives Character the color of the child of
 * Colors at the saved "color" index. When disabled, it saves that color's channels as r, g and b.
 */
using UnityEngine;
using System.Collections.Generic;

public class ColorWindow : MonoBehaviour
{
    Transform butCol;
    Transform col;

    void Awake()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            switch(transform.GetChild(i).name)
            {
                case "ButtonColor":
                    butCol = transform.GetChild(i);
                    break;
                case "Colors":
                    col = transform.GetChild(i);
                    break;
            }
        }

        if (butCol == null || butCol.collider == null)
        {
            Destroy(this);
            return;
        }

        Invoke("setColor", 0.01F);

        if (col == null)
        {
            Destroy(this);
            return;
        }
    }

	void Update ()
    {
       
    }

    void setColor()
    {
        // The saved index must fall within the children of Colors.
        Color c = col.GetChild(CryptoPlayerPrefs.GetInt("color")).renderer.material.color;

        Character.setColor = c;
    }

    void OnDisable()
    {
        Color c = col.GetChild(CryptoPlayerPrefs.GetInt("color")).renderer.material.color;
        CryptoPlayerPrefs.SetFloat("r", c.r);
        CryptoPlayerPrefs.SetFloat("g", c.g);
        CryptoPlayerPrefs.SetFloat("b", c.b);
    }
}

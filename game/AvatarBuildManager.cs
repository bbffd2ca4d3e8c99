/*
 * Cycles through the children of objects: each left click whose raycast hits this object's own
 * collider hides the current child and shows the next, wrapping to the first after the last.
 */
using System;
using UnityEngine;

public class AvatarBuildManager : MonoBehaviour {

    public GameObject objects;
    private int index;

	void Start () {
        
	}
	
	void Update () {

        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            Ray toMouse = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(toMouse, out hit))
            {
                if (hit.collider.Equals(collider))
                {
                    index++;

                    objects.transform.GetChild(index - 1 < 0 ? 0 : index - 1).gameObject.SetActive(false);

                    // Wraps after the last child: with three children, index 3 becomes 0, so child
                    // 2 was just hidden and child 0 is shown.
                    if (index > objects.transform.childCount - 1)
                    {
                        index = 0;
                    }

                    Debug.Log(index + "---" + objects.transform.childCount + " --- name --- " + objects.transform.GetChild(index).name);
                    
                    objects.transform.GetChild(index).gameObject.SetActive(true);
                }
            }
        }

	}
}

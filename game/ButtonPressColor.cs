using UnityEngine;

public class ButtonPressColor : MonoBehaviour
{
    [HideInInspector]
    public bool click;
    public Color pressCol = Color.gray;
    public Color downCol = Color.black;
    public Vector3 punchAmount = Vector3.one;
    public float punchTime = 1.5f;


	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        click = Mouse.State == Mouse.States.endPress && Mouse.GetTouch.endColl == collider;
    }
}

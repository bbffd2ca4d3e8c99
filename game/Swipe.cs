/*
 * Lays out this object's children in a row along direction, scrolled by SwipeControl's
 * smoothValue, and highlights the one at its currentValue. Awake collects the children. Start
 * sizes SwipeControl to them, optionally surrounds them with clones for infinite scrolling,
 * records base positions and only then applies realCurrentValue. Each Update re-places every child
 * and, once the highlighted one has stayed put for half a second, reports it to SkatesManager and
 * re-enables GoGame.
 */
using System.Collections.Generic;
using UnityEngine;

/*  
 *  Clase útil para distintas catalogaciones con detección de elección mediante Swipes (Deslizado de dedo)
 */

[RequireComponent(typeof(SwipeControl))]
public class Swipe : MonoBehaviour
{
    private List<Transform> objs = new List<Transform>();

    SwipeControl swipeCtrl;
    float swipeSmoothFactor = 1f;
    float swipeSmoothObjects = 1f;
    Vector3[] positions;
    public Vector3 direction = Vector3.zero;
    public float partWidth = 100f;

    void Awake()
    {
        swipeCtrl = GetComponent<SwipeControl>();

        foreach (Transform son in this.transform)
        {
            objs.Add(son);
        }
    }

    private bool started;

    /*
     *      realCurrentValue --> currentValue inicial que se asigna a SwipeControl al final de Start().
     *
     *      No confundir con la variable currentValue de la Clase SwipeControl, son variables distintas.
     */

    public int realCurrentValue;

    public Collider GoGame;

    void Start()
    {
        // maxValue and swipeSmoothFactor use the count before any cloning below. With 5 children
        // maxValue is 4, the factor 0.125 and swipeSmoothObjects 0.625.
        swipeCtrl.maxValue = objs.Count - 1;
        swipeCtrl.partWidth = partWidth;
        swipeCtrl.Setup();
        swipeSmoothFactor = 0.5f / swipeCtrl.maxValue;
        swipeSmoothObjects = swipeSmoothFactor * objs.Count;

        if (swipeCtrl.infinite)
        {
            List<Transform> lefts = new List<Transform>();
            List<Transform> rights = new List<Transform>();

            for (int i = 0; i < objs.Count; i++)
            {
                Transform son = objs[i];

                Transform son1 = (Instantiate(son.gameObject) as GameObject).transform;
                son1.parent = this.transform;
                son1.localPosition = son.localPosition;
                son1.localScale = son.localScale;
                son1.localRotation = son.localRotation;
                lefts.Add(son1);

                Transform son2 = (Instantiate(son.gameObject) as GameObject).transform;
                son2.parent = this.transform;
                son2.localPosition = son.localPosition;
                son2.localScale = son.localScale;
                son2.localRotation = son.localRotation;
                rights.Add(son2);
            }

            // Lefts go to the front in order and rights to the end: A,B,C becomes
            // A',B',C',A,B,C,A'',B'',C''.
            int originalCount = objs.Count;
            for (int i = 0; i < originalCount; i++)
            {
                objs.Insert(i, lefts[i]);
                objs.Insert(objs.Count, rights[i]);
            }
        }

        positions = new Vector3[objs.Count];

        for (int i = 0; i < objs.Count; i++)
        {
            positions[i] = objs[i].localPosition;
        }

        // Running Update once before started is set places the items at their offsets straight
        // away, before the first frame.
        Update();
        started = true;
        swipeCtrl.currentValue = realCurrentValue;
    }

    void Update()
    {
        int n = objs.Count;
        float smooth = swipeCtrl.smoothValue * swipeSmoothFactor * n;

        for (int i = 0; i < n; i++)
        {
            // The offset is i*swipeSmoothObjects minus smoothValue*factor*n; with 5 uncloned items
            // that is 0.625*(i - smoothValue), so item i rests at its base position when
            // smoothValue equals i.
            objs[i].localPosition = positions[i] + (i * swipeSmoothObjects - smooth) * direction;
            Skate = objs[i].transform.FindChild("Skate");
            TargetPosition = Skate.localPosition;
            // The centred item grows toward 1.5, spins its Skate 1 degree per frame and raises it
            // to z -0.3; the others ease to 1.25, a fixed 220 degrees and z 0.
            if (i == swipeCtrl.currentValue)
            {
                Skate.Rotate(0, 0, 1, Space.Self);
                TargetPosition.z = -0.3f;
                objs[i].localScale = Vector3.Lerp(objs[i].localScale, Vector3.one * 1.5f, Time.deltaTime * 5);
                if (objs[i].transform != PresentItem)
                {
                    PresentItem = objs[i].transform;
                    // A change of centred item restarts the half-second timer and disables GoGame,
                    // so selection fires only once scrolling settles.
                    if (IsInvoking("SelectionSkate"))
                    {
                        CancelInvoke("SelectionSkate");
                    }
                    GoGame.enabled = false;
                    Invoke("SelectionSkate", 0.5f);
                }
            }
            else
            {
                objs[i].localScale = Vector3.Lerp(objs[i].localScale, Vector3.one * 1.25f, Time.deltaTime * 5);
                Skate.localEulerAngles = Vector3.forward * 220;
                TargetPosition.z = 0;
            }
            Skate.localPosition = Vector3.Lerp(Skate.localPosition, TargetPosition, Time.deltaTime * 5);
        }
    }

    /// <summary>
    /// Scratch state shared across Update iterations and with SelectionSkate.
    /// </summary>
    Transform PresentItem;
    Vector3 TargetPosition;
    Transform Skate;

    void SelectionSkate()
    {
        SkatesManager.SkateSelect(PresentItem, false);
        GoGame.enabled = true;
    }

    public Transform CurrentObj
    {
        get
        {
            // Null until Start has finished building the list.
            if (started)
                return objs[swipeCtrl.currentValue];
            else
                return null;
        }
    }

    public int Current
    {
        get
        {
            return swipeCtrl.currentValue;
        }
    }

    public float getSmooth
    {
        get
        {
            return swipeCtrl.smoothValue;
        }
    }

    public List<Transform> getObjs
    {
        get
        {
            // Returns the live list, clones included.
            return objs;
        }
    }
}

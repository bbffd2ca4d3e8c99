/*
 * Lays out the children of fatherObj as a horizontal strip that follows the sibling swipe
 * control's currentValue; on the object named SliderHat it instead swaps a single hat prefab
 * loaded from Resources. Awake collects the children. Start sets up the swipe control, adds
 * wrap-around clones when it is infinite, snapshots each item's local position and scale, and
 * restores the saved index. Update repositions items each frame, RandomObj and the Current setter
 * jump to an index, and OnDisable saves the choice to CryptoPlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(SwipeControl))]
public class SwipeVertical : MonoBehaviour
{
    /// <summary>
    /// started is set once Start finishes and gates getCurrent; change records that the selection
    /// moved, so OnDisable knows to save it.
    /// </summary>
    bool started, change;
    bool random = false;
    /// <summary>
    /// oldCurrent holds the last value Update saw, so a new selection can be spotted.
    /// </summary>
    int oldCurrent, currentId = 0;
    // change in position
    public float  minXPos, maxXPos, xDist, xDistFactor;
    // ajuste
    public float ajusteX, ajusteY, ajusteZ;
    // ajustes do zoom
    public float zoomXAdjust;
    public bool boing;
    
    public Transform fatherObj;

    /// <summary>
    /// objs, positions and scales are parallel by index; positions and scales are captured once,
    /// after any clones are added, and each layout pass adds offsets to them.
    /// </summary>
    private List<Transform> objs = new List<Transform>();
    private List<Vector3> scales = new List<Vector3>();
    private List<Vector3> positions = new List<Vector3>();

    GameObject hat;

    SwipeControlClassic swipeCtrl;
    Collider mouseColl;

    float swipeSmoothFactor = 1.0F;

    /// <summary>
    /// Static, so a locked hat on SliderHat keeps every SwipeVertical from saving in OnDisable.
    /// </summary>
    static bool isLockedItem = false;

    void Awake()
    {
        // Without fatherObj the component removes itself before Start or Update can run.
        if (fatherObj == null)
        {
            Destroy(this);
            return;
        }

        for (int i = 0; i < fatherObj.childCount; i++)
        {
            objs.Add(fatherObj.GetChild(i));
        }
    }

    void Start()
    {
        random = false;
        maxXPos = objs.Count + 2;

        swipeCtrl = gameObject.GetComponent<SwipeControlClassic>();
        swipeCtrl.clickEdgeToSwitch = false;

        // maxValue is set from the original children only, before any clones are inserted below.
        swipeCtrl.maxValue = objs.Count - 1;

        swipeCtrl.partWidth = Screen.width / 1.25F;
        swipeCtrl.Setup();

        oldCurrent = swipeCtrl.currentValue;

        mouseColl = swipeCtrl.mouseColl;

        // Scales the slide by item count. With 5 items maxValue is 4 and the factor is 0.125, so
        // with xDist 8 each step of currentValue moves items 1 unit.
        swipeSmoothFactor = 0.5F / swipeCtrl.maxValue;

        // infinite
        if (swipeCtrl.infinite && objs.Count > 0)
        {
            // For an infinite swipe, a copy of the last item goes in front and a copy of the first
            // goes at the end, so A,B,C becomes C',A,B,C,A'. After the insert, objs[1] below is
            // the original first item.
            GameObject go = Instantiate(objs[objs.Count - 1].gameObject, Vector3.zero, Quaternion.identity) as GameObject;
            go.transform.parent = fatherObj;
            go.transform.localPosition = objs[objs.Count - 1].localPosition;
            go.transform.localScale = objs[objs.Count - 1].localScale;
            go.transform.localRotation = objs[objs.Count - 1].localRotation;
            objs.Insert(0, go.transform);

            go = Instantiate(objs[1].gameObject, Vector3.zero, Quaternion.identity) as GameObject;
            go.transform.parent = fatherObj;
            go.transform.localPosition = objs[1].localPosition;
            go.transform.localScale = objs[1].localScale;
            go.transform.localRotation = objs[1].localRotation;

            objs.Insert(objs.Count, go.transform);
        }
        foreach (Transform tr in objs)
        {
            positions.Add(tr.localPosition);
            scales.Add(tr.localScale);
        }

        // The saved index is keyed by this GameObject's name, matching what OnDisable writes.
        swipeCtrl.currentValue = CryptoPlayerPrefs.GetInt(this.name, 0);


        // hats
        if (name.Equals("SliderHat"))
        {
            currentId = CryptoPlayerPrefs.GetInt("currentid", 0);
            Mouse.GetTouch.endColl = null;
            Destroy(hat);
            // The prefab comes from Resources under Hats/ plus currentId, and its ItemHat lock
            // state goes to PopupPurchase and isLockedItem.
            hat = Instantiate(Resources.Load("Hats/" + currentId, typeof(GameObject)) as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
            hat.transform.parent = fatherObj.transform;

            if (hat.GetComponent<ItemHat>() != null)
            {
                ItemHat ih = hat.GetComponent<ItemHat>();
                PopupPurchase.show = ih.isLocked();
                isLockedItem = ih.isLocked();
            }
            else
            {
                PopupPurchase.show = false;
                isLockedItem = false;
            }
        }

        // Runs one layout pass so items are placed before the first frame; started is still false
        // during it.
        Update();
        started = true;
    }

    void Update()
    {
        // random stays true after RandomObj, so every later frame re-activates the fatherObj that
        // RandomObj hid.
        if (random)
        {
            fatherObj.gameObject.SetActive(true);
        }
        if (name.Equals("SliderHat"))
        {
            if (Mouse.GetTouch.endColl && Mouse.GetTouch.endColl.name.Equals("ButtonHat"))
            {
                // Each release on ButtonHat advances the hat, wrapping from 50 back to 0; clearing
                // endColl keeps one release from advancing twice.
                currentId++;
                if (currentId > 50)
                {
                    currentId = 0;
                }
                Mouse.GetTouch.endColl = null;
                Destroy(hat);
                hat = Instantiate(Resources.Load("Hats/" + currentId, typeof(GameObject)) as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
                hat.transform.parent = fatherObj.transform;
                hat.SetActive(true);
                // locked
                    if (hat.GetComponent<ItemHat>() != null)
                    {
                        ItemHat ih = hat.GetComponent<ItemHat>();
                        PopupPurchase.show = ih.isLocked();
                        isLockedItem = ih.isLocked();
                    }
                    else
                    {
                        PopupPurchase.show = false;
                        isLockedItem = false;
                    }
            }
        }
        else
        {
            for (int i = 0; i < objs.Count; i++)
            {
                Transform tr = objs[i];
                // x is base x + ajusteX + minXPos + (i - currentValue) * xDist *
                // swipeSmoothFactor. With xDist 8, factor 0.125, i 3 and currentValue 1, the item
                // sits 2 units right.
                tr.localPosition = new Vector3(positions[i].x + ajusteX + minXPos + (i * (xDist * swipeSmoothFactor)) - swipeCtrl.currentValue * swipeSmoothFactor * xDist, positions[i].y + ajusteY, positions[i].z + ajusteZ);

                // Only items whose local x lies strictly between -1 and 1 stay active.
                if (tr.localPosition.x > -1 && tr.localPosition.x < 1)
                {
                    if (!tr.gameObject.activeSelf)
                        tr.gameObject.SetActive(true);
                }
                else
                {
                    if (tr.gameObject.activeSelf)
                        tr.gameObject.SetActive(false);
                }
            }
        }

        if (oldCurrent != swipeCtrl.currentValue)
        {
            if (boing)
                iTween.PunchScale(objs[swipeCtrl.currentValue].gameObject, Vector3.one * 0.1F, 0.5F);
            oldCurrent = swipeCtrl.currentValue;
            change = true;
        }

        // Marks tutorial step 2 done when the touched collider is the swipe control's mouseColl.
        if (Mouse.GetTouch.currentColl == mouseColl && TutorialBuilder.index == 2)
        {
            TutorialBuilder.action[2] = true;
        }
    }

    public void RandomObj()
    {
        // Does nothing until Start has found the swipe control.
        if (swipeCtrl == null)
            return;

        random = true;

        // Random.Range with ints excludes the upper bound, so this picks 0 to objs.Count - 1.
        swipeCtrl.currentValue = Random.Range(0, objs.Count);
        swipeCtrl.resetSmoothValue();

        fatherObj.gameObject.SetActive(false);
        
        if (name.Equals("SliderHat"))
        {
            currentId = Random.Range(0, 51);
            if (currentId > 50)
            {
                currentId = 0;
            }
            Destroy(hat);
            hat = Instantiate(Resources.Load("Hats/" + currentId, typeof(GameObject)) as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
            hat.transform.parent = fatherObj.transform;
            hat.SetActive(true);
            if (hat.GetComponent<ItemHat>() != null)
            {
                ItemHat ih = hat.GetComponent<ItemHat>();
                PopupPurchase.show = ih.isLocked();
                isLockedItem = ih.isLocked();
            }
            else
            {
                PopupPurchase.show = false;
                isLockedItem = false;
            }
        }
        else
        {
            for (int i = 0; i < objs.Count; i++)
            {
                Transform tr = objs[i];
                if (tr == null)
                    continue;

                // Sets the world position, not the local one that Update sets, with zoomXAdjust
                // added.
                tr.position = new Vector3(positions[i].x + ajusteX + minXPos + (i * (xDist * swipeSmoothFactor)) - swipeCtrl.getCurrent * swipeSmoothFactor * xDist + zoomXAdjust, positions[i].y + ajusteY, positions[i].z + ajusteZ);

                    float dist = Mathf.Abs(tr.position.x - ajusteX - zoomXAdjust);
                    float zoomSize = 4 - (dist / 2.0F);

                    if (zoomSize < 1)
                        zoomSize = 1;

                    // Items other than the chosen one are hidden only while this object itself is
                    // inactive.
                    if (i != swipeCtrl.currentValue && !gameObject.activeSelf)
                    {
                        tr.gameObject.SetActive(false);
                    }
            }
        }
        change = true;
    }

    /// <summary>
    /// Returns null until Start has completed.
    /// </summary>
    public Transform getCurrent
    {
        get
        {
            if (started)
            {
                return objs[swipeCtrl.currentValue];
            }

            return null;
        }
    }

    public int Current
    {
        get
        {
            return swipeCtrl.currentValue;
        }

        set
        {
            if (swipeCtrl == null)
                return;

            // Clamped to 0..objs.Count - 1, and smoothValue is then set equal to it so the
            // smoothed value starts at the new index.
            swipeCtrl.currentValue = value;

            if (swipeCtrl.currentValue >= objs.Count)
                swipeCtrl.currentValue = objs.Count - 1;
            else if (swipeCtrl.currentValue < 0)
                swipeCtrl.currentValue = 0;

            swipeCtrl.smoothValue = swipeCtrl.currentValue;

            change = true;

            for (int i = 0; i < objs.Count; i++)
            {
                Transform tr = objs[i];
                if (tr == null)
                    continue;

                tr.gameObject.SetActive(true);

                tr.position = new Vector3(positions[i].x + ajusteX + minXPos + (i * (xDist * swipeSmoothFactor)) - swipeCtrl.getCurrent * swipeSmoothFactor * xDist + zoomXAdjust, positions[i].y + ajusteY, positions[i].z + ajusteZ);

                float dist = Mathf.Abs(tr.position.x - ajusteX - zoomXAdjust);
                // Zoom shrinks with distance from the centre and is floored at 1: dist 0 gives 4x,
                // dist 2 gives 3x, and dist 6 or more gives 1x. The y scale is forced to 1.
                float zoomSize = 4 - (dist / 2.0F);

                if (zoomSize < 1)
                    zoomSize = 1;

                Vector3 newSize;
                newSize.x = scales[i].x * zoomSize;
                newSize.z = scales[i].z * zoomSize;
                newSize.y = 1;

                tr.localScale = newSize;
                if (i != swipeCtrl.currentValue && !gameObject.activeSelf)
                {
                    tr.gameObject.SetActive(false);
                }
            }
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
            return objs;
        }
    }

    void OnDisable()
    {
        // Nothing is saved while a locked hat is chosen, or if the selection never changed.
        if (isLockedItem)
            return;
        if (change)
        {
            CryptoPlayerPrefs.SetInt(name, swipeCtrl.getCurrent);
            if (name.Equals("SliderHat"))
                CryptoPlayerPrefs.SetInt("currentid", currentId);
        }
    }
}

/*
 * Builds the skate selection shelf from the Skates items and swaps the displayed board model
 * whenever a skate is chosen. Setup must run first: it publishes the instance in SKM, marks free
 * items unlocked, hides the Spell overlay on unlocked entries or prints the price on locked ones,
 * and restores the saved skate. Later choices come from a tap handled in Update or from Swipe
 * through the static SkateSelect. Both end in SkateSelection, which clones the chosen child's
 * Skate model over ObvanorSkate and offers a purchase for locked items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SkatesManager : MonoBehaviour
{
    public static SkatesManager SKM;
    private Swipe swipe;
    private SwipeControl swipeControl;
    public GameObject ObvanorSkate;
    private GameObject newSkate;
    private Transform son;
    private int index = 0;
    [SerializeField]
    private UserInfo.Item[] Skates = new UserInfo.Item[16];
    public static List<string> SkatesIDs = new List<string>();
    public Transform CurrentSkate { get; private set; }
    public static UserInfo.Item currentItemSkate = null;
    public static string PresentSkate = "SkateBen10Generic";

    public void Setup()
    {
        SKM = this;
        swipe = SKM.GetComponent<Swipe>();
        swipeControl = SKM.GetComponent<SwipeControl>();
        int i = 0;
        foreach (UserInfo.Item bag in this.Skates)
        {
            if (bag.price <= 0)
            {
                bag.unlocked = true;
            }

            son = this.transform.FindChild(bag.id);
            if (bag.unlocked)
            {
                son.FindChild("Spell").gameObject.SetActive(false);
                if (bag.id.Equals(CryptoPlayerPrefs.GetString("CurrentSkate", "SkateBen10Generic")))
                {
                    CurrentSkate = son.FindChild("Skate");
                    currentItemSkate = bag;

                    newSkate = Instantiate(CurrentSkate.gameObject, ObvanorSkate.transform.position, ObvanorSkate.transform.rotation) as GameObject;
                    newSkate.transform.parent = ObvanorSkate.transform.parent;
                    newSkate.transform.localScale = ObvanorSkate.transform.localScale;
                    Destroy(ObvanorSkate);
                    ChangeLayerRecursive(newSkate, 0);
                    ObvanorSkate = newSkate;
                    PresentSkate = son.name;
                    EditionManager.instance.ObvanorSkate = ObvanorSkate;
                    ObvanorSkate.SetActive(false);

                    // Swipe reads realCurrentValue only in its Start, so this restores the saved
                    // position only if Setup runs before that.
                    swipe.realCurrentValue = i;
                }
            }
            else
            {
                son.FindChild("Spell").FindChild("txPriceSkate").GetComponent<TextMesh>().text = bag.price.ToString();
            }
            i++;

            // The list is static and outlives the instance, so the check keeps each id once when
            // Setup runs again.
            if (SkatesIDs.Contains(bag.id) == false)
                SkatesIDs.Add(bag.id);
        }
    }

    void Update()
    {
        // On release, index counts children in transform order until the first whose Skate
        // collider was tapped; SkateSelection then uses it as the swipe position.
        if (Input.GetMouseButtonUp(0))
        {
            index = 0;
            foreach (Transform son in this.transform)
            {
                if (Impact(son.FindChild("Skate").collider))
                {
                    SkateSelection(son, true);
                    break;
                }
                index++;
            }
        }
    }
    public static void SkateSelect(Transform skate, bool MovingOn)
    {
        SKM.SkateSelection(skate, MovingOn);
    }
    public void SkateSelection(Transform skate, bool MovingOn)
    {
        // Swipe's delayed call passes false, so settling again on the skate already shown does
        // nothing; taps pass true and always rebuild the model.
        if (skate.name.Equals(PresentSkate) && !MovingOn) return;

        PresentSkate = skate.name;
        // If no item matches the name, currentItemSkate keeps its previous value.
        for (int i = 0; i < Skates.Length; i++)
        {
            if(Skates[i].id == PresentSkate)
            {
                currentItemSkate = Skates[i];
                break;
            }
        }
        CurrentSkate = skate.FindChild("Skate");
        newSkate = Instantiate(CurrentSkate.gameObject, ObvanorSkate.transform.position, ObvanorSkate.transform.rotation) as GameObject;
        newSkate.transform.parent = ObvanorSkate.transform.parent;
        newSkate.transform.localScale = ObvanorSkate.transform.localScale;
        Destroy(ObvanorSkate);
        ObvanorSkate = newSkate;
        ChangeLayerRecursive(newSkate, 0);
        EditionManager.instance.ObvanorSkate = ObvanorSkate;
        if (MovingOn)
        {
            SKM.swipeControl.currentValue = index;
            iTween.PunchScale(CurrentSkate.gameObject, iTween.Hash("amount", Vector3.one));

            if (currentItemSkate != null && !currentItemSkate.unlocked)
            {
                ItemPurchase.Show(currentItemSkate, new ItemPurchase.OnPurchaseSuccess(OnUnlockTable), CurrentSkate);
            }
        }

        // The choice is persisted only when a nonzero int is stored under the skate's name, as
        // UnlockTables(pack) writes.
        if (CryptoPlayerPrefs.GetInt(skate.name, 0) != 0)
        {
            CryptoPlayerPrefs.SetString("CurrentSkate", skate.name);
        }
    }

    /// <summary>
    /// Purchase callback given to ItemPurchase; it hides the lock overlay that sits beside the
    /// model that was offered.
    /// </summary>
    void OnUnlockTable()
    {
        if (CurrentSkate == null) return;

        PresentSkate = currentItemSkate.id;
        CurrentSkate.parent.FindChild("Spell").gameObject.SetActive(false);
    }

    public void UnlockTables(string pack)
    {
        foreach (Transform son in this.transform)
        {
            if (son.tag.Equals(pack))
            {
                CryptoPlayerPrefs.SetInt(son.name, 1);
                son.transform.FindChild("Spell").gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Hides every overlay without writing anything to CryptoPlayerPrefs, so nothing is persisted.
    /// </summary>
    public void UnlockTables()
    {
        foreach (Transform son in this.transform)
        {
            son.transform.FindChild("Spell").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// A hit counts only when this collider was struck first and the touch moved less than 20 by
    /// distPosMag, which tells a tap from a swipe.
    /// </summary>
    bool Impact(Collider col)
    {
        return (Mouse.hasCollidedFirst(col) && Mouse.GetTouch.distPosMag < 20f);
    }
    /// <summary>
    /// Layer 0 is Unity's Default layer; it is set on every descendant because a GameObject's layer
    /// is not inherited by its children.
    /// </summary>
    static void ChangeLayerRecursive(GameObject go, int layer)
    {
        go.layer = layer;

        foreach (Transform child in go.transform)
            ChangeLayerRecursive(child.gameObject, layer);
    }
}

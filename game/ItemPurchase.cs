/*
 * Shows a purchase popup for one item through a static instance set by Setup; before that, Show
 * returns without effect. OnShow displays either a spinning copy of a given skate prefab or the
 * item's pack sprite, sets the price and tweens the panel in. Pressing purchase spends coins
 * through UserInfo.Transaction, unlocks the item and closes the popup. After the hide tween the
 * success callback runs only if the purchase went through, then the spawned skate is destroyed and
 * the object is disabled.
 */
using System;
using UnityEngine;

public class ItemPurchase : MonoBehaviour
{

    public delegate void OnPurchaseSuccess();

    #region Variables
    static ItemPurchase itmPurch;
    OnPurchaseSuccess Success;

    [SerializeField]
    private BasicButton btnClose;
    [SerializeField]
    private BasicButton btnPurchase;

    [SerializeField]
    private TextMesh txItemPrice;
    [SerializeField]
    private SpriteRenderer sprtPack;

    [SerializeField]
    private GameObject center;
    [SerializeField]
    private GameObject bg;

    Transform prefabSkate;
    Transform rotatingSkate;

    UserInfo.Item currentItem;

    /// <summary>
    /// Set only by a successful purchase and reset on each show, so closing without buying skips
    /// the success callback.
    /// </summary>
    bool clearPurchase = false;

    Vector3 scale;
    #endregion


    #region Commands

    public void Setup()
    {
        itmPurch = this;
        scale = center.transform.localScale;
        btnClose.onClick += OnHide;

        btnPurchase.onClick += () =>
        {
            if (UserInfo.Transaction(currentItem.price))
            {
                currentItem.unlocked = true;
                EditionManager.ShowMoney(UserInfo.Coins);

                AlertManager.Show(AlertManager.Alert.Success);
                clearPurchase = true;

                OnHide();
            }
            else
            {
                AlertManager.Show(AlertManager.Alert.NoMoney);
            }
        };
    }



    void OnDestroy()
    {
        btnClose.onClick -= OnHide;
    }
    #endregion


    #region Unity Methods
    public static void Show(UserInfo.Item it, OnPurchaseSuccess success = null, Transform skateToPuchase = null)
    {
        if (itmPurch == null)
        {
            return;
        }

        itmPurch.prefabSkate = skateToPuchase;
        itmPurch.currentItem = it;
        itmPurch.Success = success;

        itmPurch.OnShow();
    }

    void OnShow()
    {
        clearPurchase = false;

        if (prefabSkate != null)
        {
            sprtPack.renderer.enabled = false;
            // The clone is parented to center so it scales with the popup tween, and prefabSkate
            // is cleared so the next show uses the sprite unless a new prefab is passed.
            rotatingSkate = (Transform)Instantiate(prefabSkate, Vector3.zero, Quaternion.identity);

            rotatingSkate.parent = center.transform;
            rotatingSkate.localPosition = new Vector3(-1.32f, -0.47f, -0.9f);
            rotatingSkate.localEulerAngles = new Vector3(-60f, 96f, -76f);
            rotatingSkate.localScale = Vector3.one * 3.8f;
            prefabSkate = null;
        }
        else
        {
            sprtPack.renderer.enabled = true;
            // Pack sprites load from Resources at "Packs/<item id>".
            sprtPack.sprite = (Sprite)Resources.Load("Packs/" + currentItem.id, typeof(Sprite));
        }

        txItemPrice.text = currentItem.price.ToString();

        gameObject.SetActive(true);

        // The panel starts at zero scale with a transparent background, then both tween in over
        // half a second, to the stored scale and to half alpha.
        center.transform.localScale = Vector3.zero;
        bg.renderer.material.color = new Color(0f, 0f, 0f, 0f);

        LeanTween.scale(center, scale, 0.5f).setEase(LeanTweenType.easeSpring);
        LeanTween.alpha(bg, 0.5f, 0.5f);
    }


    void LateUpdate()
    {
        if (rotatingSkate != null)
        {
            // Turns two degrees per frame about local z, so the spin speed follows the frame rate.
            rotatingSkate.Rotate(Vector3.forward * 2f);
        }
    }

    void OnHide()
    {
        LeanTween.scale(center, Vector3.zero, 0.25f);
        LeanTween.alpha(bg, 0f, 0.25f).setOnComplete(() =>
        {
            if (clearPurchase && Success != null)
            {
                Success();
            }
            Success = null;
            prefabSkate = null;

            if (rotatingSkate != null)
            {
                Destroy(rotatingSkate.gameObject);
            }
            rotatingSkate = null;

            GC.Collect();
            itmPurch.gameObject.SetActive(false);
        });
    }
    #endregion
}

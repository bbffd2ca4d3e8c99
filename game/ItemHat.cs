/*
 * Shows or removes a lock overlay object for a hat item, depending on an unlock state.
 */
using UnityEngine;

public class ItemHat : MonoBehaviour
{
    public GameObject lockedItem;
    public static bool isLockedStatic = true;

    bool locked = true;
    void Update()
    {
        if (!locked)
            return;
        // isn't locked
        if (!isLockedStatic)
        {
            Destroy(lockedItem);
            locked = false;
        }
    }

    public bool isLocked()
    {
        // In the editor the static flag decides; elsewhere the item is unlocked only when the
        // stored value equals that exact string.
        locked = Application.isEditor? isLockedStatic : !CryptoPlayerPrefs.GetString("collection01").Equals("com.turner.cn.obvanor.collection01");
        if (locked)
            lockedItem.SetActive(true);
        else
            Destroy(lockedItem);

        return locked;
    }
}

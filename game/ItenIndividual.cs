/*
 * A lone coin: when a collider registered in GM.instance.playersMovement enters its trigger, it
 * reports the pickup through gotCoin and destroys itself.
 */
using UnityEngine;

public class ItenIndividual : MonoBehaviour
{
    #region Private methods
    private void OnTriggerEnter(Collider other)
    {
        if (!GM.instance.playersMovement.ContainsKey(other.transform)) return;
        GM.instance.playersMovement[other.transform].properties.gotCoin(transform.position, false);
        Destroy(gameObject);
    }
    #endregion
}

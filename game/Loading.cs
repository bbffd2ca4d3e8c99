/*
 * Keeps one static loading overlay that hides itself on Awake, is toggled by other scripts through
 * Show, and spins its spinner 3 degrees each frame while active.
 */
using UnityEngine;

public class Loading : MonoBehaviour
{
    private static Loading loading;
    [SerializeField]
    private Transform spinner;

    private void Awake()
    {
        Loading.loading = this;
        NGUITools.SetActive(loading.gameObject, false);
    }

    public static void Show(bool state)
    {
        if (Loading.loading == null)
        {
            return;
        }

        NGUITools.SetActive(Loading.loading.gameObject, state);
    }

    private void Update()
    {
        loading.spinner.Rotate(Vector3.forward * -3, Space.World);
    }

    void OnDestroy()
    {
        loading = null;
    }
}

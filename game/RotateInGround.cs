using UnityEngine;

public class RotateInGround : MonoBehaviour
{
    #region Public fields
    /// <summary>
    /// Rotation direction
    /// </summary>
    public Vector3 direction = V3.up;
    #endregion
}

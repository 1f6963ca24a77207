/*
 * On Awake, when Vuforia is enabled, removes this object's MeshRenderer and MeshFilter, so the
 * object stays only as a marker and has no visible mesh.
 */
using UnityEngine;

namespace Vuforia
{
    public class TurnOffBehaviour : TurnOffAbstractBehaviour
    {
        #region UNITY_MONOBEHAVIOUR_METHODS
        void Awake()
        {
            if (VuforiaRuntimeUtilities.IsVuforiaEnabled())
            {
                MeshRenderer renderer = GetComponent<MeshRenderer>();
                // disable mesh renderer if it exists
                // this prevents Vuforia Augmentation to be drawn on screen
                Destroy(renderer);
                
                // The filter is removed as well, so the object no longer holds the mesh, and
                // without Vuforia both components are kept.
                MeshFilter filter = GetComponent<MeshFilter>();
                Destroy(filter);
            }
        }
        #endregion // UNITY_MONOBEHAVIOUR_METHODS
    }
}

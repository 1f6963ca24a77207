/*
 * On Awake, when Vuforia is enabled, removes this object's MeshRenderer and its child named Text,
 * so the word placeholder is hidden at runtime.
 */
using UnityEngine;

namespace Vuforia
{
public class TurnOffWordBehaviour : MonoBehaviour
{
    #region UNITY_MONOBEHAVIOUR_METHODS
    void Awake()
    {
        if (VuforiaRuntimeUtilities.IsVuforiaEnabled())
        {
            MeshRenderer renderer = GetComponent<MeshRenderer>();
            // Disable mesh renderer if it exists.
            // This prevents Vuforia Augmentation to be drawn on screen.
            Destroy(renderer);

            Transform textChild = transform.Find("Text");
            // Find returns null when no child named Text exists, so that child is optional.
            if (textChild != null)
            {
                Destroy(textChild.gameObject);
            }
        }
    }
    #endregion // UNITY_MONOBEHAVIOUR_METHODS
}
}

/*
 * At start, when Vuforia is enabled, puts maskMaterial into every material slot on this object's
 * renderer and keeps the number of slots the same.
 */
using UnityEngine;

namespace Vuforia
{
    public class MaskOutBehaviour : MaskOutAbstractBehaviour
    {
        #region UNITY_MONOBEHAVIOUR_METHODS
        void Start()
        {
            // When Vuforia is disabled, the renderer keeps its original materials.
            if (VuforiaRuntimeUtilities.IsVuforiaEnabled())
            {
                var meshRenderer = GetComponent<Renderer>();
                int numMaterials = meshRenderer.materials.Length;

                if (numMaterials == 1)
                {
                    meshRenderer.sharedMaterial = maskMaterial;
                }
                else
                {
                    // sharedMaterials is replaced as one whole array, so one of equal length is
                    // filled first, and a three-slot renderer ends with three references to
                    // maskMaterial.
                    var materialArray = new Material[numMaterials];

                    for (int i = 0; i < numMaterials; ++i)
                    {
                        materialArray[i] = maskMaterial;
                    }

                    meshRenderer.sharedMaterials = materialArray;
                }
            }
        }
        #endregion // UNITY_MONOBEHAVIOUR_METHODS
    }
}

/*
 * Gives static access to the scene's DigitalEyewearBehaviour by finding it once and caching it.
 */
using UnityEngine;

namespace Vuforia
{
    public class DigitalEyewearBehaviour : DigitalEyewearAbstractBehaviour
    {
        // Cached instance, needed for singleton-like access to the class
        private static DigitalEyewearBehaviour mDigitalEyewearBehaviour = null;

        // Singleton-like access to the class
        public static DigitalEyewearBehaviour Instance
        {
            get
            {
                // The scene search runs only while the cache is null, so if no such object exists,
                // Instance returns null and searches again on the next call.
                if (mDigitalEyewearBehaviour == null)
                {
                    mDigitalEyewearBehaviour = FindObjectOfType<DigitalEyewearBehaviour>();
                }

                return mDigitalEyewearBehaviour;
            }
        }
    }
}

/*
 * This is a concrete, empty subclass of DeviceTrackerAbstractBehaviour, so it can be attached as a
 * component.
 */
using UnityEngine;

namespace Vuforia
{
    public class DeviceTrackerBehaviour : DeviceTrackerAbstractBehaviour
    {
    }
}

/*
 * Stand-in for the Vuforia AR engine: the camera device (torch, direction), tracking status that the
 * host reports for each image target and that reaches the registered handlers, the state manager's
 * list of targets seen now, and the bases of the behaviours in src/Vuforia.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vuforia
{
    public class CameraDevice
    {
        public enum CameraDirection { CAMERA_DEFAULT, CAMERA_BACK, CAMERA_FRONT }

        public static CameraDevice Instance { get; } = new CameraDevice();
        public bool hasTorch = true;
        CameraDirection direction;

        public bool SetFlashTorchMode(bool on)
        {
            if (hasTorch) Engine.Report("torch", on ? "on" : "off");
            return hasTorch;
        }

        public CameraDirection GetCameraDirection() => direction;
        public bool Init(CameraDirection cameraDirection) { direction = cameraDirection; return true; }
        public bool Start() { Engine.Report("camera", direction + " started"); return true; }
        public bool Stop() { Engine.Report("camera", "stopped"); return true; }
        /// <summary>
        /// Deinit does nothing in this stub and keeps the direction set by Init; in Vuforia it
        /// deinitializes the camera device.
        /// </summary>
        public bool Deinit() => true;
    }

    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NOT_FOUND, UNKNOWN, UNDEFINED, DETECTED, TRACKED, EXTENDED_TRACKED }

        readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();
        public Status CurrentStatus { get; private set; }
        public void RegisterTrackableEventHandler(ITrackableEventHandler handler) => handlers.Add(handler);

        // The host's side: the camera found or lost this target.
        public void SetStatus(Status status)
        {
            var previous = CurrentStatus;
            CurrentStatus = status;
            foreach (var handler in handlers.ToList()) handler.OnTrackableStateChanged(previous, status);
        }
    }

    public class StateManager
    {
        public IEnumerable<TrackableBehaviour> GetActiveTrackableBehaviours() =>
            Engine.Active<TrackableBehaviour>().Where(t => t.CurrentStatus >= TrackableBehaviour.Status.DETECTED);
    }

    public class TrackerManager
    {
        public static TrackerManager Instance { get; } = new TrackerManager();
        public StateManager GetStateManager() => new StateManager();
    }

    public static class VuforiaUnity
    {
        public enum VuforiaHint { HINT_MAX_SIMULTANEOUS_IMAGE_TARGETS, HINT_MAX_SIMULTANEOUS_OBJECT_TARGETS }

        /// <summary>
        /// This stub ignores the hint and value and always returns true; in Vuforia the hint is
        /// passed to the engine and the result reports whether it was set.
        /// </summary>
        public static bool SetHint(VuforiaHint hint, int value) => true;
    }

    public static class VuforiaRuntimeUtilities
    {
        public static bool IsVuforiaEnabled() => true;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class FactorySetter : Attribute { }

    public class BehaviourComponentFactory
    {
        public static BehaviourComponentFactory Instance { get; set; }
    }

    public class VuforiaBehaviourComponentFactory : BehaviourComponentFactory { }
    public class VuforiaBehaviour : MonoBehaviour { }

    public abstract class BackgroundPlaneAbstractBehaviour : MonoBehaviour { }
    public abstract class CloudRecoAbstractBehaviour : MonoBehaviour { }
    public abstract class CylinderTargetAbstractBehaviour : MonoBehaviour { }
    public abstract class DeviceTrackerAbstractBehaviour : MonoBehaviour { }
    public abstract class DigitalEyewearAbstractBehaviour : MonoBehaviour { }
    public abstract class HideExcessAreaAbstractBehaviour : MonoBehaviour { }
    public abstract class ImageTargetAbstractBehaviour : TrackableBehaviour { }
    public abstract class KeepAliveAbstractBehaviour : MonoBehaviour { }
    public abstract class MarkerAbstractBehaviour : MonoBehaviour { }
    public abstract class MultiTargetAbstractBehaviour : MonoBehaviour { }
    public abstract class ObjectTargetAbstractBehaviour : MonoBehaviour { }
    public abstract class PropAbstractBehaviour : MonoBehaviour { }
    public abstract class ReconstructionAbstractBehaviour : MonoBehaviour { }
    public abstract class ReconstructionFromTargetAbstractBehaviour : MonoBehaviour { }
    public abstract class SmartTerrainTrackerAbstractBehaviour : MonoBehaviour { }
    public abstract class SurfaceAbstractBehaviour : MonoBehaviour { }
    public abstract class TextRecoAbstractBehaviour : MonoBehaviour { }
    public abstract class TurnOffAbstractBehaviour : MonoBehaviour { }
    public abstract class UserDefinedTargetBuildingAbstractBehaviour : MonoBehaviour { }

    public abstract class MaskOutAbstractBehaviour : MonoBehaviour
    {
        public Material maskMaterial;
    }
}

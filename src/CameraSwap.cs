/*
 * Switches the Vuforia camera between back and front by stopping, deinitializing, reinitializing
 * in the new direction and restarting it.
 */
using UnityEngine;
using Vuforia;

public class CameraSwap : MonoBehaviour
{

    public void cameraSwitch()
    {

        CameraDevice.CameraDirection cameraDirection = CameraDevice.Instance.GetCameraDirection();

        // Default counts as back, so the first switch from it goes to the front camera; any other
        // direction returns to the back.
        if (cameraDirection == CameraDevice.CameraDirection.CAMERA_BACK || cameraDirection == CameraDevice.CameraDirection.CAMERA_DEFAULT)
        {
            RestartCamera(CameraDevice.CameraDirection.CAMERA_FRONT, true);
        }
        else
        {
            RestartCamera(CameraDevice.CameraDirection.CAMERA_BACK, false);
        }
    }

    private void RestartCamera(CameraDevice.CameraDirection newDir, bool mirror)
    {
        CameraDevice.Instance.Stop();
        CameraDevice.Instance.Deinit();

        // Re-initialize and restart the camera
        CameraDevice.Instance.Init(newDir);
        CameraDevice.Instance.Start();
    }
}

// Stand-in for the vehicle-physics asset (PELLANOR Vehicle Physics 2): the vehicle's camera
// changer and the cab camera. They keep the state the project sets and reads.
using System.Collections.Generic;
using UnityEngine;

namespace PELLANOR.Common.Cameras
{
    /// <summary>Switches between the vehicle's cameras; only the current one is active.</summary>
    public class CameraChanger : MonoBehaviour
    {
        public List<GameObject> cameras = new List<GameObject>();
        // -1: no camera active.
        public int currentCameraIndex;

        private void Start()
        {
            if (currentCameraIndex >= 0 && currentCameraIndex < cameras.Count)
                EnableSelectedCamera(currentCameraIndex);
        }

        // (custom)
        public void EnableSelectedCamera(int index)
        {
            if (index < 0 || index >= cameras.Count) return;
            currentCameraIndex = index;
            for (int i = 0; i < cameras.Count; i++)
                if (cameras[i] != null) cameras[i].SetActive(i == index);
        }

        // (custom) How far every camera of the vehicle sees, e.g. 600.
        public void ChangeCameraViewDistance(int distance)
        {
            foreach (GameObject cameraObject in cameras)
            {
                Camera camera = cameraObject != null ? cameraObject.GetComponent<Camera>() : null;
                if (camera != null) camera.farClipPlane = distance;
            }
        }
    }

    /// <summary>The cab camera that looks around by dragging.</summary>
    public class CameraMouseDrag : MonoBehaviour
    {
        [SerializeField] private bool adjustingSeat;

        // (custom) Set while the driver adjusts the seat and mirrors.
        public void AdjustingSeatStatus(bool adjusting)
        {
            adjustingSeat = adjusting;
        }
    }
}

using UnityEngine;

namespace Tools
{
    public class LookAtCamera : MonoBehaviour
    {
        // Update is called once per frame
        void Update()
        {
            // Copies the camera's direction instead of aiming at its position, so every object
            // faces parallel to the view.
            transform.forward = CameraManager.Instance.MainCamera.forward;
        }
    }
}

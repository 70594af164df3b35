using UnityEngine;

/// <summary>
/// First-person walking and mouse look for the player. Pausing stops walking; locking the camera
/// stops mouse look. Both are switched from outside (pause menu, read panel, inspecting).
/// </summary>
public class FPSController : MonoBehaviour
{
    [SerializeField] private float walkSpeed = 2.0f;
    [SerializeField] private float lookSpeed = 2.0f;
    [SerializeField] private float minPitch = -80.0f;
    [SerializeField] private float maxPitch = 80.0f;
    // Pitched by vertical mouse motion; defaults to the first child camera.
    [SerializeField] private Transform cameraTransform;

    // Set by SceneStart when VR is enabled; its forward then replaces the camera's.
    public GameObject VRCam;

    private bool paused;
    private bool cameraLocked;
    private float pitch;

    /// <summary>
    /// The direction the player is looking in.
    /// </summary>
    public Vector3 CamRotationDirection
    {
        get
        {
            if (VRCam != null)
            {
                return VRCam.transform.forward;
            }
            return cameraTransform != null ? cameraTransform.forward : transform.forward;
        }
    }

    void Awake()
    {
        if (cameraTransform == null)
        {
            Camera cam = GetComponentInChildren<Camera>();
            if (cam != null)
            {
                cameraTransform = cam.transform;
            }
        }

        if (cameraTransform != null)
        {
            // Start from the camera's current pitch, read as -180..180.
            pitch = cameraTransform.localRotation.eulerAngles.x;
            if (pitch > 180.0f)
            {
                pitch -= 360.0f;
            }
        }
    }

    void Update()
    {
        if (!paused)
        {
            Vector3 move = transform.right * Input.GetAxis("Horizontal") + transform.forward * Input.GetAxis("Vertical");
            transform.position += move * walkSpeed * Time.deltaTime;
        }

        if (!cameraLocked)
        {
            // Mouse axes are already per-frame deltas, so they are not scaled by time.
            transform.RotateAround(transform.position, Vector3.up, Input.GetAxis("Mouse X") * lookSpeed);

            if (cameraTransform != null)
            {
                pitch = Mathf.Clamp(pitch - Input.GetAxis("Mouse Y") * lookSpeed, minPitch, maxPitch);
                cameraTransform.localRotation = Quaternion.Euler(pitch, 0.0f, 0.0f);
            }
        }
    }

    public void PauseController()
    {
        paused = true;
    }

    public void UnpauseController()
    {
        paused = false;
    }

    public void LockCamera()
    {
        cameraLocked = true;
    }

    public void UnlockCamera()
    {
        cameraLocked = false;
    }
}

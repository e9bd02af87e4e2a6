using UnityEngine;

/// <summary>
/// Garage camera: orbits the target at distance. One finger dragging turns it around the target
/// while allowRotation is set; two fingers pinching zoom it while allowPinchZoom is set.
/// </summary>
public class MyPinchZoom : MonoBehaviour
{
    [SerializeField] Transform target;//The point the camera orbits and looks at

    public float distance = 12f;
    public bool allowRotation = true;
    public bool allowPinchZoom = true;

    [SerializeField] float minDistance = 6f;
    [SerializeField] float maxDistance = 30f;
    [SerializeField] float minPitch = 0f;
    [SerializeField] float maxPitch = 80f;

    [SerializeField] float rotationSpeed = 0.2f;//Degrees per pixel dragged
    [SerializeField] float zoomSpeed = 0.02f;//Units per pixel pinched

    float yaw;
    float pitch;

    void Start()
    {
        // Starts from the rotation the camera has in the scene.
        Vector3 StartAngles = transform.eulerAngles;
        yaw = StartAngles.y;
        pitch = StartAngles.x > 180f ? StartAngles.x - 360f : StartAngles.x;
        pitch = Mathf.Clamp(pitch, minPitch, maxPitch);
    }

    void LateUpdate()
    {
        if (Input.touchCount == 1)
        {
            if (allowRotation)
            {
                Vector2 DragDelta = Input.GetTouch(0).deltaPosition;
                yaw += DragDelta.x * rotationSpeed;
                pitch = Mathf.Clamp(pitch - DragDelta.y * rotationSpeed, minPitch, maxPitch);
            }
        }
        else if (Input.touchCount == 2)
        {
            if (allowPinchZoom)
            {
                Touch TouchZero = Input.GetTouch(0);
                Touch TouchOne = Input.GetTouch(1);

                // Spreading the fingers apart brings the camera closer.
                float PrevTouchesGap = ((TouchZero.position - TouchZero.deltaPosition) - (TouchOne.position - TouchOne.deltaPosition)).magnitude;
                float CurrTouchesGap = (TouchZero.position - TouchOne.position).magnitude;
                distance = Mathf.Clamp(distance - (CurrTouchesGap - PrevTouchesGap) * zoomSpeed, minDistance, maxDistance);
            }
        }

        // The camera sits distance behind the target along the orbit rotation, so facing along
        // that rotation looks at the target.
        Quaternion OrbitRotation = Quaternion.Euler(pitch, yaw, 0f);
        transform.position = target.position + OrbitRotation * new Vector3(0f, 0f, -distance);
        transform.rotation = OrbitRotation;
    }
}

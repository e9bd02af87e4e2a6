using UnityEngine;

public class GRCamRotate : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // The angle is applied per frame, not per second, so the turn speed depends on frame rate;
        // at 60 fps it is 18 degrees a second.
        transform.Rotate(Vector3.up * 0.3f);
    }
}

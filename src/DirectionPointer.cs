using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DirectionPointer : MonoBehaviour
{
    // ---- Variables to store ---- //

    [SerializeField] private Transform ThisTransform;
    [SerializeField] private Transform Target; // The static point, INDICATES DIRECTION
    [SerializeField] private Camera MiniMapCamera;

    public Transform PointerArrow; // The arrow that points to the static point, INDICATES DIRECTION

    void Start()
    {


    }

    void Update()
    {
        if (!Target) { return; }

        ThisTransform.LookAt(Target);
        PointerArrow.position = PointTowardsTarget(); // Do OBJ movement
    }

    /// <summary>
    /// Keeps the arrow inside the minimap view. Example: a viewport x of 1.3 becomes 0.95, and -0.2
    /// becomes 0.05.
    /// </summary>
    private Vector3 PointTowardsTarget()
    {
        Vector3 Targetpos = MiniMapCamera.WorldToViewportPoint(Target.position); // LOGIC - Set waypoint arrow to go between min-max scale of 0 to 1

        if (Targetpos.x <= 0)
        {
            Targetpos.x = 0.05f;
        }
        else if (Targetpos.x >= 1)
        {
            Targetpos.x = 0.95f;
        }

        if (Targetpos.y <= 0)
        {
            Targetpos.y = 0.05f;
        }
        else if (Targetpos.y >= 1)
        {
            Targetpos.y = 0.95f;
        }

        // z is left as it was, so the point maps back at the target's depth from the camera.
        return MiniMapCamera.ViewportToWorldPoint(Targetpos);
    }
}

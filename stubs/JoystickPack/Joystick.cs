// Stand-in for the Joystick Pack asset's base classes: Joystick (this file) and VariableJoystick.
// Written from the project's callers (FixedJoystick, FloatingJoystick, DynamicJoystick,
// MyTruckDriver, JoystickPlayerExample).
// Screen model: pointer positions and the background's anchoredPosition are in one screen space,
// the background's centre is its anchoredPosition and its size is its sizeDelta. A pointer at
// centre + (x, y) * sizeDelta / 2 gives the input (x, y); input is clamped to the unit circle and
// is zero inside the dead zone, and goes back to zero when the pointer is lifted.
using UnityEngine;
using UnityEngine.EventSystems;

public class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    [SerializeField] private float deadZone = 0f;
    [SerializeField] protected RectTransform background = null;
    [SerializeField] protected RectTransform handle = null;

    private Vector2 input = Vector2.zero;

    public float Horizontal { get { return input.x; } }
    public float Vertical { get { return input.y; } }
    public Vector2 Direction { get { return new Vector2(Horizontal, Vertical); } }

    protected virtual void Start()
    {
        deadZone = Mathf.Abs(deadZone);
        if (handle != null)
            handle.anchoredPosition = Vector2.zero;
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        OnDrag(eventData);
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
        Vector2 centre = background.anchoredPosition;
        Vector2 radius = new Vector2(background.sizeDelta.x / 2f, background.sizeDelta.y / 2f);
        Vector2 offset = eventData.position - centre;
        input = new Vector2(radius.x != 0f ? offset.x / radius.x : 0f, radius.y != 0f ? offset.y / radius.y : 0f);
        HandleInput(input.magnitude, input.normalized, radius, eventData.pressEventCamera);
        if (handle != null)
            handle.anchoredPosition = new Vector2(input.x * radius.x, input.y * radius.y);
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        input = Vector2.zero;
        if (handle != null)
            handle.anchoredPosition = Vector2.zero;
    }

    // Dead zone and unit-circle clamp. radius is the background's half size, cam the pointer's
    // camera; subclasses use them (DynamicJoystick moves its background by them).
    protected virtual void HandleInput(float magnitude, Vector2 normalised, Vector2 radius, Camera cam)
    {
        if (magnitude < deadZone)
            input = Vector2.zero;
        else if (magnitude > 1f)
            input = normalised;
    }

    // Screen point to the background's anchored position: the same space in this screen model.
    protected Vector2 ScreenPointToAnchoredPosition(Vector2 screenPosition)
    {
        return screenPosition;
    }
}

using UnityEngine;

public class DragTesting : MonoBehaviour
{
    public float drag = 0.01f;

    public Rigidbody myvehicle;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Set on every physics step, so drag edited in the inspector applies during play.
        myvehicle.drag = drag;
    }
}

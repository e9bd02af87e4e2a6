using UnityEngine;

public class FollowPosition : MonoBehaviour
{
    [SerializeField] private Transform ThisObject;
    [SerializeField] private Transform ObjectToFollow;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // Runs in LateUpdate, so the follow target's movement for the frame is already applied.
        // Only position is copied, not rotation.
        ThisObject.position = ObjectToFollow.position;
    }
}

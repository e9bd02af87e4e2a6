/*
 * Every frame, turns ThisObject so its forward axis points at LookAtCamera.
 */
using UnityEngine;

public class LookAtCam : MonoBehaviour
{
    [SerializeField] Transform LookAtCamera;
    [SerializeField] Transform ThisObject;

    void Start()
    {

    }

    void Update()
    {
        ThisObject.LookAt(LookAtCamera);
    }
}

/*
 * Every frame, copies three float fields into material properties of the same names, so inspector
 * edits apply while running.
 */
using UnityEngine;

public class ShaderScript : MonoBehaviour
{

    public Material mat;
    public float _Speed;
    public float _Frequency = 0.302f;
    
    public float _Amplitude = 0.46f;
    void Update()
    {
    mat.SetFloat("_Speed", _Speed);
    mat.SetFloat("_Frequency", _Frequency);
    mat.SetFloat("_Amplitude", _Amplitude);
}
}

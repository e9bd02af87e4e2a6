/*
 * At Start, copies the vertex array of the assigned MeshFilter's mesh and that filter's object
 * name and tag into public fields.
 */
using UnityEngine;

public class LockRotation : MonoBehaviour
{
    public MeshFilter mymesh;

    public Vector3[] MyVertices;

    public string ThisObjectName;
    public string ThisObjectTag;
    void Start()
    {
        MyVertices = mymesh.mesh.vertices;

        ThisObjectName = mymesh.name;
        ThisObjectTag = mymesh.tag;


    }
}

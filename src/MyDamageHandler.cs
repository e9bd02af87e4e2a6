/*
 * Restores and applies saved body damage for a vehicle by swapping mesh vertices and toggling
 * light objects. LoadDamagedMeshes must run first: it counts the mesh filters and lights, keeps
 * each filter's starting shared mesh, then writes the saved vertex positions and light states in.
 * RepairBody later puts those kept meshes back, turns every light on and zeroes the damage value.
 * When it is given a VehicleStatus, it also records that repaired state and saves it through
 * SaveLoadSystem. Vertices travel between Mesh and the saved data as one float triple per vertex.
 */
using UnityEngine;

public class MyDamageHandler : MonoBehaviour
{
    /// <summary>
    /// Starting shared meshes, one per deformable filter at the same index, captured in
    /// LoadDamagedMeshes.
    /// </summary>
    Mesh[] _originalMeshes;

    public MeshFilter[] _deformableMeshFilters;

    /// <summary>
    /// Set only in LoadDamagedMeshes; until then it is zero, so RepairBody's loops do nothing.
    /// </summary>
    int TotalMeshFilters;

    public Transform[] VehicleLights;
    int TotalLights;

    public float OverAllBodyDamage;

    private void Awake()
    {
    }

    public void RepairBody(VehicleStatus selectedVehicleFile)
    {
        for (int i = 0;i<TotalMeshFilters;i++)
        {
            _deformableMeshFilters[i].mesh = _originalMeshes[i];
        }

        for (int i = 0; i < TotalLights; i++)
        {
            VehicleLights[i].gameObject.SetActive(true);
        }

        OverAllBodyDamage = 0;

        if(selectedVehicleFile != null)
        {
            selectedVehicleFile.LightsStatus = new bool[TotalLights];
            for(int i = 0;i<TotalLights;i++)
            {
                selectedVehicleFile.LightsStatus[i] = true;
            }

            selectedVehicleFile.OverAllBodyDamage = 0;

            // Stores the restored vertices, so a later load rebuilds the undamaged shape.
            selectedVehicleFile.MeshesArray = new float[TotalMeshFilters][][];
            for (int i = 0; i < TotalMeshFilters; i++)
            {
                selectedVehicleFile.MeshesArray[i] = V3ArrayToFArray(_deformableMeshFilters[i].mesh.vertices);
            }

            SaveLoadSystem.SaveVehicleStatus(selectedVehicleFile);
        }
    }

    float[][] V3ArrayToFArray(Vector3[] DamagedMeshVertices)
    {
        int count = DamagedMeshVertices.Length;

        // A vertex (1, 2, 3) becomes {1, 2, 3}, because the Vector3 indexer gives x, y and z for
        // 0, 1 and 2.
        float[][] FArray = new float[count][];
        for (int i = 0; i < count; i++)
        {
            FArray[i] = new float[3];
            for (int j = 0; j < 3; j++)
            {
                FArray[i][j] = DamagedMeshVertices[i][j];
            }
        }
        return FArray;
    }

    public void LoadDamagedMeshes(float[][][] DamagedMeshesArray, bool[] NewVehicleLightsStatus , float overAllBodydamage)
    {
        TotalLights = VehicleLights.Length;
        TotalMeshFilters = _deformableMeshFilters.Length;

        _originalMeshes = new Mesh[TotalMeshFilters];

        for(int i =0;i< TotalMeshFilters;i++)
        {
            // Read before any .mesh access below, because reading .mesh gives each filter its own
            // mesh copy; this keeps the unmodified mesh for repair.
            _originalMeshes[i] = _deformableMeshFilters[i].sharedMesh;
        }

        for (int i = 0; i < TotalMeshFilters; i++)
        {
            MeshFilter meshFilter = _deformableMeshFilters[i];
            
            Vector3[] vertices = meshFilter.mesh.vertices;

            // DamagedMeshesArray needs at least one entry per filter, in filter order.
            vertices = FArrayToV3Array(DamagedMeshesArray[i]);

            meshFilter.mesh.vertices = vertices;
            // Recomputed after the vertices move so that shading follows the deformed shape.
            meshFilter.mesh.RecalculateNormals();
            meshFilter.mesh.RecalculateTangents();
        }

        for(int i =0;i<TotalLights;i++)
        {
            // NewVehicleLightsStatus needs at least one entry per light, in the same order as
            // VehicleLights.
            VehicleLights[i].gameObject.SetActive(NewVehicleLightsStatus[i]);
        }

        OverAllBodyDamage = overAllBodydamage;
    }


    Vector3[] FArrayToV3Array(float[][] DamagedMeshVertices)
    {
        int count = DamagedMeshVertices.Length;

        Vector3[] V3Array = new Vector3[count];
        for (int i = 0; i < count; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                V3Array[i][j] = DamagedMeshVertices[i][j];
            }
        }
        return V3Array;
    }
}

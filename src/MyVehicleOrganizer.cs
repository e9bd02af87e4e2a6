using UnityEngine;

using PELLANOR.VehiclePhysics2;

/// <summary>
/// Restores a saved vehicle's customisation and writes it back; trucks restore body, interior,
/// lights, parts, fuel, damage, driver seat and aids, trailers only rims, tyres and paint.
/// </summary>
public class MyVehicleOrganizer : MonoBehaviour
{
    public bool ThisIsATruck = true;
    private string ThisVehicleName;

    private VehicleStatus MyVehicleStatus;

    [SerializeField]
    private Transform ParentVehicleT;

    [SerializeField]
    private VehicleProfiles ParentVehicleProfScript;
    [SerializeField]
    private MyVehicleFunctions VehicleFunctionsScript;
    [SerializeField]
    private VehicleAttachments AttachmentsScript;
    [SerializeField]
    private VehicleParts PartsScript;
    [SerializeField]
    private VehiclePaints PaintScript;
    [SerializeField]
    private MyDamageHandler MyDamageHandlerScript;
    [SerializeField]
    private Transform DriverSeat;
    [SerializeField]
    private VehicleController ParentVehicleControllerScript;
    private PELLANOR.VehiclePhysics2.Modules.Fuel.FuelModule Fuel_System;

    private float DamageThreshold = 0.05f;
    //******************************************************************************************************
    private void Awake()
    {
        ThisVehicleName = ParentVehicleProfScript.SaveLoadName;
        // Trucks are told apart by a parent tag ending in "Truck"; VehicleAttachments and
        // VehiclePaints test the same suffix, but VehicleParts needs the tag to equal "Truck"
        // exactly.
        if (transform.parent.tag.EndsWith("Truck"))
        {
            ThisIsATruck = true;
            //If loading vehicle stats later because sometimes inidividual components of a vehilce read as deactivated 
            //in awake function, tried forcefully activating them in the MyDamageHandler Awake() function, but it decreased performance of other functions
            ParentVehicleControllerScript.OnVehicleInitialized.AddListener(LoadVehicleStatus);
        }
        else
        {
            ThisIsATruck = false;
            // Non-trucks load at once in Awake, so the other components' Awake must already have
            // run, or their arrays are still empty.
            LoadVehicleStatus();
        }
    }
    //******************************************************************************************************
    private void Start()
    {
        
    }

    //******************************************************************************************************
    private void LoadVehicleStatus()
    {
        MyVehicleStatus = SaveLoadSystem.LoadVehicleStatus(ThisVehicleName);
        // With no saved status nothing is applied, and SaveVehicleStatus later returns early too,
        // so such a vehicle is never saved.
        if (MyVehicleStatus == null) return;

        //------------------------ exclusive to trucks ----------------------------
        if (ThisIsATruck)
        {
            //don't load damage and driver pos when loading for the first time since it starts with default aasets
            if (!MyVehicleStatus.FirstTimeInLevel)
            {
                // The seat array must hold at least three floats, in x, y, z order.
                DriverSeat.localPosition = GetVector3(MyVehicleStatus.DriverSeatPos); //to place the driver in his new position if a custom pos is given by player
                // Damage under 0.05 leaves the default meshes, so tiny saved dents are not
                // rebuilt.
                if (MyVehicleStatus.OverAllBodyDamage >= DamageThreshold) //to load damaged meshes if acc damage is given bu player
                {
                    MyDamageHandlerScript.LoadDamagedMeshes(MyVehicleStatus.MeshesArray, MyVehicleStatus.LightsStatus, MyVehicleStatus.OverAllBodyDamage);
                }
            }

            //apply attachments
            AttachmentsScript.ApplyActiveAttachments(MyVehicleStatus.BodyAttachmentsStatus, MyVehicleStatus.BodyAttachsColoursStatus, MyVehicleStatus.InteriorAttachmentsStatus, MyVehicleStatus.SteerWheelColoursStatus, MyVehicleStatus.RimsAttachmentsStatus, MyVehicleStatus.RimsAttachsColoursStatus, MyVehicleStatus.InteriorLightsStatus, MyVehicleStatus.ExteriorLightsStatus, MyVehicleStatus.AttachmentsLightsStatus);
            //apply mechanical parts
            PartsScript.ApplyActiveParts(MyVehicleStatus.VehiclePartsStatus, MyVehicleStatus.VehicleTyresStatus);
            //load fuel level
            if(( Fuel_System = ParentVehicleControllerScript.GetComponent<PELLANOR.VehiclePhysics2.Modules.Fuel.FuelModuleWrapper>()?.module)!=null)
                Fuel_System.amount = MyVehicleStatus.FuelLevel;
            //load vehicle functions values
            VehicleFunctionsScript.UpdateVehicleStatus(MyVehicleStatus.ABSStatus, MyVehicleStatus.TCSStatus, MyVehicleStatus.TagLiftStatus, MyVehicleStatus.DiffLocksStatus, MyVehicleStatus.EngineBreakStatus);
        }
        //------------------------ exclusive to trucks ----------------------------
        else
        {
            //apply rim attachments
            AttachmentsScript.ApplyActiveAttachments(null, null, null, null, MyVehicleStatus.RimsAttachmentsStatus, MyVehicleStatus.RimsAttachsColoursStatus, null, null, null);
            //apply tyre texture
            PartsScript.ApplyActiveParts(null, MyVehicleStatus.VehicleTyresStatus);
        }

        //apply colour material
        if (MyVehicleStatus.ActiveVehicleMaterial == (int)CarMaterials.QuickColoursMat) //check if once modified body has colour paint, and apply paint properties
            PaintScript.ApplyQuickColourMat(GetColourFromByteArray(MyVehicleStatus.CurrNormalColour), MyVehicleStatus.CurrColourSmoothness, GetColourFromByteArray(MyVehicleStatus.CurrSpecularColour));
        else if (MyVehicleStatus.ActiveVehicleMaterial == (int)CarMaterials.PaintWorksMat) //check if once modified body has decal paint skin, and apply decal texture skin
            PaintScript.ApplyPaintWorksMatAndTex(MyVehicleStatus.PlayerMadeTexture);
    }
    //******************************************************************************************************
    public void SaveVehicleStatus()
    {
        // Nothing is saved unless a load succeeded, because the status object is reused rather
        // than created here.
        if (MyVehicleStatus == null) return;

        // After the first save, the next load restores the saved seat position and damage.
        MyVehicleStatus.FirstTimeInLevel = false; //to access it in load function later on in level

        if (ThisIsATruck)
        {
            //save vehicle functions status
            MyVehicleStatus.ABSStatus = VehicleFunctionsScript.ABS_Engaged;
            MyVehicleStatus.TCSStatus = VehicleFunctionsScript.TCS_Engaged;
            MyVehicleStatus.TagLiftStatus = VehicleFunctionsScript.TagLift_Engaged;
            MyVehicleStatus.DiffLocksStatus = VehicleFunctionsScript.DiffLocks_Engaged;
            MyVehicleStatus.EngineBreakStatus = VehicleFunctionsScript.EngineBrake_Engaged;

            //save fuel level, from the fuel system found at load (none: the loaded level is kept)
            if (Fuel_System != null)
                MyVehicleStatus.FuelLevel = Fuel_System.amount;

            // to get current damaged meshes information
            //save lights status
            Transform[] AllLights = MyDamageHandlerScript.VehicleLights;
            int LightsCount = AllLights.Length;
            // One entry per light, in the handler's array order, so a load needs the same light
            // order to match them up.
            MyVehicleStatus.LightsStatus = new bool[LightsCount];
            for (int i = 0; i < LightsCount; i++)
            {
                MyVehicleStatus.LightsStatus[i] = AllLights[i].gameObject.activeSelf;
            }

            //save damage status
            MyVehicleStatus.OverAllBodyDamage = MyDamageHandlerScript.OverAllBodyDamage;
            //save meshes vertices
            MeshFilter[] DamedMeshesFilters = MyDamageHandlerScript._deformableMeshFilters;
            int MeshesCount = DamedMeshesFilters.Length;
            // Each mesh is saved as an array of vertices of three floats each; a 500-vertex mesh
            // gives a 500 by 3 block.
            MyVehicleStatus.MeshesArray = new float[MeshesCount][][];
            for (int i = 0; i < MeshesCount; i++)
            {
                MyVehicleStatus.MeshesArray[i] = V3ArrayToFArray(DamedMeshesFilters[i].mesh.vertices);
            }
        }

        //regardless of vehicle type
        SaveLoadSystem.SaveVehicleStatus(MyVehicleStatus);
    }


    //******************************************************************************************************

    private float[][] V3ArrayToFArray(Vector3[] DamagedMeshVertices)
    {
        // Flattens vertices into [x, y, z] triples for the save format.
        int V3ArrayLength = DamagedMeshVertices.Length;
        float[][] FloatArray = new float[V3ArrayLength][];
        for (int i = 0; i < V3ArrayLength; i++)
        {
            FloatArray[i] = new float[3];
            for (int j = 0; j < 3; j++)
            {
                FloatArray[i][j] = DamagedMeshVertices[i][j];
            }
        }
        return FloatArray;
    }
    //******************************************************************************************************

    private Color32 GetColourFromByteArray(byte[] ArrayToConvert)
    {
        Color32 ColourToReturn = new Color32();
        for (int i = 0; i < 4; i++)
        {
            ColourToReturn[i] = ArrayToConvert[i];
        }
        return ColourToReturn;
    }

    //******************************************************************************************************

    public void SaveDriverSeatPos() // called from vehiclerotarion script (editing vehicle script)
    {
        MyVehicleStatus.DriverSeatPos = GetFloatArray(DriverSeat.localPosition);
    }

    private Vector3 GetVector3(float[] FArrayToConvert)
    {
        return new Vector3(FArrayToConvert[0], FArrayToConvert[1], FArrayToConvert[2]);
    }
    /// <summary>
    /// Inverse of GetVector3: stores x, y, z in indices 0, 1, 2.
    /// </summary>
    private float[] GetFloatArray(Vector3 MyNewVector3)
    {
        float[] FArrayToConvert = new float[3];
        for (int i = 0; i < 3; i++)
        {
            FArrayToConvert[i] = MyNewVector3[i];
        }
        return FArrayToConvert;
    }
}

using UnityEngine;

[System.Serializable]
public class VehicleStatus
{
    public bool FirstTimeInLevel;

    public string OriginalName;

    public float[] DriverSeatPos;

    public int[][] VehiclePartsStatus;

    public int[] VehicleTyresStatus;

    public int[][] BodyAttachmentsStatus;
    public int[][] BodyAttachsColoursStatus;

    public int[] RimsAttachmentsStatus;
    public int[] RimsAttachsColoursStatus;

    public int[][] InteriorAttachmentsStatus;
    public int[] SteerWheelColoursStatus;


    public int[] InteriorLightsStatus;
    public int[] ExteriorLightsStatus;
    public int[] AttachmentsLightsStatus;


    public int ActiveVehicleMaterial;
    public byte[] PlayerMadeTexture;

    public byte[] CurrNormalColour;
    public float CurrColourSmoothness;
    public byte[] CurrSpecularColour;



    public float FuelLevel;

    public bool ABSStatus;
    public bool TCSStatus;
    public bool DiffLocksStatus;
    public bool TagLiftStatus;
    public bool EngineBreakStatus;
    public bool[] LightsStatus;


    public float OverAllBodyDamage;


    // Here MeshesArray[MeshNumberTh][0][i] stores X coordinate of Vertex Position and MeshesArray[MeshNumberTh][1][i] stores Y and [2] stores Z
    public float[][][] MeshesArray;



    /// <summary>
    /// Builds the default state for a new vehicle. Truck-only fields stay null unless the tag ends
    /// with "Truck".
    /// </summary>
    public VehicleStatus(Transform MyVehicle)
    {
        VehicleProfiles MyVehicleProfiles = MyVehicle.GetComponent<VehicleProfiles>();

        FirstTimeInLevel = true;

        OriginalName = MyVehicleProfiles.SaveLoadName;


        int TotalParts = 15;



        int ArrayLengthForTrucksPartStatus = 20;
        int TotalBodyAttachmentsStatusArray = 20;
        int TotalLightsStatusArray = 10;
        int TotalRimsStatusArray = 30;
        int TotalTyreStatusArray = 30;
        // Only vehicles whose tag ends with "Truck" get seat, part, attachment, interior and light
        // arrays and the toggle defaults.
        if (MyVehicle.tag.EndsWith("Truck") == true)
        {
            DriverSeatPos = GetFloatArray(Vector3.zero);

            VehiclePartsStatus = new int[TotalParts][];
            for (int LC = 0; LC < TotalParts; LC++)
            {
                VehiclePartsStatus[LC] = GetZeroIntStatusArray(ArrayLengthForTrucksPartStatus, true);
            }
            // Only Cars and Trucks needs these arrays.
            BodyAttachmentsStatus = new int[TotalParts][];
            BodyAttachsColoursStatus = new int[TotalParts][];
            for (int LC = 0; LC < TotalParts; LC++)
            {
                BodyAttachmentsStatus[LC] = GetZeroIntStatusArray(TotalBodyAttachmentsStatusArray, true);
                BodyAttachsColoursStatus[LC] = GetZeroIntStatusArray(TotalBodyAttachmentsStatusArray, false);
            }

            // If a particular Dashboard is purchased then it is stored here index [1]
            InteriorAttachmentsStatus = new int[TotalParts][];
            for (int LC = 0; LC < TotalParts; LC++)
            {
                InteriorAttachmentsStatus[LC] = GetZeroIntStatusArray(TotalBodyAttachmentsStatusArray, true);
            }

            SteerWheelColoursStatus = GetZeroIntStatusArray(TotalBodyAttachmentsStatusArray, false);
            InteriorLightsStatus = GetZeroIntStatusArray(TotalLightsStatusArray, false);
            ExteriorLightsStatus = GetZeroIntStatusArray(TotalLightsStatusArray, false);
            AttachmentsLightsStatus = GetZeroIntStatusArray(TotalLightsStatusArray, false);




            // Cars and Trucks
            FuelLevel = 500; // Milliliter


            ABSStatus = true;
            TCSStatus = true;
            DiffLocksStatus = false;
            TagLiftStatus = false;
            EngineBreakStatus = false;
        }





        OverAllBodyDamage = 0;  





        // All vehicles
        RimsAttachmentsStatus = GetZeroIntStatusArray(TotalRimsStatusArray, true);
        RimsAttachsColoursStatus = GetZeroIntStatusArray(TotalRimsStatusArray, false);

        VehicleTyresStatus = GetZeroIntStatusArray(TotalTyreStatusArray, true);




        ActiveVehicleMaterial = (int)CarMaterials.QuickColoursMat;


        // Assign the Colours from just one of the colouring material
        Material TempMat = MyVehicle.GetChild(2).GetComponent<VehiclePaints>().ColoursMenuMaterials[0];

        CurrNormalColour = GetByteColourArray(TempMat.color);
        // The material must have _Smoothness and _SpecColor properties.
        CurrColourSmoothness = TempMat.GetFloat("_Smoothness");
        CurrSpecularColour = GetByteColourArray(TempMat.GetColor("_SpecColor"));

 

    }




    // This is array of size 3 because the player's pos is a 3 element vector which cannot be directly stored in a serilaized class
    private float[] GetFloatArray(Vector3 MyNewVector3)
    {
        float[] MyNodeArray = new float[3];
        for (int LC = 0; LC < 3; LC++)
        {
            MyNodeArray[LC] = MyNewVector3[LC];
        }

        return MyNodeArray;
    }


    // This is array of array of floats each of size 3 because it is used for the storage of mesh damage
    private float[][] V3ArrayToFArray(Vector3[] DamagedMeshVertices)
    {
        int TotalVertices = DamagedMeshVertices.Length;
        float[][] MyVertArray = new float[TotalVertices][];
        for (int LC = 0; LC < TotalVertices; LC++)
        {
            MyVertArray[LC] = new float[3];
            for (int jj = 0; jj < 3; jj++)
            {
                MyVertArray[LC][jj] = DamagedMeshVertices[LC][jj]; 
            }
        }

        return MyVertArray;
    }

    // This is array of int This allocate default values of all not-accessible features
    private int[] GetZeroIntStatusArray(int NewArrayLength, bool Make1stElementInstalled)
    {
        int[] MyZeroArray = new int[NewArrayLength];

        for (int LC = 0; LC < NewArrayLength; LC++)
        {
            MyZeroArray[LC] = 0;
        }

        if (Make1stElementInstalled == true)
        {
            MyZeroArray[0] = 2;
        }

        // Factory fitted it installed/ Equipped
        return MyZeroArray;
    }

    // This array stores the colours
    private byte[] GetByteColourArray(Color32 ColourToConvert)
    {
        byte[] MyByteArray = new byte[4];

        for (int LC = 0; LC < 4; LC++)
        {
            MyByteArray[LC] = ColourToConvert[LC];
        }

        return MyByteArray;
    }

}

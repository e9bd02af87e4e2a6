using UnityEngine;

/* This Stores the entire game progress, so that later loaded back. 
 */
[System.Serializable]
public class PlayerStatus
{
    // Player's Position and Rotation
    public float[] PlayerPos;
    public float[] PlayerRot;



    // Player Name for showing in hangar
    public string playerName;


    // CashThis stores how the player's cash
    public int playerCash;

    public int playerCurrXPLevel;
    public int currProgressInTargetXPLevel;

//======================================================================================//
    // Delivery Bays
    public bool[] DeliveryBaysEmpty;


//======================================================================================//
    // TrucksStatus = 0 means UnPurchased, but need to buy. 1 means Purcahsed but not linked to any DeliveryBay yet, else it
    // stores 1 + the - index of the delivery bay 
    public int[] TrucksStatus;
    public float[][] TrucksPos;
    public float[][] TrucksRot;
    public bool[] TrucksFirstTimeInLevel;

//======================================================================================//
    public int[] TrailersStatus;
    public float[][] TrailersPos;
    public float[][] TrailersRot;
    public bool[] TrailersFirstTimeInLevel;

//======================================================================================//
    public int[] SitesStatus;


//======================================================================================//
    public int[] connectedTrailersIDs;

    public int TruckToDriveInStartIndex;

//======================================================================================//
    // Truck Colouring
    public bool premiumUser;
    public bool purchasedPaintShop;

    public bool[][] AllQColoursStatus;

    public bool[] AllLightsColoursStatus;



//======================================================================================//
    // Setting Related.
    public int transmissionType;
    public int steeringControlType;
    public int pedalsControlType;

    public int milageCounterUnitType;

    public int graphicsQualityStatus;

    public bool shadowsStatus;
    public int shadowsDistance;
    public int cameraViewDistance;
    public bool treeShadowsStatus;
    public bool grassShadowsStatus;
    public bool vegetationDetailsStatus;




//======================================================================================//
    // This intializes all things, but does not save anything (that is done with a seperate function call)
    public PlayerStatus()
    {
        int NumSitesAvl = 10;
        int MaxNumTrucks = 100;
        int MaxNumTrailers = 50;
        int NumTruckTypesAvl = 20;
        int NumQColours = 50;
        int NumLightsColours = 50;

        playerName = "Player";

        playerCash = 999999999;

        playerCurrXPLevel = 1;
        currProgressInTargetXPLevel = 0;


        // Setting player pos as (0,0,0) immediately. This is done as in the original game, after the Loading Screen, there would be brief moment when the 
        // player could see the previous map
        PlayerPos = GetFloatArray(Vector3.zero);
        PlayerRot = GetFloatArray(Vector3.zero);


        // Every delivery bay starts empty.
        DeliveryBaysEmpty = new bool[NumSitesAvl];
        for (int LC = 0; LC < NumSitesAvl; LC++)
        {
            DeliveryBaysEmpty[LC] = true;
        }

        TrucksStatus = GetZeroIntStatusArray(MaxNumTrucks);
        TrucksFirstTimeInLevel = new bool[MaxNumTrucks];
        for (int LC = 0; LC < MaxNumTrucks; LC++)
        {
            TrucksFirstTimeInLevel[LC] = true;
        }
        TrucksPos = new float[MaxNumTrucks][];
        TrucksRot = new float[MaxNumTrucks][];
        for (int LC = 0; LC < MaxNumTrucks; LC++)
        {
            TrucksPos[LC] = GetFloatArray(Vector3.zero);
            TrucksRot[LC] = GetFloatArray(Vector3.zero);
        }




        TrailersStatus = GetZeroIntStatusArray(MaxNumTrailers);
        TrailersFirstTimeInLevel = new bool[MaxNumTrailers];
        for (int LC = 0; LC < MaxNumTrailers; LC++)
        {
            TrailersFirstTimeInLevel[LC] = true;
        }
        TrailersPos = new float[MaxNumTrailers][];
        TrailersRot = new float[MaxNumTrailers][];
        for (int LC = 0; LC < MaxNumTrailers; LC++)
        {
            TrailersPos[LC] = GetFloatArray(Vector3.zero);
            TrailersRot[LC] = GetFloatArray(Vector3.zero);
        }
        


        // SitesStatus is sized from NumTruckTypesAvl and not from NumSitesAvl.
        SitesStatus = GetZeroIntStatusArray(NumTruckTypesAvl);


        // For tracking itnerchange connection status between trailers and mover trucks
        connectedTrailersIDs = new int[MaxNumTrucks];
        for (int LC = 0; LC < MaxNumTrucks; LC++)
        {
            connectedTrailersIDs[LC] = -1;
        }

        // -1 means no truck is chosen to start in.
        TruckToDriveInStartIndex = -1;

        premiumUser = false;
        purchasedPaintShop = false;
        // Three groups of colour flags, each with NumQColours entries, all locked at first.
        AllQColoursStatus = new bool[3][];
        for (int LC = 0; LC < 3; LC++)
        {
            AllQColoursStatus[LC] = new bool[NumQColours];
            for (int jj = 0; jj < NumQColours; jj++)
            {
                AllQColoursStatus[LC][jj] = false;
            }
        }

        AllLightsColoursStatus = new bool[NumLightsColours];
        for (int LC = 0; LC < NumLightsColours; LC++)
        {
            AllLightsColoursStatus[LC] = false;
        }

        AllLightsColoursStatus[0] = true;       // Make Yellow Colour Free Initially. 

        transmissionType = 0;
        steeringControlType = 0;
        pedalsControlType = 0;

        milageCounterUnitType = 0;

        graphicsQualityStatus = 2;

        shadowsStatus = true;
        shadowsDistance = 50;
        cameraViewDistance = 600;

        treeShadowsStatus = true;       
        grassShadowsStatus = true;
        vegetationDetailsStatus = true;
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



    // This is array of int. Used where we need to simply store if the item is purchased or not
    private int[] GetZeroIntStatusArray(int NewArrayLength)
    {
        int[] MyZeroArray = new int[NewArrayLength];

        for (int LC = 0; LC < NewArrayLength; LC++)
        {
            MyZeroArray[LC] = 0;
        }

        return MyZeroArray;
    }
}

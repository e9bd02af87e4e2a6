/*
 * Keeps a vehicle's swappable mechanical parts and tyre textures, shows the saved choice of each,
 * and wears down part life while the vehicle moves. Awake decides from the parent tag whether this
 * is a truck and then calls FillVehicleParts, which builds the tables ApplyActiveParts reads. Only
 * trucks get mechanical part sets; every vehicle gets tyres. FixedUpdate lowers each PartsLifeLeft
 * entry in proportion to the distance travelled.
 */
using UnityEngine;

using PELLANOR.VehiclePhysics2;

public class VehicleParts : MonoBehaviour
{
    //==============================================================================
    [SerializeField]
    private VehicleController ParentVehicle;
    //==============================================================================
    [SerializeField]
    private Transform[] MechPartsHolderObjs;
    /// <summary>
    /// Child count of each mechanical part holder, refilled by FillVehicleParts for trucks.
    /// </summary>
    public int[] MechPartsEachSetCount;
    private int TotalMechPartsSets;

    /// <summary>
    /// Replaced for trucks with one row per holder; other vehicles keep these two empty rows.
    /// </summary>
    public GameObject[][] MechanicalParts = new GameObject[2][];

    [SerializeField]
    private Material TyresMaterial;
    public Texture[] TyresTextures;
    private int TotalTyresTextures;
    
    
    public float[] PartsLifeSpan;
    /// <summary>
    /// Its length sets how many parts FixedUpdate wears down.
    /// </summary>
    public float[] PartsLifeLeft;

    /// <summary>
    /// Set by SetUpVehicleParts.
    /// </summary>
    public int[] ActiveVehicleParts;
    private int TotalParts;
    private bool ThisIsATruck = true;

 
    public int MilageCounterUnitType;
    //*****************************************************************************************
    private void Awake()
    {
        // A truck's tag ends with "Truck" ("OwnedTruck" once bought), as checked elsewhere.
        if (transform.parent.tag.EndsWith("Truck"))
        {
            ThisIsATruck = true;
        }
        else
        {
            ThisIsATruck = false;
        }
        FillVehicleParts();
    }
    //*****************************************************************************************
    private void Start()
    {

    }
    //*****************************************************************************************
    public void FillVehicleParts()
    {

        //mech parts
        if (ThisIsATruck)
        {
            TotalMechPartsSets = MechPartsHolderObjs.Length;
            // For example, 2 holders with 3 and 4 children give MechanicalParts rows of 3 and 4
            // objects.
            MechanicalParts = new GameObject[TotalMechPartsSets][];
            MechPartsEachSetCount = new int[TotalMechPartsSets];
            for (int i = 0; i < TotalMechPartsSets; i++)
            {
                MechPartsEachSetCount[i] = MechPartsHolderObjs[i].childCount;
                MechanicalParts[i] = new GameObject[MechPartsEachSetCount[i]];
                for (int j = 0; j < MechPartsEachSetCount[i]; j++)
                {
                    MechanicalParts[i][j] = MechPartsHolderObjs[i].GetChild(j).gameObject;
                }
            }
        }

        //tyres
        TotalTyresTextures = TyresTextures.Length;

        // Each part whose life is kept wears down while the vehicle drives.
        TotalParts = PartsLifeLeft.Length;
    }
    //*****************************************************************************************
    public void ApplyActiveParts(int[][] MechPartsStatus, int[] TyresStatus)
    {
        if (ThisIsATruck)
        {
            //MECH PARTS SETS
            for (int SetIndex = 0; SetIndex < TotalMechPartsSets; SetIndex++)
            {
                for (int PartIndex = 0; PartIndex < MechPartsEachSetCount[SetIndex]; PartIndex++)
                {
                    // Only the chosen part (status 2) is shown; the set's other parts are hidden.
                    MechanicalParts[SetIndex][PartIndex].SetActive(MechPartsStatus[SetIndex][PartIndex] == 2);
                }
            }
        }

        //TYRES SETS
        for(int TyreTextureIndex = 0; TyreTextureIndex<TotalTyresTextures; TyreTextureIndex++)
        {
            // The first tyre texture with status 2 goes on the shared tyre material and the return
            // ends the search; with no 2 the material keeps its texture. TyresStatus needs at
            // least as many entries as TyresTextures.
            if (TyresStatus[TyreTextureIndex] == 2)
            {
                TyresMaterial.mainTexture = TyresTextures[TyreTextureIndex];
                return;
            }
        }
    }
    //*****************************************************************************************
    private float MaxEngineTemp = 100f;
    public float CurrEngineTemp
    {
        // Temperature as a share of MaxEngineTemp clamped to 0..1; for example 50 gives 0.5 and
        // 130 gives 1.
        get { return Mathf.Clamp01(engineTemp / MaxEngineTemp); }
    }
    private float engineTemp;
    private float EngineRunningTime;
    private bool EngineIsRunning;
    
    private void CalculateEngineTemp()
    {
        if(EngineIsRunning)
        {
            EngineRunningTime += Time.deltaTime;
        }
        else if (!EngineIsRunning)
        {
            EngineRunningTime -= Time.deltaTime;
        }
    }
    private void EngineStarted()
    {
        EngineIsRunning = true;
    }
    private void EngineStopped()
    {
        EngineIsRunning = false;
    }

    //*****************************************************************************************
    private void FixedUpdate()
    {
        // Parts do not wear while the vehicle controller is not awake.
        if (!ParentVehicle.IsAwake) return;

        for(int i=0; i<TotalParts; i++)
        {
            if(PartsLifeLeft[i]>1)
            {
                // Wear per physics step is speed times step length divided by 100; at
                // VelocityMagnitude 20 and a 0.02 s step, 0.004 is taken off. Entries at or below
                // 1 stop decreasing.
                PartsLifeLeft[i] -= (ParentVehicle.VelocityMagnitude * Time.fixedDeltaTime)/100f;
            }
            else
            {
                ItsDone(); //needs fixing or replacement
            }
        }
    }
    //*****************************************************************************************
    private void ItsDone()
    {

    }
    //*****************************************************************************************
    public void SetUpVehicleParts(int[] ActivePartsIDs, float[] partsLifeLeft)
    {
        ActiveVehicleParts = ActivePartsIDs;
    }
}

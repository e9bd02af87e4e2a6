/*
 * Builds lookup tables of a vehicle's cosmetic attachments from its child objects, then switches
 * on the saved choices and recolours lights from saved status arrays. FillAttachmentsParts runs in
 * Awake and fills the set counts and jagged arrays that ApplyActiveAttachments later reads, so it
 * has to run first. Trucks, recognised by a parent tag ending in "Truck", get body, interior,
 * light and rim tables; other vehicles only get rims. In the status arrays a value of 2 marks the
 * chosen item, and item 0 of a set is the default that is hidden when another item is chosen.
 * Colours and materials come from the shared VariablesHolder instance.
 */
using UnityEngine;

using PELLANOR.VehiclePhysics2;


public class VehicleAttachments : MonoBehaviour
{
    // Rim Attachments
    [SerializeField]
    private Transform[] RimsAttachHolderObjs;
    [HideInInspector]
    public int RimsAttachEachSetCount;
    [HideInInspector]
    public GameObject[][] RimsAttachments;
    private int TotalRimAttachSets;
    /// <summary>
    /// Indexed by rim set; the chosen set's material is recoloured unless set 0 is chosen.
    /// </summary>
    public Material[] RimSetsColourMats;
    //==================================================================
    //Exclussive to TRUCKS
    [Header("Assign Below Only IfThisIsATruck, Otherwise Leave Empty")]
    [SerializeField]
    private PELLANOR.VehiclePhysics2.VehicleController VehicleControllerScript;
    //------------------------ body attachment ---------------------------------
    [SerializeField]
    private Transform[] BodyAttachHolderObjs;
    [HideInInspector]
    public int[] BodyAttachEachSetCount;
    [HideInInspector]
    public GameObject[][] BodyAttachments;
    private int TotalBodyAttachSets;
    //steer wheels
    public GameObject[] SteerWheelAttachments;
    //dashboard meshes
    public Texture[] DashBoardAttachments;
    /// <summary>
    /// The dashboard has no objects to toggle; only this material's main texture is swapped to the
    /// chosen entry of DashBoardAttachments.
    /// </summary>
    public Material DashBoardMat;
    //------------------------ interior attachment ---------------------------------
    private int TotalIntAttachSets;
    /// <summary>
    /// Two entries, steering wheels then dashboard textures, matching the first index of the
    /// interior status array.
    /// </summary>
    private int[] IntAttachEachSetCount;

    //------------------------ uneditable lights ---------------------------------
    [Header("Interior Lights Items")]
    //interior lights
    public Material[] InteriorLights_Mat;
    public Light[] InteriorLights_Light;

    [Header("Exterior Lights Items")]
    //exterior lights
    public Material[] ExteriorLights_Mats;
    [SerializeField]
    private Light[] HeadLights_Light;
    [SerializeField]
    private Light[] FogLights_Light;
    [SerializeField]
    private Light[] Sidelights_Light;
    [HideInInspector]
    public Light[][] ExteriorLights_Light;

    //------------------------ editable lights ---------------------------------
    //editable lights
    [Header("Attachments Lights Items")]
    public Material[] AttachmentsLights_Mats;
    [SerializeField]
    private Light[] FrontAttachs_Light;
    [SerializeField]
    private Light[] DriveCabAttachs_Light;
    [SerializeField]
    private Light[] BeaconLightAttachs_Light;
    [SerializeField]
    private Light[] WindScreenOrSleepCabAttachs_Light;
    [HideInInspector]
    public Light[][] AttachmentsLights_Light;

    private bool ThisIsATruck = true;
    //*****************************************************************************************
    private VariablesHolder VariablesHolderScript;
    /// <summary>
    /// Palette indexed by the values in the light status arrays.
    /// </summary>
    private Color32[] LightsColours;
    //*****************************************************************************************
    private void Awake()
    {
        FillAttachmentsParts();
    }
    //*****************************************************************************************

    private void Start()
    {

    }
    //*****************************************************************************************
    public void FillAttachmentsParts()
    {
        // The tag is read again each time FillAttachmentsParts runs, so it can be called again
        // after a parent's tag changes.
        if (transform.parent.tag.EndsWith("Truck"))
        {
            ThisIsATruck = true;
        }
        else
        {
            ThisIsATruck = false;
        }

        if(ThisIsATruck)
        {
            // Each body holder becomes one set; for example holders with 4, 2 and 5 children give
            // BodyAttachEachSetCount {4, 2, 5}.
            TotalBodyAttachSets = BodyAttachHolderObjs.Length;
            BodyAttachments = new GameObject[TotalBodyAttachSets][];
            BodyAttachEachSetCount = new int[TotalBodyAttachSets];
            for (int i = 0; i < TotalBodyAttachSets; i++)
            {
                BodyAttachEachSetCount[i] = BodyAttachHolderObjs[i].childCount;
                BodyAttachments[i] = new GameObject[BodyAttachEachSetCount[i]];
                for (int j = 0; j < BodyAttachEachSetCount[i]; j++)
                {
                    BodyAttachments[i][j] = BodyAttachHolderObjs[i].GetChild(j).gameObject;
                }
            }

            // Always three exterior groups, whatever the lengths of the inspector arrays.
            ExteriorLights_Light = new Light[3][];
            ExteriorLights_Light[0] = HeadLights_Light;
            ExteriorLights_Light[1] = FogLights_Light;
            ExteriorLights_Light[2] = Sidelights_Light;

            AttachmentsLights_Light = new Light[4][];
            AttachmentsLights_Light[0] = FrontAttachs_Light;
            AttachmentsLights_Light[1] = DriveCabAttachs_Light;
            AttachmentsLights_Light[2] = BeaconLightAttachs_Light;
            AttachmentsLights_Light[3] = WindScreenOrSleepCabAttachs_Light;

            // Interior set sizes are not read from holders but from the lengths of the steering
            // wheel and dashboard arrays.
            TotalIntAttachSets = 2;
            IntAttachEachSetCount = new int[TotalIntAttachSets];
            IntAttachEachSetCount[0] = SteerWheelAttachments.Length;
            IntAttachEachSetCount[1] = DashBoardAttachments.Length;
        }


        //RIM attachment
        TotalRimAttachSets = RimsAttachHolderObjs[0].childCount - 1; //because the first item in the list will be the container object with no children
        // For example, holder 0 with 4 children gives 3 rim sets, built from children 1, 2 and 3
        // of each holder.
        RimsAttachments = new GameObject[TotalRimAttachSets][];
        RimsAttachEachSetCount = RimsAttachHolderObjs.Length;
        int AttachHolderObjIndex = 1; //to skip 0 beacuse it is the container transform
        for (int i = 0; i < TotalRimAttachSets; i++)
        {
            RimsAttachments[i] = GetRimSetArray(AttachHolderObjIndex);
            AttachHolderObjIndex++;
        }
    }

    //*****************************************************************************************
    private GameObject[] GetRimSetArray(int RimIndex)
    {
        // One entry per wheel holder.
        GameObject[] RimsAttachmentSet = new GameObject[RimsAttachEachSetCount];
        for (int i = 0; i < RimsAttachEachSetCount; i++)
        {
            // Takes the same child index from every holder, so one set is the same rim style on
            // every wheel.
            RimsAttachmentSet[i] = RimsAttachHolderObjs[i].GetChild(RimIndex).gameObject;
        }
        return RimsAttachmentSet;
    }

    //*****************************************************************************************

    public void ApplyActiveAttachments(int[][] BodyAttachStatus, int[][] BodyAttachMatsStatus, int[][] InteriorAttachStatus, int[] SteerWheelMatsStatus, int[] RimsAttachStatus, int[] RimsAttachColourStatus, int[] InteriorLightsStatus, int[] ExteriorLightsStatus, int[] AttachmentsLightsStatus)
    {
        // The shared instance is read at call time, so it must already exist whenever this method
        // is called.
        VariablesHolderScript = VariablesHolder.instance;
        LightsColours = VariablesHolderScript.VehicleLightsColours;
        if (ThisIsATruck)
        {
            //body attachment sets
            for (int attachmentSetIndex = 0; attachmentSetIndex < TotalBodyAttachSets; attachmentSetIndex++)
            {
                // Only the first item with status 2 in a set is applied; the break below skips the
                // rest of that set.
                for (int attachmentIndex = 0; attachmentIndex < BodyAttachEachSetCount[attachmentSetIndex]; attachmentIndex++)
                {
                    if (BodyAttachStatus[attachmentSetIndex][attachmentIndex] == 2)
                    {
                        BodyAttachments[attachmentSetIndex][attachmentIndex].SetActive(true);
                        // Item 0 is the default; choosing any other item hides item 0 and sets the
                        // chosen item's finish, while a chosen default keeps its material.
                        if (attachmentIndex != 0)
                        {
                            BodyAttachments[attachmentSetIndex][0].SetActive(false);
                            //update material colours
                            SetBodyAttachmentsColour(BodyAttachMatsStatus, attachmentSetIndex, attachmentIndex);
                        }

                        // For the exhaust set, each child of the chosen exhaust is added to the
                        // vehicle controller's exhaust smoke as a particle system.
                        if (attachmentSetIndex == (int)BodyAttachmentsMenu.AttachmentSectionType.Exhaust)
                        {
                            //if type is exhaust pipe, adjust exhaust smoke sverything according to it
                            Transform ExhaustSmokeParentObj = BodyAttachments[attachmentSetIndex][attachmentIndex].transform;
                            int count = ExhaustSmokeParentObj.childCount;
                            for (int i = 0; i < count; i++)
                            {
                                VehicleControllerScript.effectsManager.exhaustSmoke.particleSystems.Add(ExhaustSmokeParentObj.GetChild(i).GetComponent<ParticleSystem>());
                                VehicleControllerScript.effectsManager.exhaustSmoke.MYInitialize();
                            }
                        }

                        break;
                    }
                }
            }

            //interior attachment sets
            for (int attachmentSetIndex = 0; attachmentSetIndex < TotalIntAttachSets; attachmentSetIndex++)
            {
                for (int attachmentIndex = 0; attachmentIndex < IntAttachEachSetCount[attachmentSetIndex]; attachmentIndex++)
                {
                    // Set 0 toggles steering wheel objects and colours the chosen one with the
                    // material picked by SteerWheelMatsStatus at the same index; set 1 only swaps
                    // the dashboard texture.
                    if (InteriorAttachStatus[attachmentSetIndex][attachmentIndex] == 2)
                    {
                        if (attachmentSetIndex == 0) //steering wheels
                        {
                            SteerWheelAttachments[attachmentIndex].SetActive(true);
                            if (attachmentIndex != 0)
                            {
                                SteerWheelAttachments[0].SetActive(false);
                                //update material colours
                                SteerWheelAttachments[attachmentIndex].GetComponent<Renderer>().material = VariablesHolderScript.SteeringWheelMaterials[attachmentIndex].EachWheelsColMats[SteerWheelMatsStatus[attachmentIndex]];
                            }
                            break;
                        }
                        else if (attachmentSetIndex == 1) //dashboard
                        {
                            DashBoardMat.mainTexture = DashBoardAttachments[attachmentIndex];
                            break;
                        }
                    }
                }
            }


            //interior lights
            for (int i = 0; i < InteriorLights_Mat.Length; i++)
            {
                // Material i and light i share status i, so InteriorLights_Light and
                // InteriorLightsStatus need at least as many entries as InteriorLights_Mat.
                InteriorLights_Mat[i].color = LightsColours[InteriorLightsStatus[i]];
                InteriorLights_Light[i].color = LightsColours[InteriorLightsStatus[i]];
            }

            //exterior lights
            for (int i = 0; i < ExteriorLights_Mats.Length; i++)
            {
                // Exterior material i takes the palette colour at ExteriorLightsStatus[i], and
                // every light in group i gets the same colour.
                ExteriorLights_Mats[i].color = LightsColours[ExteriorLightsStatus[i]];

                for (int x = 0; x < ExteriorLights_Light.Length; x++)
                {
                    foreach (Light ThisLight in ExteriorLights_Light[i])
                    {
                        ThisLight.color = LightsColours[ExteriorLightsStatus[i]];
                    }
                }
            }

            //attachments lights
            for (int i = 0; i < AttachmentsLights_Mats.Length; i++)
            {
                // Attachment light material i and all lights in group i take the palette colour at
                // AttachmentsLightsStatus[i].
                AttachmentsLights_Mats[i].color = LightsColours[AttachmentsLightsStatus[i]];

                for (int x = 0; x < AttachmentsLights_Light.Length; x++)
                {
                    foreach (Light ThisLight in AttachmentsLights_Light[i])
                    {
                        ThisLight.color = LightsColours[AttachmentsLightsStatus[i]];
                    }
                }
            }
        }





        //RIM attachment sets
        for (int rimAttachmentSetIndex = 0; rimAttachmentSetIndex < TotalRimAttachSets; rimAttachmentSetIndex++)
        {
            // Only the first rim set with status 2 is applied and the return ends the method; if
            // no set has 2, the rims stay as they are.
            if (RimsAttachStatus[rimAttachmentSetIndex] == 2)
            {
                foreach (GameObject RimsAttachment in RimsAttachments[rimAttachmentSetIndex])
                {
                    RimsAttachment.SetActive(true);
                }
                // Set 0 is the default rim; choosing another set hides set 0 on every wheel and
                // colours the chosen set from NormalColours by its saved colour index.
                if (rimAttachmentSetIndex != 0)
                {
                    foreach (GameObject RimsAttachment in RimsAttachments[0])
                    {
                        RimsAttachment.SetActive(false);
                    }

                    RimSetsColourMats[rimAttachmentSetIndex].color = VariablesHolderScript.NormalColours[RimsAttachColourStatus[rimAttachmentSetIndex]];
                }

                return;
            }
        }
    }
    //*****************************************************************************************
    private void SetBodyAttachmentsColour(int[][] bodyAttachMatsStatus, int AttachmentSectionIndex, int AttachmentIndex)
    {
        // The origin enum's name picks the USA or EU material list; status values other than 0 and
        // 1 leave the renderer's material unchanged.
        string ThisTruckOrigin = transform.parent.GetComponent<VehicleProfiles>().VehicleOrigin.ToString();

        if (ThisTruckOrigin == "USA")
        {
            if (bodyAttachMatsStatus[AttachmentSectionIndex][AttachmentIndex] == 0) // 0 return chrome, 1 return black, 2 return colour
            {
                BodyAttachments[AttachmentSectionIndex][AttachmentIndex].GetComponent<Renderer>().material = VariablesHolderScript.USABodyAttachmentsMatsList[AttachmentSectionIndex].ChromeMaterials[AttachmentIndex];
            }
            else if (bodyAttachMatsStatus[AttachmentSectionIndex][AttachmentIndex] == 1)
            {
                BodyAttachments[AttachmentSectionIndex][AttachmentIndex].GetComponent<Renderer>().material = VariablesHolderScript.USABodyAttachmentsMatsList[AttachmentSectionIndex].BlackMaterials[AttachmentIndex];
            }
        }
        else if (ThisTruckOrigin == "EU")
        {
            if (bodyAttachMatsStatus[AttachmentSectionIndex][AttachmentIndex] == 0) // 0 return chrome, 1 return black, 2 return colour
            {
                BodyAttachments[AttachmentSectionIndex][AttachmentIndex].GetComponent<Renderer>().material = VariablesHolderScript.EUBodyAttachmentsMatsList[AttachmentSectionIndex].ChromeMaterials[AttachmentIndex];
            }
            else if (bodyAttachMatsStatus[AttachmentSectionIndex][AttachmentIndex] == 1)
            {
                BodyAttachments[AttachmentSectionIndex][AttachmentIndex].GetComponent<Renderer>().material = VariablesHolderScript.EUBodyAttachmentsMatsList[AttachmentSectionIndex].BlackMaterials[AttachmentIndex];
            }
        }
    }
}

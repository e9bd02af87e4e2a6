using UnityEngine;
using UnityEngine.UI;





/// <summary>
/// Truck attachment manager. It feeds body, rims, interior and light data from VehicleAttachments
/// into each submenu and keeps only one submenu open at a time.
/// </summary>
public class AttachmentsManagerTrucks : MonoBehaviour
{
    //This Script manages all the attachments ON/OFF management and Contotrls other scripts that are the part of this management system
    #region "Variables"

    #region "Global Variables"
    // __________________________________________________________________________________________
    [SerializeField] BuyAttachmentsMenu BuyAttachmentMenuScript;//to assign values for events
    [SerializeField] VehicleAttachments VehicleAttachmentsScript;
    [SerializeField] GameObject VehicleInteriorCamera;
    // __________________________________________________________________________________________

    #endregion
    // __________________________________________________________________________________________

    #region "Body Attachments Variables"
    [Header("Body Attachments")]
    [SerializeField] Button[] BodyAttachMenuButts;//main buttons
    [SerializeField] GameObject[] BodyAttachmentMenus;//menus
    [SerializeField] BodyAttachmentsMenu[] BodyAttachmentMenuScripts;//menus scripts
    [SerializeField] GameObject BodyAttachsButtsObject;//parent obj of all attack buttons(main,beacon,lights) to EnableDisable in BuyScript-LightMenu
    int ActiveBodyAttachMenuIndex;//to deactive the last selected button when user choose new button ... not necessory in buymenu
    int TotBodyAttachMenusButtons;//buttons count

    #endregion
    // __________________________________________________________________________________________

    #region "Rims Attachments Variables"

    [Header("Rims Attachments")]
    [SerializeField] Button[] RimsAttachMenuButts;
    [SerializeField] GameObject RimsAttachmentMenu;
    [SerializeField] RimsAttachmentsMenu RimsAttachmentMenuScript;
    int ActiveRimsAttachMenuButtIndex;//to deactive the last selected button when user choose new button ... not necessory in buymenu
    int TotRimsAttachMenusButtons;//buttons count
    Color32[] RimsAttachsColours;//Colours for Rims Attachments

    #endregion
    // __________________________________________________________________________________________

    #region "VarForAll"
    GameObject ActiveMenu;//currently active menu.. we dont need to set it null if no menu active
    /// <summary>
    /// True until Start has run; it stops OnEnable pushing values before they are gathered.
    /// </summary>
    bool startgame = true;
    GameObject[][] BodyAttachments;
    GameObject[][] Rimsattachments;
    Material[] RimSetsColourMats;
    #endregion
    // __________________________________________________________________________________________
    #region "CarLights Objs"

    [Header("Interior Attachments Items")]
    GameObject[] steerWheelAttachments;
    Texture[] dashBoardAttachments;
    Material dashBoardMat;

    [Header("Interior Lights Items")]
    [SerializeField] GameObject[] InteriorLights_Objs;
    Material[] InteriorLights_Mats;
    Light[] InteriorLights_Lights;

    [Header("Exterior Lights Items")]
    [SerializeField] Button[] ExteriorLightsMenuButts;
    [SerializeField] GameObject[] ExteriorLightsMenus;
    [SerializeField] ExteriorLightsMenu[] ExteriorLightsMenuScripts;
    [SerializeField] GameObject[] ExteriorLights_Objs;
    Material[] ExteriorLights_Mats;
    Light[][] ExteriorLights_Lights;
    int ActiveExteriorLightsMenuIndex;


    [Header("Attachments Lights Items")]
    [SerializeField] Button[] AttachmentsLightsMenuButts;
    [SerializeField] GameObject[] AttachmentsLightsMenus;
    [SerializeField] AttachmentsLightsMenu[] AttachmentsLightsMenuScripts;

    [SerializeField] GameObject[] FrontLights;
    [SerializeField] GameObject[] DriveCabLights, BeaconLights, WindScreenOrSleepCabLights;
    GameObject[][] AttachmentsLights_Objs;
    Material[] AttachmentsLights_Mats;
    Light[][] AttachmentsLights_Lights;
    int ActiveAttachmentLightsMenuIndex;

    [SerializeField] GameObject LightsAttachsButtsObject;//parent obj of all attack buttons(main,beacon,lights) to EnableDisable in BuyScript-LightMenu
    // __________________________________________________________________________________________
    [SerializeField] GameObject FrontAttachsLightMenuButtObj, DriveCabLightsMenuButtObj, BeaconLightsMenuButtObj, SleepCabLightsMenuButtObj;

    Color disabledColor = new Color32(255,255,255,255);//white
    Color enabledColor = new Color32(76, 175, 80,255);
    #endregion
    #endregion
    // ________________________________________________________________

    #region "Awake,OnEnable,Start"
    void Awake()
    {
        TotBodyAttachMenusButtons = BodyAttachMenuButts.Length;
        TotRimsAttachMenusButtons = RimsAttachMenuButts.Length;
        RimsAttachsColours = VariablesHolder.instance.NormalColours;//Save Colours
    }
    void OnEnable()
    {
        // On the first activation OnEnable runs before Start, so the values are pushed from Start
        // instead.
        if (!startgame)
            AssignValuesToAllMenusScripts();
    }
    void OnDisable()
    {
    }

    void Start()
    {
        AddListenerToButtons();
        GetAllAttachmentsItems();

        startgame = false;
    }
    #endregion
    // ________________________________________________________________
    #region "UI Working"
    void AddListenerToButtons()
    {
        for (int loop = 0; loop < TotBodyAttachMenusButtons; loop++)
        {
            int NewIndex = loop;
            BodyAttachMenuButts[loop].onClick.AddListener(() => { OpenBodyAttachMenu(NewIndex); });
        }//for

        for (int loop = 0; loop < TotRimsAttachMenusButtons; loop++)
        {
            int NewIndex = loop;
            RimsAttachMenuButts[loop].onClick.AddListener(() => { OpenRimsAttachMenu(NewIndex); });
        }//for

        for (int loop = 0; loop < ExteriorLightsMenuButts.Length; loop++)
        {
            int NewIndex = loop;
            ExteriorLightsMenuButts[loop].onClick.AddListener(() => { OpenExteriorLightsMenu(NewIndex); });
        }//for  
        
        for (int loop = 0; loop < AttachmentsLightsMenuButts.Length; loop++)
        {
            int NewIndex = loop;
            AttachmentsLightsMenuButts[loop].onClick.AddListener(() => { OpenAttachmentsLightsMenu(NewIndex); });
        }//for
    }

    void GetAllAttachmentsItems()
    {
        BodyAttachments = VehicleAttachmentsScript.BodyAttachments;//Car Body Attachments

        steerWheelAttachments = VehicleAttachmentsScript.SteerWheelAttachments;
        dashBoardAttachments = VehicleAttachmentsScript.DashBoardAttachments;
        dashBoardMat = VehicleAttachmentsScript.DashBoardMat;

        InteriorLights_Mats = VehicleAttachmentsScript.InteriorLights_Mat;
        InteriorLights_Lights = VehicleAttachmentsScript.InteriorLights_Light;

        ExteriorLights_Mats = VehicleAttachmentsScript.ExteriorLights_Mats;
        ExteriorLights_Lights = VehicleAttachmentsScript.ExteriorLights_Light;

        AttachmentsLights_Mats = VehicleAttachmentsScript.AttachmentsLights_Mats;
        AttachmentsLights_Lights = VehicleAttachmentsScript.AttachmentsLights_Light;   


        // Fixed order of the four groups (front, drive cab, beacon, windscreen or sleep cab).
        // AttachmentsLightsMenuScripts and AttachmentsLights_Mats and _Light must follow the same
        // order and hold at least four entries.
        AttachmentsLights_Objs = new GameObject[4][];
        AttachmentsLights_Objs[0] = FrontLights;//front light
        AttachmentsLights_Objs[1] = DriveCabLights; //drive cab light
        AttachmentsLights_Objs[2] = BeaconLights;//beacon light
        AttachmentsLights_Objs[3] = WindScreenOrSleepCabLights;//windscreen or sleep cab light



        Rimsattachments = VehicleAttachmentsScript.RimsAttachments;//Car Rims Attachments

        RimSetsColourMats = VehicleAttachmentsScript.RimSetsColourMats;

        AssignValuesToAllMenusScripts();
    }//FunH
    void AssignValuesToAllMenusScripts()
    {
        //Body Attachment Menu Script
        //Car Body Attachments

        for (int loop = 0; loop < BodyAttachmentMenuScripts.Length; loop++)
        {
            // BodyAttachmentMenuScripts and BodyAttachments are paired by index, so
            // BodyAttachments needs at least as many entries.
            BodyAttachmentMenuScripts[loop].AttachmentParts = BodyAttachments[loop];

            // Body menus 0, 3 and 6 are the ones tied to a light-menu button. Every section's
            // FirstTimeWork runs after that, so it binds to the current vehicle file and the
            // toggle starts from the new references.
            if (loop == 0 || loop == 3 || loop == 6)//beacon lights buttons so we can activate beacons lights buttons with tower lights buttons
            {
                if (loop == 0)
                {
                    BodyAttachmentMenuScripts[loop].AttachmentLightMenuButtonObj = FrontAttachsLightMenuButtObj;
                    BodyAttachmentMenuScripts[loop].BeaconLightsMenuButtonsObj = null;
                }//if
                else if (loop == 3)
                {
                    BodyAttachmentMenuScripts[loop].AttachmentLightMenuButtonObj = DriveCabLightsMenuButtObj;
                    // Only body menu 3 also controls the beacon light button.
                    BodyAttachmentMenuScripts[loop].BeaconLightsMenuButtonsObj = BeaconLightsMenuButtObj;
                }//else if
                else if (loop == 6)
                {
                    BodyAttachmentMenuScripts[loop].AttachmentLightMenuButtonObj = SleepCabLightsMenuButtObj;
                    BodyAttachmentMenuScripts[loop].BeaconLightsMenuButtonsObj = null;
                }//else

            }//toggle own lights button    
            BodyAttachmentMenuScripts[loop].FirstTimeWork();//reset button toggle;
        }//for loop


        //Interior Attachments Objects
        BuyAttachmentMenuScript.InteriorAttachmentsMenuScripts[0].SteerWheelAttachments = steerWheelAttachments;
        // Interior menu 0 is the steering wheel and menu 1 is the dashboard; that order is fixed
        // here.
        BuyAttachmentMenuScript.InteriorAttachmentsMenuScripts[1].DashBoardAttachments = dashBoardAttachments;
        BuyAttachmentMenuScript.InteriorAttachmentsMenuScripts[1].DashBoardMat = dashBoardMat;


        //Assigning Interior light values
        for (int loop = InteriorLights_Objs.Length; loop-- > 0;)
        {
            BuyAttachmentMenuScript.InteriorLightsMenuScripts[loop].ThisLight_Obj = InteriorLights_Objs[loop];
            BuyAttachmentMenuScript.InteriorLightsMenuScripts[loop].ThisLight_Mat = InteriorLights_Mats[loop];
            BuyAttachmentMenuScript.InteriorLightsMenuScripts[loop].ThisLight_Light = InteriorLights_Lights[loop];
        }//for

        //Assigning Exterior Light Values
        for (int loop = ExteriorLights_Objs.Length; loop-- > 0;)
        {
            ExteriorLightsMenuScripts[loop].ThisLight_Obj = ExteriorLights_Objs[loop];
            ExteriorLightsMenuScripts[loop].ThisLight_Mat = ExteriorLights_Mats[loop];
            ExteriorLightsMenuScripts[loop].ThisLight_Lights = ExteriorLights_Lights[loop];
        }//for

        for (int loop = AttachmentsLights_Objs.Length; loop-- > 0;)
        {
            AttachmentsLightsMenuScripts[loop].ThisLight_Objs = AttachmentsLights_Objs[loop];
            AttachmentsLightsMenuScripts[loop].ThisLight_Mat = AttachmentsLights_Mats[loop];
            AttachmentsLightsMenuScripts[loop].ThisLight_Lights = AttachmentsLights_Lights[loop];
        }//for

        RimsAttachmentMenuScript.AttachmentParts = Rimsattachments;
        RimsAttachmentMenuScript.RimsSetsColoursMats = RimSetsColourMats;

        BuyAttachmentMenuScript.AssignValues(VehicleInteriorCamera, this, null, BodyAttachsButtsObject, LightsAttachsButtsObject);//Assigning values to show models on footages when changing their parts
    }//FunH




    /// <summary>
    /// Every open method closes the open menu first, then opens the new one and highlights its
    /// button.
    /// </summary>
    void OpenBodyAttachMenu(int NewMenuSeq)
    {
        //we close any menu waht who open
        CloseAnyActiveMenu();

        ActiveBodyAttachMenuIndex = NewMenuSeq;
        ActiveMenu = BodyAttachmentMenus[ActiveBodyAttachMenuIndex];
        ActiveMenu.SetActive(true);
        BodyAttachMenuButts[ActiveBodyAttachMenuIndex].targetGraphic.color = enabledColor;

    }//FunH
    void OpenRimsAttachMenu(int NewButtonSeq)
    {
        //we close any menu waht who open
        CloseAnyActiveMenu();

        ActiveRimsAttachMenuButtIndex = NewButtonSeq;
        ActiveMenu = RimsAttachmentMenu;
        ActiveMenu.SetActive(true);
        RimsAttachMenuButts[ActiveRimsAttachMenuButtIndex].targetGraphic.color = enabledColor;
    }//FunH


    void OpenExteriorLightsMenu(int NewButtonSeq)
    {
        //we close any menu waht who open
        CloseAnyActiveMenu();

        ActiveExteriorLightsMenuIndex = NewButtonSeq;
        ActiveMenu = ExteriorLightsMenus[ActiveExteriorLightsMenuIndex];
        ActiveMenu.SetActive(true);
        ExteriorLightsMenuButts[ActiveExteriorLightsMenuIndex].targetGraphic.color = enabledColor;
    }//FunH
    void OpenAttachmentsLightsMenu(int NewButtonSeq)
    {
        //we close any menu waht who open
        CloseAnyActiveMenu();

        ActiveAttachmentLightsMenuIndex = NewButtonSeq;
        ActiveMenu = AttachmentsLightsMenus[ActiveAttachmentLightsMenuIndex];
        ActiveMenu.SetActive(true);
        AttachmentsLightsMenuButts[ActiveAttachmentLightsMenuIndex].targetGraphic.color = enabledColor;

    }//FunH



    /// <summary>
    /// Resets the highlight on the last-used button of every group, not only the group of the open
    /// menu. Each button array needs at least one entry, because the indices start at 0.
    /// </summary>
    public void CloseAnyActiveMenu()
    {
        if (ActiveMenu)
        {
            BodyAttachMenuButts[ActiveBodyAttachMenuIndex].targetGraphic.color = disabledColor;
            RimsAttachMenuButts[ActiveRimsAttachMenuButtIndex].targetGraphic.color = disabledColor;
            ExteriorLightsMenuButts[ActiveExteriorLightsMenuIndex].targetGraphic.color = disabledColor;
            AttachmentsLightsMenuButts[ActiveAttachmentLightsMenuIndex].targetGraphic.color = disabledColor;

            ActiveMenu.SetActive(false);
            // Cleared so a second call does nothing.
            ActiveMenu = null;
        }//closealreadyactivemenu
    }//FunH
    #endregion
    // ________________________________________________________________
}//CLASSEND

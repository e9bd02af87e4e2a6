/*
 * Runs the vehicle customization scene. In Awake it loads the player status, finds the owned
 * trucks and trailers, and applies each one's saved damage, parts, attachments and paint. Start
 * wires up the buttons and selects a default owned list. The player pages through a list with next
 * and previous, opens customization menus 0–3 on the shown vehicle, or opens shop menu 4 to buy
 * vehicles. SelectedVehicle, SelectedVehicleFile and ActiveMenuIndex are shared by these steps:
 * the file is loaded when a customization menu opens, saved when the vehicle is hidden or a menu
 * closes, and cleared in the shop. Purchases and repairs deduct cash and save the player status.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CustomizationSceneManager : MonoBehaviour
{

    [SerializeField]
    GameObject NxtPrvVehicleButtonsObj;
    [SerializeField]
    Button NextVehicleButton;
    [SerializeField]
    Button PreviousVehicleButton;

    [SerializeField]
    Button[] VehiclesMenuButtons;
    /// <summary>
    /// Which owned list is shown: 0 for trucks, 1 for trailers. It indexes both VehiclesMenuButtons
    /// and CamDistance.
    /// </summary>
    int ActiveVehicleMenuIndex;

    [SerializeField]
    MyPinchZoom SceneCamScript;

    GameObject[] SelectedVehiclesList;
    int TotalVehiclesInSelectedList;
    int LastIndexInSelectedList;
    /// <summary>
    /// Position of the shown vehicle in SelectedVehiclesList, kept between 0 and
    /// LastIndexInSelectedList by ValidateIndex.
    /// </summary>
    int VehicleIndexInSelectedList;
    /// <summary>
    /// Counts steps taken while skipping owned vehicles in the shop, and is reset to 0 once a
    /// vehicle is shown.
    /// </summary>
    int ShopStepsTaken;
    GameObject SelectedVehicle;

    [HideInInspector]
    public GameObject SelectedVehicleReqdObject;
    [HideInInspector]
    public VehicleStatus SelectedVehicleFile;

    [SerializeField]
    Button ExitSceneButton;
    [SerializeField]
    GameObject ExitSceneButtonGO;

    [SerializeField]
    Button CloseActiveMenuButton;
    [SerializeField]
    GameObject CloseActiveMenuButtonGO;

    [SerializeField]
    GameObject RejectPurchaseMenu;
    [SerializeField]
    GameObject NoOwnedVehicleWarning;

    string OwnedTruckTag = "OwnedTruck";
    string OwnedTrailerTag = "OwnedTrailer";

    [SerializeField]
    GameObject SkinMakerNotPurchasedMsg;
    [SerializeField]
    GameObject SkinMakerMsgLockSign;
    [SerializeField]
    GameObject RejectCustomizationMsg;

    [SerializeField]
    GameObject RepairVehicleBodyButtonGO;
    [SerializeField]
    Button RepairVehicleBodyButton;
    [SerializeField]
    Text RepairCostText;

    [SerializeField]
    GameObject LoadingScreenSign;

    /// <summary>
    /// Body damage at or above this value loads damaged meshes at startup, blocks menus 1–3 and
    /// offers a repair.
    /// </summary>
    float DamageThreshold = 0.05f;


    [SerializeField]
    GameObject BuyVehicleItemsObj;
    [SerializeField]
    GameObject VehicleOwnedTextObj;
    [SerializeField]
    Text VehicleInfoText;
    [SerializeField]
    Text VehiclePriceTextObj;
    [SerializeField]
    Button AddCashButton;
    [SerializeField]
    Text PlayerCashText;
    [SerializeField]
    GameObject AddCashItemsObj;

    /// <summary>
    /// Camera distance for each list, indexed by ActiveVehicleMenuIndex: 12 for trucks, 20 for
    /// trailers.
    /// </summary>
    float[] CamDistance = { 12f, 20f };
    Color disabledColor = new Color32(255, 255, 255, 112);
    Color enabledColor = new Color32(76, 175, 80, 112);

    [SerializeField]
    GameObject AllMenusButtonsObj;
    [SerializeField]
    Button[] AllMenusButtons;
    [SerializeField]
    GameObject[] AllMenus;

    /// <summary>
    /// -1 means no menu is open. Values 0–3 are customization menus and 4 is the shop, which
    /// changes how vehicles are paged, shown and saved.
    /// </summary>
    int ActiveMenuIndex = -1;
    GameObject ActiveMenu;

    [HideInInspector]
    public PlayerStatus PlayerStatusFile;

    public GameObject[] AllTrucks;
    int TotalTrucks;
    List<GameObject> OwnedTrucks = new List<GameObject>();

    public GameObject[] AllTrailers;
    int TotalTrailers;
    List<GameObject> OwnedTrailers = new List<GameObject>();

    void Awake()
    {
        InitialSetUp();
    }

    void SaveGameFiles()
    {
        SaveLoadSystem.SavePlayerStatus(PlayerStatusFile);
        // In the shop, EnableNextVehicle sets the vehicle file to null, so only the player status
        // is written there.
        if (SelectedVehicleFile != null)
        {
            SaveLoadSystem.SaveVehicleStatus(SelectedVehicleFile);
        }
    }

    void OnEnable()
    {
        
    }

    void OnDisable()
    {
        DestroyProceduralTextures();
    }

    void DestroyProceduralTextures()
    {
        
    }

    void Start()
    {
        int TotalMenuButtons = VehiclesMenuButtons.Length;
        for (int i = 0; i < TotalMenuButtons; i++)
        {
            int NewIndex = i;
            // A per-iteration copy so each button passes its own index rather than the loop's
            // final value.
            VehiclesMenuButtons[i].onClick.AddListener(() => SelectOwnedVehicleList(NewIndex));
        }

        TotalMenuButtons = AllMenusButtons.Length;
        for (int i = 0; i < TotalMenuButtons; i++)
        {
            int NewIndex = i;
            AllMenusButtons[i].onClick.AddListener(() => OpenNewMenu(NewIndex));
        }

        NextVehicleButton.onClick.AddListener(() => OperateVehiclesList(1));
        PreviousVehicleButton.onClick.AddListener(() => OperateVehiclesList(-1));

        AddCashButton.onClick.AddListener(AddPlayerCash);

        CloseActiveMenuButton.onClick.AddListener(CloseActiveMenu);

        ExitSceneButton.onClick.AddListener(ExitTheScene);

        RepairVehicleBodyButton.onClick.AddListener(RepairVehicleBody);

        // -1 lets SelectOwnedVehicleList choose the first non-empty owned list.
        SelectOwnedVehicleList(-1);
    }

    void InitialSetUp()
    {
        // Counts are set before the load loops, which use them as bounds.
        TotalTrucks = AllTrucks.Length;
        TotalTrailers = AllTrailers.Length;

        // The player status must be loaded before the vehicles, since ownership and cash come from
        // it.
        PlayerStatusFile = SaveLoadSystem.LoadPlayerStatus();

        LoadPlayerTrucks();
        LoadPlayerTrailers();

        PlayerCashText.text = "$" + PlayerStatusFile.playerCash.ToString("n0");

        //for new paintshop msg
        if (PlayerStatusFile.purchasedPaintShop)
        {
            SkinMakerMsgLockSign.SetActive(false);
        }
        else
        {
            SkinMakerMsgLockSign.SetActive(true);
        }
    }

    void LoadPlayerTrucks()
    {
        // TrucksStatus is parallel to AllTrucks, with 1 meaning owned, so it needs at least
        // TotalTrucks entries.
        int[] TrucksStatusArray = PlayerStatusFile.TrucksStatus;
        for (int i = 0; i < TotalTrucks; i++)
        {
            GameObject CurTruck = AllTrucks[i];
            // Every truck records its index, owned or not, so a later purchase can set the
            // matching TrucksStatus entry.
            CurTruck.GetComponent<VehicleProfiles>().ThisVehicleOrigArrayIndex = i;
            int TruckStatus = TrucksStatusArray[i];
            if (TruckStatus == 1)
            {
                OwnedTrucks.Add(CurTruck);
                // The tag prefix "Owned" is what the shop checks to skip or label vehicles.
                CurTruck.tag = OwnedTruckTag;
                LoadOwnedVehicleData(CurTruck.transform,true);
            }
        }
    }

    void LoadPlayerTrailers()
    {
        int[] TrailersStatusArray = PlayerStatusFile.TrailersStatus;
        for (int i = 0; i < TotalTrailers; i++)
        {
            GameObject CurTrailer = AllTrailers[i];
            CurTrailer.GetComponent<VehicleProfiles>().ThisVehicleOrigArrayIndex = i;
            int TrailerStatus = TrailersStatusArray[i];
            if (TrailerStatus == 1)
            {
                OwnedTrailers.Add(CurTrailer);
                CurTrailer.tag = OwnedTrailerTag;
                LoadOwnedVehicleData(CurTrailer.transform,false);
            }
        }
    }

    void LoadOwnedVehicleData(Transform ThisVehicle, bool ThisIsATruck)
    {
        VehicleStatus CurVehicleFile = SaveLoadSystem.LoadVehicleStatus(ThisVehicle.GetComponent<VehicleProfiles>().SaveLoadName);
        // Expects a fixed child layout: 0 holds VehicleParts, 1 VehicleAttachments, 2
        // VehiclePaints and 3 MyDamageHandler; children 3 and 4 are used only for trucks and the
        // menus.
        VehicleAttachments MyAttachments = ThisVehicle.GetChild(1).GetComponent<VehicleAttachments>();

        // Filled before any ApplyActiveAttachments or ApplyActiveParts call so the saved statuses
        // have parts to act on.
        MyAttachments.FillAttachmentsParts();
        VehicleParts MyParts = ThisVehicle.GetChild(0).GetComponent<VehicleParts>();
        MyParts.FillVehicleParts();

        if (ThisIsATruck)
        {
            if (CurVehicleFile.OverAllBodyDamage >= DamageThreshold)
            {
                ThisVehicle.GetChild(3).GetComponent<MyDamageHandler>().LoadDamagedMeshes(CurVehicleFile.MeshesArray, CurVehicleFile.LightsStatus, 
                    CurVehicleFile.OverAllBodyDamage);
            }
            MyParts.ApplyActiveParts(CurVehicleFile.VehiclePartsStatus, CurVehicleFile.VehicleTyresStatus);
            MyAttachments.ApplyActiveAttachments(CurVehicleFile.BodyAttachmentsStatus, CurVehicleFile.BodyAttachsColoursStatus,
                CurVehicleFile.InteriorAttachmentsStatus, CurVehicleFile.SteerWheelColoursStatus,
                CurVehicleFile.RimsAttachmentsStatus, CurVehicleFile.RimsAttachsColoursStatus, 
                CurVehicleFile.InteriorLightsStatus, CurVehicleFile.ExteriorLightsStatus, CurVehicleFile.AttachmentsLightsStatus);
        }
        else
        {
            // Trailers carry only rims and tyres, so every other status is passed as null.
            MyAttachments.ApplyActiveAttachments(null, null, null, null, CurVehicleFile.RimsAttachmentsStatus, CurVehicleFile.RimsAttachsColoursStatus, 
                null, null, null);
            MyParts.ApplyActiveParts(null, CurVehicleFile.VehicleTyresStatus);
        }

        // Any other material value applies no paint and leaves the default look.
        if (CurVehicleFile.ActiveVehicleMaterial == (int)CarMaterials.QuickColoursMat)
        {
            ThisVehicle.GetChild(2).GetComponent<VehiclePaints>().ApplyQuickColourMat(GetColourFromByteArray(CurVehicleFile.CurrNormalColour),
                CurVehicleFile.CurrColourSmoothness, GetColourFromByteArray(CurVehicleFile.CurrSpecularColour));
        }
        else if (CurVehicleFile.ActiveVehicleMaterial == (int)CarMaterials.PaintWorksMat)
        {
            ThisVehicle.GetChild(2).GetComponent<VehiclePaints>().ApplyPaintWorksMatAndTex(CurVehicleFile.PlayerMadeTexture);
        }
    }

    /// <summary>
    /// Fills r, g, b and a in order through Color32's indexer, so the array needs at least four
    /// bytes: { 255, 0, 0, 255 } gives opaque red.
    /// </summary>
    Color32 GetColourFromByteArray(byte[] ArrayToConvert)
    {
        Color32 ThisColour = new Color32();
        for (int i = 0; i < 4; i++)
        {
            ThisColour[i] = ArrayToConvert[i];
        }
        return ThisColour;
    }

    void OpenNewMenu(int NewMenuIndex)
    {
        // The loading sign goes on first and must be turned off on every path, which
        // OpenActiveMenu or each early return does.
        LoadingScreenSign.SetActive(true);
        if (ActiveMenu)
        {
            ActiveMenu.SetActive(false);
        }
        if (NewMenuIndex < 4)
        {
            // Menu 0 opens even on a damaged body, using the vehicle's child 4/0 object.
            if (NewMenuIndex == 0)
            {
                RejectCustomizationMsg.SetActive(false);
                SelectedVehicleFile = SaveLoadSystem.LoadVehicleStatus(SelectedVehicle.GetComponent<VehicleProfiles>().SaveLoadName);
                SelectedVehicleReqdObject = SelectedVehicle.transform.GetChild(4).GetChild(0).gameObject;
                SelectedVehicleReqdObject.SetActive(true);
            }
            else if (NewMenuIndex == 1 || NewMenuIndex == 2)
            {
                // A damaged body blocks the menu; the damaged vehicle stays on screen with its
                // repair button, so the repair charges and fixes the same vehicle.
                if (SelectedVehicleBodyIsDamaged(NewMenuIndex))
                { LoadingScreenSign.SetActive(false); return; }
            }
            else if (NewMenuIndex == 3)
            {
                if (PlayerStatusFile.purchasedPaintShop)
                {
                    if (SelectedVehicleBodyIsDamaged(NewMenuIndex))
                    { LoadingScreenSign.SetActive(false); return; }
                }
                else if (!PlayerStatusFile.purchasedPaintShop)
                {
                    SkinMakerNotPurchasedMsg.SetActive(true);
                    // CloseActiveMenu saves, restores the menu buttons and reselects the current
                    // list, so no menu is left open.
                    CloseActiveMenu(); return;
                }
            }
            NxtPrvVehicleButtonsObj.SetActive(false);
        }
        else if (NewMenuIndex == 4)
        {
            // Indices above 4 change neither the paging buttons nor any vehicle state before the
            // menu opens.
            NxtPrvVehicleButtonsObj.SetActive(true);
        }
        OpenActiveMenu(NewMenuIndex);
    }

    bool SelectedVehicleBodyIsDamaged(int newMenuIndex)
    {
        // Reloads the vehicle file so the damage check uses the saved value, and picks the menu's
        // object from child 4 by menu index.
        SelectedVehicleFile = SaveLoadSystem.LoadVehicleStatus(SelectedVehicle.GetComponent<VehicleProfiles>().SaveLoadName);
        SelectedVehicleReqdObject = SelectedVehicle.transform.GetChild(4).GetChild(newMenuIndex).gameObject;
        if (SelectedVehicleFile.OverAllBodyDamage < DamageThreshold)
        {
            RepairVehicleBodyButtonGO.SetActive(false);
            SelectedVehicleReqdObject.SetActive(true);
            return false;
        }
        else if (SelectedVehicleFile.OverAllBodyDamage >= DamageThreshold)
        {
            // The price is damage × 10,000 rounded: 0.237 gives $2,370, and the 0.05 threshold
            // gives $500. RepairVehicleBody uses the same formula.
            int RepairPrice = Mathf.RoundToInt(SelectedVehicleFile.OverAllBodyDamage * 100 * 100);
            RepairCostText.text = "$" + RepairPrice.ToString("n0");
            RepairVehicleBodyButtonGO.SetActive(true);
            SelectedVehicleReqdObject.SetActive(false);
            return true;
        }
        // Reached only when the damage is NaN, because both comparisons then fail.
        return false;
    }

    void OpenActiveMenu(int NewMenuIndex)
    {
        RejectCustomizationMsg.SetActive(false);
        NoOwnedVehicleWarning.SetActive(false);
        AllMenusButtonsObj.SetActive(false);
        CloseActiveMenuButtonGO.SetActive(true);
        // The index is set here because OperateVehiclesList, DisablePreviousVehicle and
        // EnableNextVehicle all read it to decide whether they are in the shop.
        ActiveMenuIndex = NewMenuIndex;
        ActiveMenu = AllMenus[ActiveMenuIndex];
        ActiveMenu.SetActive(true);
        LoadingScreenSign.SetActive(false);
    }

    void CloseActiveMenu()
    {
        LoadingScreenSign.SetActive(true);
        SaveGameFiles();
        if (ActiveMenu != null)
        {
            ActiveMenu.SetActive(false);
            // With the index back at -1, the reselection below saves the vehicle file and hides
            // its menu object through DisablePreviousVehicle.
            ActiveMenuIndex = -1;
            ActiveMenu = null;
        }
        AllMenusButtonsObj.SetActive(true);
        CloseActiveMenuButtonGO.SetActive(false);
        // The list is rebuilt from the start, so the first vehicle of the current list is shown
        // again.
        SelectOwnedVehicleList(ActiveVehicleMenuIndex);
    }

    void SelectOwnedVehicleList(int NewVehicleMenuIndex)
    {
        DisablePreviousVehicle();
        // Greys the old list button before the index changes; the new one turns green further
        // down.
        VehiclesMenuButtons[ActiveVehicleMenuIndex].targetGraphic.color = disabledColor;
        // Built fresh on each call, so vehicles bought since the last call are included.
        GameObject[][] MyArraysList = { OwnedTrucks.ToArray(), OwnedTrailers.ToArray() };

        if (NewVehicleMenuIndex == -1)
        {
            if (MyArraysList[0].Length != 0)
            {
                ActiveVehicleMenuIndex = 0;
            }
            else if (MyArraysList[1].Length != 0)
            {
                ActiveVehicleMenuIndex = 1;
            }
            else
            {
                // With neither list owned, trucks are chosen and the empty branch below shows the
                // warning.
                ActiveVehicleMenuIndex = 0;
            }
        }
        else
        {
            ActiveVehicleMenuIndex = NewVehicleMenuIndex;
        }

        if (MyArraysList[ActiveVehicleMenuIndex].Length != 0)
        {
            NoOwnedVehicleWarning.SetActive(false);
            AssignNewListToSelector(MyArraysList[ActiveVehicleMenuIndex]);
            NxtPrvVehicleButtonsObj.SetActive(true);
            // Menu buttons 0–3 are usable only when the list has vehicles; the shop button is left
            // untouched.
            SetButtonsInteractions(0, 4, true);
        }
        else
        {
            NoOwnedVehicleWarning.SetActive(true);
            NxtPrvVehicleButtonsObj.SetActive(false);
            SetButtonsInteractions(0, 4, false);
        }
        VehiclesMenuButtons[ActiveVehicleMenuIndex].targetGraphic.color = enabledColor;
        SceneCamScript.distance = CamDistance[ActiveVehicleMenuIndex];
        LoadingScreenSign.SetActive(false);
    }

    /// <summary>
    /// Public so any list can be shown. It always starts at the first vehicle; with an empty list
    /// the last index is -1 and nothing is shown.
    /// </summary>
    public void AssignNewListToSelector(GameObject[] MyNewList)
    {
        DisablePreviousVehicle();
        SelectedVehiclesList = MyNewList;
        TotalVehiclesInSelectedList = SelectedVehiclesList.Length;
        LastIndexInSelectedList = TotalVehiclesInSelectedList - 1;
        VehicleIndexInSelectedList = 0;
        EnableNextVehicle();
    }

    /// <summary>
    /// TotalButtons is an exclusive end index, not a count: (0, 4) covers buttons 0, 1, 2 and 3.
    /// </summary>
    void SetButtonsInteractions(int StartButtonIndex, int TotalButtons, bool ButtonsStatus)
    {
        for (int i = StartButtonIndex; i < TotalButtons; i++)
        {
            AllMenusButtons[i].interactable = ButtonsStatus;
        }
    }

    void ExitTheScene()
    {
        LoadingScreenSign.SetActive(true);
        // Saves before loading "Level1", since this scene's objects are gone after the load.
        SaveGameFiles();
        SceneManager.LoadScene("Level1");
    }

    void OperateVehiclesList(int NextOrPrevious)
    {
        DisablePreviousVehicle();

        // NextOrPrevious is +1 or -1. With 3 vehicles, index 2 + 1 wraps to 0, and 0 - 1 wraps to
        // 2.
        VehicleIndexInSelectedList += NextOrPrevious;

        VehicleIndexInSelectedList = ValidateIndex(VehicleIndexInSelectedList); //confirm index doesnt below or bgt than list

        if (ActiveMenuIndex == 4)
        {
            // In the shop, owned vehicles are skipped by stepping again in the same direction, for
            // at most one pass of the list. If every vehicle in the list is owned, the pass ends
            // back on the same vehicle with its owned label shown.
            CheckVehicleOwnership(VehicleIndexInSelectedList, NextOrPrevious);
            return;
        }
        else
        {
            EnableNextVehicle();
        }
    }

    int ValidateIndex(int NewIndex)
    {
        if (NewIndex > LastIndexInSelectedList)
        {
            NewIndex = 0;
        }
        else if (NewIndex < 0)
        {
            NewIndex = LastIndexInSelectedList;
        }
        return NewIndex;
    }

    void CheckVehicleOwnership(int NewIndex, int NextOrPrevious)
    {
        ShopStepsTaken++;
        // Each step counts, and the search stops after TotalVehiclesInSelectedList steps: with 3
        // owned vehicles the counts run 1, 2, 3, and at 3 the loop stops and shows the current
        // vehicle.
        if (SelectedVehiclesList[NewIndex].tag.StartsWith("Owned") && ShopStepsTaken < TotalVehiclesInSelectedList)
        {
            OperateVehiclesList(NextOrPrevious);
            return;
        }
        // Reset for the next shop search.
        ShopStepsTaken = 0;
        EnableNextVehicle();
    }

    void DisablePreviousVehicle()
    {
        if (SelectedVehicle)
        {
            SelectedVehicle.SetActive(false);
        }
        // The repair button belongs to the vehicle that was shown.
        RepairVehicleBodyButtonGO.SetActive(false);
        // Outside the shop, including -1, the vehicle file is saved whenever the shown vehicle
        // changes, so menu edits are kept while paging.
        if (ActiveMenuIndex < 4)
        {
            if (SelectedVehicleReqdObject)
            {
                SelectedVehicleReqdObject.SetActive(false);
            }
            if (SelectedVehicleFile != null)
            {
                SaveLoadSystem.SaveVehicleStatus(SelectedVehicleFile);
            }
        }
    }

    void EnableNextVehicle()
    {
        if (SelectedVehiclesList.Length == 0)
        {
            return;
        }
        // Needs VehicleIndexInSelectedList to be in range, which ValidateIndex and
        // AssignNewListToSelector ensure.
        SelectedVehicle = SelectedVehiclesList[VehicleIndexInSelectedList];
        SelectedVehicle.SetActive(true);
        if (ActiveMenuIndex == 4)
        {
            // Clearing these stops the save paths from writing a vehicle file for a vehicle only
            // being browsed in the shop.
            SelectedVehicleReqdObject = null;
            SelectedVehicleFile = null;
            if (SelectedVehicle.tag.StartsWith("Owned"))
            {
                BuyVehicleItemsObj.SetActive(false);
                VehicleOwnedTextObj.SetActive(true);
            }
            else
            {
                VehicleOwnedTextObj.SetActive(false);
                BuyVehicleItemsObj.SetActive(true);
                VehicleInfoText.text = SelectedVehicle.GetComponent<VehicleProfiles>().VehicleInfoText;
                // "n0" formats with group separators and no decimals in the current culture, for
                // example 125000 as "$125,000".
                VehiclePriceTextObj.text = "$" + SelectedVehicle.GetComponent<VehicleProfiles>().VehiclePrice.ToString("n0");//get vehicle price
            }
        }
    }

    public void BuySelectedTruck()
    {
        // Price comes from SelectedVehicle, which EnableNextVehicle set from the same list slot
        // read below.
        int VehiclePrice = SelectedVehicle.GetComponent<VehicleProfiles>().VehiclePrice;
        int CurPlayerCash = PlayerStatusFile.playerCash;
        if (CurPlayerCash >= VehiclePrice)
        {
            CurPlayerCash -= VehiclePrice;
            PlayerStatusFile.playerCash = CurPlayerCash;
            GameObject CurVehicle = SelectedVehiclesList[VehicleIndexInSelectedList];
            // The tag and the OwnedTrucks entry make the truck count as owned in this session; the
            // status entry below keeps it owned after a reload.
            CurVehicle.tag = OwnedTruckTag;
            OwnedTrucks.Add(CurVehicle);

            int OrigArrayIndex = CurVehicle.GetComponent<VehicleProfiles>().ThisVehicleOrigArrayIndex;
            PlayerStatusFile.TrucksStatus[OrigArrayIndex] = 1;

            BuyVehicleItemsObj.SetActive(false);
            VehicleOwnedTextObj.SetActive(true);
            PlayerCashText.text = "$" + CurPlayerCash.ToString("n0");
            // The vehicle's status and the player status are both saved at once, so the purchase
            // persists without closing the menu.
            SaveLoadSystem.SaveVehicleStatus(CurVehicle.transform);
            SaveLoadSystem.SavePlayerStatus(PlayerStatusFile);
        }
        else
        {
            RejectPurchase();
        }
    }

    public void BuySelectedTrailer()
    {

        int SelectedVehiclePrice = SelectedVehicle.GetComponent<VehicleProfiles>().VehiclePrice;
        int CurPlayerCash = PlayerStatusFile.playerCash;
        if (CurPlayerCash >= SelectedVehiclePrice)
        {
            CurPlayerCash -= SelectedVehiclePrice;
            PlayerStatusFile.playerCash = CurPlayerCash;

            GameObject CurVehicle = SelectedVehiclesList[VehicleIndexInSelectedList];
            CurVehicle.tag = OwnedTrailerTag;
            OwnedTrailers.Add(CurVehicle);

            int OrigArrayIndex = CurVehicle.GetComponent<VehicleProfiles>().ThisVehicleOrigArrayIndex;
            // Uses the index recorded in LoadPlayerTrailers to mark the matching trailer slot as
            // owned.
            PlayerStatusFile.TrailersStatus[OrigArrayIndex] = 1;


            BuyVehicleItemsObj.SetActive(false);
            VehicleOwnedTextObj.SetActive(true);
            PlayerCashText.text = "$" + CurPlayerCash.ToString("n0");

            SaveLoadSystem.SaveVehicleStatus(CurVehicle.transform);
            SaveLoadSystem.SavePlayerStatus(PlayerStatusFile);
        }
        else
        {
            RejectPurchase();
        }
    }

    public void BuyPaintShop()
    {
        // The paint shop costs a fixed 50,000 and unlocks menu 3 through purchasedPaintShop.
        int PaintShopPrice = 50000;
        int CurPlayerCash = PlayerStatusFile.playerCash;
        if (CurPlayerCash >= PaintShopPrice)
        {
            CurPlayerCash -= PaintShopPrice;
            PlayerStatusFile.playerCash = CurPlayerCash;
            PlayerCashText.text = "$" + CurPlayerCash.ToString("n0");
            PlayerStatusFile.purchasedPaintShop = true;
            SaveLoadSystem.SavePlayerStatus(PlayerStatusFile);
            SkinMakerMsgLockSign.SetActive(false);
        }
        else
        {
            RejectPurchase();
        }
        // The not-purchased message closes whether the purchase succeeded or was rejected.
        SkinMakerNotPurchasedMsg.SetActive(false);
    }

    void AddPlayerCash()
    { 
        AddCashItemsObj.SetActive(true);
    }

    void RejectPurchase()
    {
        RejectPurchaseMenu.SetActive(true);
    }

    void RepairVehicleBody()
    {
        int CurPlayerCash = PlayerStatusFile.playerCash;
        // Needs SelectedVehicleFile, which SelectedVehicleBodyIsDamaged loads before the repair
        // button appears; the price matches the one it displayed.
        int RepairPrice = Mathf.RoundToInt(SelectedVehicleFile.OverAllBodyDamage * 100 * 100);
        if (RepairPrice <= CurPlayerCash)
        {
            RepairVehicleBodyButtonGO.SetActive(false);
            // The damage handler is given the vehicle file and saves it at once.
            SelectedVehicle.transform.GetChild(3).GetComponent<MyDamageHandler>().RepairBody(SelectedVehicleFile);
            CurPlayerCash -= RepairPrice;
            PlayerStatusFile.playerCash = CurPlayerCash;
            PlayerCashText.text = "$" + CurPlayerCash.ToString("n0");
            // The menu stays closed after a repair, and reopening it reloads the file and checks
            // the damage again.
            SaveLoadSystem.SavePlayerStatus(PlayerStatusFile);
        }
        else
        {
            RejectPurchase();
        }
    }
}

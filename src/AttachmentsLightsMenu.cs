/*
 * Lets the player preview, buy and install a colour for one light attachment slot of the selected
 * vehicle. Awake tints each colour button from a shared palette and reads the colour ownership
 * marks. OnEnable previews the colour already installed on the vehicle and turns the light objects
 * on. Clicking a button recolours the material and every Light, then shows Buy or Install
 * depending on ownership. Buying changes the player status held by CustomizationSceneManager, and
 * installing writes into its SelectedVehicleFile. OnDisable drops any unsaved preview and restores
 * the installed colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class AttachmentsLightsMenu : MonoBehaviour
{
    /// <summary>
    /// Position of this menu's slot in the vehicle file's AttachmentsLightsStatus, taken from
    /// LightsType in Awake: FrontGrillLights gives 0 and WindscreenOrSleepCabRoofLights gives 3.
    /// </summary>
    int ThisLightSeq;

    [SerializeField]
    CustomizationSceneManager CustomizationManagerScript;

    public enum AttachmentType
    {
        FrontGrillLights, DriveCabRooFLights, BeaconLights, WindscreenOrSleepCabRoofLights
    }

    public AttachmentType LightsType;

    [HideInInspector]
    public GameObject[] ThisLight_Objs;
    [HideInInspector]
    public Material ThisLight_Mat;
    [HideInInspector]
    public Light[] ThisLight_Lights;

    /// <summary>
    /// Button i shows LightsColours[i], and the same index is previewed, marked owned and saved, so
    /// the palette needs at least as many entries as AttachmentButtons.
    /// </summary>
    Color32[] LightsColours;
    [SerializeField]
    Button[] AttachmentButtons;

    [SerializeField]
    Outline[] AllColourButtsOutLines;

    [SerializeField]
    GameObject BuyColourButtonGO;
    [SerializeField]
    Button BuyColourButton;
    [SerializeField]
    GameObject InstallColourButtonGO;
    [SerializeField]
    Button InstallColourButton;

    int TotalLightsColourButtons;
    /// <summary>
    /// Colour currently previewed, whose outline is on; -1 after OnDisable means there is no
    /// outline to switch off.
    /// </summary>
    int SelectedColourIndex;

    [SerializeField]
    Text ColoursPriceText;
    int ColoursPrice = 200;
    /// <summary>
    /// Ownership marks by colour index, read from the player status in Awake; BuyChosenColour
    /// writes its purchases into this array.
    /// </summary>
    bool[] LightsColoursStatus;
    /// <summary>
    /// Colour saved for this slot on the selected vehicle; OnDisable returns the preview to it, so
    /// an unsaved choice is dropped.
    /// </summary>
    int InstalledColourIndex;
    [SerializeField]
    Text PlayerCashText;

    [SerializeField]
    GameObject RejectPurchaseMenu;

    void Awake()
    {
        TotalLightsColourButtons = AttachmentButtons.Length;
        ThisLightSeq = (int)LightsType;

        ColoursPriceText.text = "$" + ColoursPrice.ToString();

        LightsColours = VariablesHolder.instance.VehicleLightsColours;
        for (int i = 0; i < AttachmentButtons.Length; i++)
        {
            AttachmentButtons[i].targetGraphic.color = LightsColours[i];
        }
        LightsColoursStatus = CustomizationManagerScript.PlayerStatusFile.AllLightsColoursStatus;
    }

    void Start()
    {
        for (int i = 0; i < TotalLightsColourButtons; i++)
        {
            // Each listener captures its own copy, because capturing i would give every button the
            // loop's final value.
            int NewIndex = i;
            AttachmentButtons[i].onClick.AddListener(() => ShowNewColour(NewIndex));
        }

        BuyColourButton.onClick.AddListener(BuyChosenColour);
        InstallColourButton.onClick.AddListener(SaveChosenColour);
    }

    void OnEnable()
    {
        // Reads the manager's SelectedVehicleFile, so that file must be loaded before this menu is
        // enabled.
        InstalledColourIndex = CustomizationManagerScript.SelectedVehicleFile.AttachmentsLightsStatus[ThisLightSeq];
        ShowNewColour(InstalledColourIndex);

        ChangeLightsStatus(true);
    }

    void OnDisable()
    {
        if (SelectedColourIndex != -1)
        {
            AllColourButtsOutLines[SelectedColourIndex].enabled = false;
        }
        // Clearing the index first lets the ShowNewColour call below skip switching off an
        // outline, then repaint the material and lights with the installed colour.
        SelectedColourIndex = -1;
        BuyColourButtonGO.SetActive(false);
        InstallColourButtonGO.SetActive(false);

        ChangeLightsStatus(false);
        ShowNewColour(InstalledColourIndex);
    }

    void ChangeLightsStatus(bool LightStatus)
    {
        foreach (GameObject ThisLightObj in ThisLight_Objs)
        {
            ThisLightObj.SetActive(LightStatus);
        }
    }

    void ShowNewColour(int NewColourIndex)
    {
        if (SelectedColourIndex != -1)
        {
            AllColourButtsOutLines[SelectedColourIndex].enabled = false;
        }

        // The old outline is turned off before the index changes, then the new colour goes to the
        // material and to every Light before the buttons are refreshed.
        SelectedColourIndex = NewColourIndex;
        AllColourButtsOutLines[SelectedColourIndex].enabled = true;

        ThisLight_Mat.color = LightsColours[NewColourIndex];
        foreach (Light ThisLight in ThisLight_Lights)
        {
            ThisLight.color = LightsColours[NewColourIndex];
        }
        CheckColourOwnerShip();
    }

    void CheckColourOwnerShip()
    {
        // Index 0 counts as owned even when its mark is false, so it never offers Buy: unbought
        // index 0 shows Install, unbought index 3 shows Buy.
        if (LightsColoursStatus[SelectedColourIndex])
        {
            BuyColourButtonGO.SetActive(false);
            InstallColourButtonGO.SetActive(true);
        }
        else if (SelectedColourIndex == 0)
        {
            BuyColourButtonGO.SetActive(false);
            InstallColourButtonGO.SetActive(true);
        }
        else
        {
            BuyColourButtonGO.SetActive(true);
            InstallColourButtonGO.SetActive(false);
        }
    }

    void BuyChosenColour()
    {
        // The price is fixed at 200, so 350 cash leaves 150. Only the in-memory player status
        // changes here; the manager's SaveGameFiles writes it out, for example when a menu is
        // closed.
        int CurPlayerCash = CustomizationManagerScript.PlayerStatusFile.playerCash;
        if (CurPlayerCash >= ColoursPrice)
        {
            CurPlayerCash -= ColoursPrice;
            CustomizationManagerScript.PlayerStatusFile.playerCash = CurPlayerCash;
            PlayerCashText.text = "$" + CurPlayerCash.ToString("n0");
            BuyColourButtonGO.SetActive(false);
            InstallColourButtonGO.SetActive(true);
            LightsColoursStatus[SelectedColourIndex] = true;
        }
        else
        {
            RejectPurchase();
        }
    }

    void SaveChosenColour()
    {
        // Only this slot of the vehicle file changes here. Hiding both buttons afterwards shows
        // that the previewed colour is now the installed one.
        InstalledColourIndex = SelectedColourIndex;
        CustomizationManagerScript.SelectedVehicleFile.AttachmentsLightsStatus[ThisLightSeq] = InstalledColourIndex;
        BuyColourButtonGO.SetActive(false);
        InstallColourButtonGO.SetActive(false);
    }

    void RejectPurchase()
    {
        RejectPurchaseMenu.SetActive(true);
    }
}

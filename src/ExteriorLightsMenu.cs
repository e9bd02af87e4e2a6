/*
 * Lets the player preview, buy and install a colour for one exterior light type of the selected
 * vehicle. The palette comes from VariablesHolder, ownership flags from the player file, and the
 * installed colour index from this light type's entry in the vehicle file. Previewing recolours
 * the light's material and Light components right away. Disabling the menu turns the light object
 * off and reapplies the installed colour. ThisLight_Obj, ThisLight_Mat and ThisLight_Lights must
 * be set before the menu is enabled.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;

public class ExteriorLightsMenu : MonoBehaviour
{
    /// <summary>
    /// Taken from the position of LightsType in its enum, and used as the index into the vehicle
    /// file's ExteriorLightsStatus.
    /// </summary>
    private int ThisLightSeq;

    [SerializeField]
    private CustomizationSceneManager CustomizationManagerScript;

    public enum AttachmentType { Headlights, FogLights, SideLights}
    public AttachmentType LightsType;
    [HideInInspector]
    public GameObject ThisLight_Obj;
    [HideInInspector]
    public Material ThisLight_Mat;
    [HideInInspector]
    public Light[] ThisLight_Lights;

    private Color32[] LightsColours;

    [SerializeField]
    private Button[] AttachmentButtons;
    [SerializeField]
    private Outline[] AllColourButtsOutLines;

    [SerializeField]
    private GameObject BuyColourButtonGO;
    [SerializeField]
    private Button BuyColourButton;
    [SerializeField]
    private GameObject InstallColourButtonGO;
    [SerializeField]
    private Button InstallColourButton;

    /// <summary>
    /// Every colour costs the same flat 200, and the price label shows it without group separators.
    /// </summary>
    private int TotalLightsColourButtons, SelectedColourIndex, ColoursPrice = 200;
    [SerializeField]
    private Text ColoursPriceText;

    /// <summary>
    /// Ownership flags indexed by colour, read from the player file rather than from the vehicle
    /// file.
    /// </summary>
    private bool[] LightsColoursStatus;
    private int InstalledColourIndex;
    [SerializeField]
    private Text PlayerCashText;
    [SerializeField]
    private GameObject RejectPurchaseMenu;
    private void Awake()
    {
        TotalLightsColourButtons = AttachmentButtons.Length;

        ThisLightSeq = (int)LightsType;

        ColoursPriceText.text = "$" + ColoursPrice.ToString();

        LightsColours = VariablesHolder.instance.VehicleLightsColours;

        for (int i = 0; i < AttachmentButtons.Length; i++)
        {
            // Button i shows palette colour i, so the palette needs at least as many entries as
            // there are buttons.
            AttachmentButtons[i].targetGraphic.color = LightsColours[i];
        }

        LightsColoursStatus = CustomizationManagerScript.PlayerStatusFile.AllLightsColoursStatus;
    }

    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < TotalLightsColourButtons; i++)
        {
            int NewIndex = i;
            AttachmentButtons[i].onClick.AddListener(() => ShowNewColour(NewIndex));
        }

        BuyColourButton.onClick.AddListener(BuyChosenColour);

        InstallColourButton.onClick.AddListener(SaveChosenColour);
    }

    private void OnEnable()
    {
        InstalledColourIndex = CustomizationManagerScript.SelectedVehicleFile.ExteriorLightsStatus[ThisLightSeq];
        ShowNewColour(InstalledColourIndex);
        ChangeLightsStatus(true);
    }

    private void OnDisable()
    {
        // -1 means no outline is shown, and it guards against indexing the outlines array with it.
        if(SelectedColourIndex != -1)
            AllColourButtsOutLines[SelectedColourIndex].enabled = false;
        SelectedColourIndex = -1;
        BuyColourButtonGO.SetActive(false);
        InstallColourButtonGO.SetActive(false);
        ChangeLightsStatus(false);
        // Reapplies the installed colour to the material, the lights and the outline, so a colour
        // that was previewed but not installed does not stay on the vehicle.
        ShowNewColour(InstalledColourIndex);
    }

    private void ChangeLightsStatus(bool LightStatus)
    {
        ThisLight_Obj.SetActive(LightStatus);
    }

    private void ShowNewColour(int NewColourIndex)
    {
        if(SelectedColourIndex != -1)
            AllColourButtsOutLines[SelectedColourIndex].enabled = false;

        SelectedColourIndex = NewColourIndex;
        AllColourButtsOutLines[SelectedColourIndex].enabled = true;

        ThisLight_Mat.color = LightsColours[NewColourIndex];

        foreach (Light light in ThisLight_Lights)
        {
            light.color = LightsColours[NewColourIndex];
        }

        CheckColourOwnerShip();
    }

    private void CheckColourOwnerShip()
    {
        // Colours that are owned, and colour 0 in every case, get Install. Any other colour gets
        // Buy.
        if(LightsColoursStatus[SelectedColourIndex] == true)
        {
            BuyColourButtonGO.SetActive(false);
            InstallColourButtonGO.SetActive(true);

            return;
        }

        if (SelectedColourIndex == 0)
        {
            BuyColourButtonGO.SetActive(false);
            InstallColourButtonGO.SetActive(true);

            return;
        }

        BuyColourButtonGO.SetActive(true);
        InstallColourButtonGO.SetActive(false);
    }

    private void BuyChosenColour()
    {
        int CurrPlayerCash = CustomizationManagerScript.PlayerStatusFile.playerCash;

        // Cash equal to the price is enough. Buying only sets the ownership flag, and the colour
        // is saved to the vehicle once Install is pressed.
        if (CurrPlayerCash >= ColoursPrice)
        {
            CurrPlayerCash -= ColoursPrice;
            CustomizationManagerScript.PlayerStatusFile.playerCash = CurrPlayerCash;
            PlayerCashText.text = "$" + CurrPlayerCash.ToString("n0");

            BuyColourButtonGO.SetActive(false);
            InstallColourButtonGO.SetActive(true);

            LightsColoursStatus[SelectedColourIndex] = true;

            return;
        }

        RejectPurchase();
    }

    /// <summary>
    /// Has no ownership check of its own, because the Install button is shown only for owned
    /// colours and colour 0.
    /// </summary>
    private void SaveChosenColour()
    {
        InstalledColourIndex = SelectedColourIndex;
        CustomizationManagerScript.SelectedVehicleFile.ExteriorLightsStatus[ThisLightSeq] = InstalledColourIndex;

        BuyColourButtonGO.SetActive(false);
        InstallColourButtonGO.SetActive(false);
    }

    private void RejectPurchase()
    {
        RejectPurchaseMenu.SetActive(true);
    }
}

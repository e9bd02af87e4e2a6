/*
 * Lets the player choose a colour for one interior light, dashboard or cabin, and previews it on
 * the light's material and Light component. Ownership of each colour is a player-wide bool array,
 * while the fitted colour index for each light type is kept in the selected vehicle's
 * InteriorLightsStatus. On enable the fitted colour is previewed and the light object is switched
 * on. Buying deducts a fixed price and sets ownership, and installing writes the index back.
 * Disabling switches the light off and resets the preview to the fitted colour.
 */
using UnityEngine;
using UnityEngine.UI;


public class InteriorLightsMenu : MonoBehaviour {

    //0==Dashboard Light, 1==In-Vehicle Cabin Light
    public enum AttachmentType { DashLight, InCabinLight };



    private int ThisLightSeq;

    [SerializeField]
    private CustomizationSceneManager CustomizationManagerScript;

    public AttachmentType LightsType;

    [HideInInspector]
    public GameObject ThisLight_Obj;

    [HideInInspector]
    public Material ThisLight_Mat;

    [HideInInspector]
    public Light ThisLight_Light;




    private Color32[] LightsColours;




    [SerializeField]
    private Button[] AttachmentButtons;
    [SerializeField]
    private Outline[] AllColourButtsOutLines;
    private int TotalLightsColourButtons;

    private int ColoursPrice = 200;

    [SerializeField]
    private GameObject BuyColourButtonGO;
    [SerializeField]
    private Button BuyColourButton;

    [SerializeField]
    private GameObject InstallColourButtonGO;
    [SerializeField]
    private Button InstallColourButton;

    private  int SelectedColourIndex;

    [SerializeField]
    private Text ColoursPriceText;

    private bool[] LightsColoursStatus;

    private int InstalledColourIndex;

    [SerializeField]
    private Text PlayerCashText;

    [SerializeField]
    private GameObject RejectPurchaseMenu;








    private void Awake()
    {
        TotalLightsColourButtons = AttachmentButtons.Length;

        // The enum order sets the slot: DashLight uses index 0 and InCabinLight uses index 1 of
        // InteriorLightsStatus.
        ThisLightSeq = (int)LightsType;

        // Set once, without the group separators the cash label uses, so the label shows "$200".
        ColoursPriceText.text = "$" + ColoursPrice.ToString();



        LightsColours = VariablesHolder.instance.VehicleLightsColours;

        // Each button is tinted with the colour at its index, so VehicleLightsColours needs at
        // least as many entries as there are buttons.
        for (int i = 0; i < AttachmentButtons.Length; ++i)
        {
            AttachmentButtons[i].targetGraphic.color = LightsColours[i];
        }


        // This is a reference to the player file's array, so the write in BuyChosenColour updates
        // that file's data.
        LightsColoursStatus = CustomizationManagerScript.PlayerStatusFile.AllLightsColoursStatus;
    }


    // Start is called before the first frame update
    void Start() {
        for (int i = 0; i < TotalLightsColourButtons; ++i)
        {
            int NewIndex = i;
            AttachmentButtons[i].onClick.AddListener(() => { ShowNewColour(NewIndex); });
        }

        BuyColourButton.onClick.AddListener(BuyChosenColour);
        InstallColourButton.onClick.AddListener(SaveChosenColour);
        
    }



    private void OnEnable()
    {
        // Awake has run before this, so LightsColours and the ownership array are already set.
        InstalledColourIndex = CustomizationManagerScript.SelectedVehicleFile.InteriorLightsStatus[ThisLightSeq];

        ShowNewColour(InstalledColourIndex);


        ChangeLightsStatus(true);
    }

    private void OnDisable()
    {
        // -1 marks that no button has an outline. Resetting to -1 makes the ShowNewColour call
        // below skip the removal step and simply outline the fitted colour.
        if (SelectedColourIndex != -1)
        {
            AllColourButtsOutLines[SelectedColourIndex].enabled = false;
        }
        SelectedColourIndex = -1;


        BuyColourButtonGO.SetActive(false);
        InstallColourButtonGO.SetActive(false);


        ChangeLightsStatus(false);


        // Runs after the light object is switched off, so the fitted colour is restored without
        // the light showing.
        ShowNewColour(InstalledColourIndex);
    }

    void ChangeLightsStatus(bool LightStatus) {
        ThisLight_Obj.SetActive(LightStatus);
    }


    /// <summary>
    /// Moves the outline to the chosen button, tints the material and the Light, and updates the
    /// Buy/Install buttons. Example: choosing 3 while 1 is outlined turns outline 1 off and outline
    /// 3 on.
    /// </summary>
    void ShowNewColour(int NewColourIndex) {

        if (SelectedColourIndex != -1)
        {
            AllColourButtsOutLines[SelectedColourIndex].enabled = false;
        }


        SelectedColourIndex = NewColourIndex;
        AllColourButtsOutLines[SelectedColourIndex].enabled = true;


        ThisLight_Mat.color = LightsColours[NewColourIndex];
        ThisLight_Light.color = LightsColours[NewColourIndex];




        CheckColourOwnerShip();
    }



    /// <summary>
    /// Colour 0 counts as owned even when its flag is false, so it never shows Buy. An owned colour
    /// shows Install even when it is already the fitted one.
    /// </summary>
    void CheckColourOwnerShip() {

        if (LightsColoursStatus[SelectedColourIndex])
        {
            BuyColourButtonGO.SetActive(false);
            InstallColourButtonGO.SetActive(true);
        }
        else {
            if (SelectedColourIndex == 0) {
                BuyColourButtonGO.SetActive(false);
                InstallColourButtonGO.SetActive(true);
            }
            else
            {
                BuyColourButtonGO.SetActive(true);
                InstallColourButtonGO.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Cash equal to the price is enough. The colour becomes owned but is not fitted until
    /// SaveChosenColour runs.
    /// </summary>
    void BuyChosenColour() {
        int TempCash = CustomizationManagerScript.PlayerStatusFile.playerCash;
        if (TempCash >= ColoursPrice)
        {
            TempCash -= ColoursPrice;
            CustomizationManagerScript.PlayerStatusFile.playerCash = TempCash;
            PlayerCashText.text = "$" + TempCash.ToString("n0");

            BuyColourButtonGO.SetActive(false);
            InstallColourButtonGO.SetActive(true);

            LightsColoursStatus[SelectedColourIndex] = true;
        }
        else
        {
            RejectPurchase();
        }
    }


    void SaveChosenColour() {
        // This also makes OnDisable fall back to this colour.
        InstalledColourIndex = SelectedColourIndex;
        CustomizationManagerScript.SelectedVehicleFile.InteriorLightsStatus[ThisLightSeq] = InstalledColourIndex;

        BuyColourButtonGO.SetActive(false);
        InstallColourButtonGO.SetActive(false);
    }

    void RejectPurchase() {
        RejectPurchaseMenu.SetActive(true);
    }

}

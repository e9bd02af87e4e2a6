/*
 * Runs one section of a vehicle's body attachment shop. The player previews parts with buttons,
 * buys a part from the player's cash, installs one, and picks a chrome or black material for it.
 * Per-part state is read from the selected vehicle file's entry for this section: 0 means not
 * bought, 1 bought and 2 installed. FirstTimeWork must run before Start wires the listeners,
 * because it sets the counts and finds the installed part. Disabling the menu puts the installed
 * part, with its recorded colour, back on show.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;

public class BodyAttachmentsMenu : MonoBehaviour
{
    [SerializeField]
    private CustomizationSceneManager CustomizationManagerScript;

    /// <summary>
    /// Taken from the position of AttachmentType in its enum, and used as the row index into the
    /// vehicle file's status and colour tables and into the material lists.
    /// </summary>
    private int ThisMenuSeq;

    /// <summary>
    /// The order of these values is the row index used everywhere, so reordering or inserting
    /// values changes which data each menu reads.
    /// </summary>
    public enum AttachmentSectionType { Front, Sides, WindScreen, DriveCabRoof, Exhaust, Hood, SleepCabRoof };
    public AttachmentSectionType AttachmentType;
    [HideInInspector]
    public GameObject AttachmentLightMenuButtonObj;
    [HideInInspector]
    public GameObject BeaconLightsMenuButtonsObj;

    public enum OriginTypes { EU_Vehicles, USA_Vehicles };
    public OriginTypes MenuDesignedFor;

    [SerializeField]
    private Button[] AttachmentButtons;
    [SerializeField]
    private Button BuyButton;
    [SerializeField]
    private Button InstallButton;
   
    [HideInInspector]
    public GameObject[] AttachmentParts;
    /// <summary>
    /// State per part for this section: 0 not bought, 1 bought, 2 installed. EnableDisableButtons
    /// maps these values to the Buy and Install buttons.
    /// </summary>
    private int[] ShowBuyInstall;

    [SerializeField]
    private int[] AttachmentPrices;
    [SerializeField]
    private Text AttachmentPriceText;

    private int TotalAttachments;

    [SerializeField]
    private AudioSource AttachedSound;

    /// <summary>
    /// NewSelection is the part being previewed, OldSelection the part last drawn (99 while nothing
    /// is drawn), and InstalledPart the part marked 2.
    /// </summary>
    private int NewSelection, OldSelection, InstalledPart;

    Color32 enabledColour = new Color32(45, 255, 0, 255);
    Color32 disabledColour = new Color32(255, 255, 255, 255);

    [SerializeField]
    private GameObject BodyAttachsColMenuButtsObj;
    [SerializeField]
    private Button[] BodyAttachsColoursButts;
    [SerializeField]
    private Outline[] BodyAttachsColButtsOutlines;
    private int CurrBodyAttachColourIndex;
    /// <summary>
    /// The first index is the colour set (0 chrome, 1 black, matching the colour button indices),
    /// and the second is the part index.
    /// </summary>
    private Material[][] BodyAttachmentsColoursMats;
    /// <summary>
    /// The vehicle file's chosen colour index, indexed by section and then by part.
    /// </summary>
    private int[][] BodyAttachsColMatRecord;

    [SerializeField]
    private GameObject RejectPurchaseMenu;
    [SerializeField]
    private Text PlayerCashText;

    /// <summary>
    /// FirstTimeWork is public and can run again for another vehicle, while GotBodyAttachmentsMats
    /// keeps the material lookup to the first run.
    /// </summary>
    private bool FirstTimeWorkDone, GotBodyAttachmentsMats;
    private void Awake()
    {

    }

    // Start is called before the first frame update
    void Start()
    {
        if (!FirstTimeWorkDone)
            FirstTimeWork();

        for (int i = 0; i < BodyAttachsColoursButts.Length; i++)
        {
            // Copies the loop variable so that each lambda captures its own index instead of the
            // shared loop counter.
            int NewIndex = i;
            BodyAttachsColoursButts[i].onClick.AddListener(() => ChangeCurrAttachmentColMat(NewIndex));
        }

        // TotalAttachments is set in FirstTimeWork, which is why that call has to come first.
        for (int i = 0; i < TotalAttachments; i++)
        {
            int NewIndex = i;
            AttachmentButtons[i].onClick.AddListener(() => ShowAttachment(NewIndex));
        }

        BuyButton.onClick.AddListener(BuyAttachment);

        InstallButton.onClick.AddListener(InstallAttachment);
    }

    /// <summary>
    /// Moves the outline to the chosen colour button, swaps the previewed part's material, and
    /// writes the choice into the vehicle file's colour record for this section and part.
    /// </summary>
    private void ChangeCurrAttachmentColMat(int NewColMatIndex)
    {
        BodyAttachsColButtsOutlines[CurrBodyAttachColourIndex].enabled = false;
        CurrBodyAttachColourIndex = NewColMatIndex;
        AttachmentParts[NewSelection].GetComponent<Renderer>().material = BodyAttachmentsColoursMats[NewColMatIndex][NewSelection];
        BodyAttachsColMatRecord[ThisMenuSeq][NewSelection] = NewColMatIndex;
        BodyAttachsColButtsOutlines[CurrBodyAttachColourIndex].enabled = true;
    }

    public void FirstTimeWork()
    {
        // AttachmentParts, AttachmentPrices and the status row are all indexed by button position,
        // so each must be at least this long.
        TotalAttachments = AttachmentButtons.Length;

        ThisMenuSeq = (int)AttachmentType;

        ShowBuyInstall = CustomizationManagerScript.SelectedVehicleFile.BodyAttachmentsStatus[ThisMenuSeq];

        BodyAttachsColMatRecord = CustomizationManagerScript.SelectedVehicleFile.BodyAttachsColoursStatus;

        if (!GotBodyAttachmentsMats)
            GetBodyAttachsColourMats();

        // The last vehicle's fitted part button was left highlighted on close.
        AttachmentButtons[InstalledPart].targetGraphic.color = disabledColour;

        // Falls back to part 0 when no entry is 2, and otherwise takes the first installed entry.
        // For example, statuses {1,0,2,0} give InstalledPart 2.
        InstalledPart = 0;
        NewSelection = 0;
        // 99 means nothing is drawn, so ShowAttachment treats any index as new and SetAttachment
        // skips hiding an earlier part.
        OldSelection = 99;
        for (int i = 0; i < TotalAttachments; i++)
        {
            if (ShowBuyInstall[i] == 2)
            {
                InstalledPart = i;
                NewSelection = InstalledPart;
                break;
            }
        }

        ShowAttachment(NewSelection);

        // Shows or hides the light menu buttons based on the installed part, not on the previewed
        // one.
        CheckInstalledAttachmentLights();

        FirstTimeWorkDone = true;
    }

    private void GetBodyAttachsColourMats()
    {
        BodyAttachmentsColoursMats = new Material[2][];

        // Picks this section's row from the EU or the USA material list to match the vehicles this
        // menu serves.
        if (MenuDesignedFor == OriginTypes.EU_Vehicles)
        {
            BodyAttachmentsColoursMats[0] = VariablesHolder.instance.EUBodyAttachmentsMatsList[ThisMenuSeq].ChromeMaterials;
            BodyAttachmentsColoursMats[1] = VariablesHolder.instance.EUBodyAttachmentsMatsList[ThisMenuSeq].BlackMaterials;
        }
        else if (MenuDesignedFor == OriginTypes.USA_Vehicles)
        {
            BodyAttachmentsColoursMats[0] = VariablesHolder.instance.USABodyAttachmentsMatsList[ThisMenuSeq].ChromeMaterials;
            BodyAttachmentsColoursMats[1] = VariablesHolder.instance.USABodyAttachmentsMatsList[ThisMenuSeq].BlackMaterials;
        }

        GotBodyAttachmentsMats = true;
    }

    private void OnEnable()
    {

    }

    private void OnDisable()
    {
        ClosingMenuWork();
    }

    /// <summary>
    /// Hides whatever is being previewed and restores the installed part, its button colour, its
    /// material and its buttons. Setting OldSelection stops the next ShowAttachment call from
    /// redrawing that same part.
    /// </summary>
    private void ClosingMenuWork()
    {
        AttachmentParts[NewSelection].SetActive(false);
        AttachmentButtons[NewSelection].targetGraphic.color = disabledColour;

        NewSelection = InstalledPart;
        AttachmentParts[NewSelection].SetActive(true);
        AttachmentButtons[NewSelection].targetGraphic.color = enabledColour;
        SetAttachmentColour();

        EnableDisableButtons(ShowBuyInstall[NewSelection]);

        OldSelection = NewSelection;
    }

    private void ShowAttachment(int Selected)
    {
        NewSelection = Selected;

        // Clicking the part already on show does nothing.
        if (NewSelection != OldSelection)
        {
            EnableDisableButtons(ShowBuyInstall[NewSelection]);

            SetAttachment();
            
            // Runs after SetAttachment because it changes the material on the part that was just
            // activated.
            SetAttachmentColour();
            
            OldSelection = NewSelection;
        }
    }

    private void SetAttachment()
    {
        if (OldSelection != 99)
        {
            AttachmentParts[OldSelection].SetActive(false);
            AttachmentButtons[OldSelection].targetGraphic.color = disabledColour;
        }

        AttachmentParts[NewSelection].SetActive(true);
        AttachmentButtons[NewSelection].targetGraphic.color = enabledColour;
    }

    private void SetAttachmentColour()
    {
        // Index 0 gets no colour options, so the colour buttons are hidden and its material is
        // left unchanged.
        if (NewSelection == 0)
        {
            BodyAttachsColMenuButtsObj.SetActive(false);
            return;
        }

        BodyAttachsColMenuButtsObj.SetActive(true);

        // Reapplies the recorded colour through ChangeCurrAttachmentColMat, which also writes the
        // same value back to the record.
        ChangeCurrAttachmentColMat(BodyAttachsColMatRecord[ThisMenuSeq][NewSelection]);
    }

    private void BuyAttachment()
    {
        int CurrPlayerCash = CustomizationManagerScript.PlayerStatusFile.playerCash;

        // Cash equal to the price is enough. When cash is short, only the reject menu opens and
        // nothing else changes.
        if (CurrPlayerCash < AttachmentPrices[NewSelection])
        {
            RejectPurchaseMenu.SetActive(true);
            return;
        }

        ShowBuyInstall[NewSelection] = 1;
        EnableDisableButtons(1);

        CurrPlayerCash -= AttachmentPrices[NewSelection];
        CustomizationManagerScript.PlayerStatusFile.playerCash = CurrPlayerCash;
        // "n0" adds the current culture's group separators, so 12500 shows as something like
        // "$12,500".
        PlayerCashText.text = "$" + CurrPlayerCash.ToString("n0");
    }

    private void InstallAttachment()
    {
        // Demotes the old installed part to bought before promoting the new one, which keeps a
        // single 2 in the section. Reinstalling the same part leaves it at 2.
        ShowBuyInstall[InstalledPart] = 1;

        InstalledPart = NewSelection;
        ShowBuyInstall[InstalledPart] = 2;

        AttachedSound.Play();

        EnableDisableButtons(2);

        CheckInstalledAttachmentLights();

        if (ThisMenuSeq == (int)AttachmentSectionType.Exhaust)
        {
            SetupExhaust();
        }
    }

    private void CheckInstalledAttachmentLights()
    {
        // Only these three sections have light menus, and the installed part's child count decides
        // which show. Any child shows the light button, and on DriveCabRoof two or more children
        // also show the beacon buttons.
        if (ThisMenuSeq == (int)AttachmentSectionType.Front || ThisMenuSeq == (int)AttachmentSectionType.DriveCabRoof || ThisMenuSeq == (int)AttachmentSectionType.SleepCabRoof)
        {
            int NoOfChildren = AttachmentParts[InstalledPart].transform.childCount;

            if (NoOfChildren > 0)
            {
                AttachmentLightMenuButtonObj.SetActive(true);

                if(ThisMenuSeq == (int)AttachmentSectionType.DriveCabRoof)
                {
                    if(NoOfChildren > 1)
                    {
                        BeaconLightsMenuButtonsObj.SetActive(true);
                        return;
                    }

                    BeaconLightsMenuButtonsObj.SetActive(false);
                }
            }
            else
            {
                AttachmentLightMenuButtonObj.SetActive(false);

                if (ThisMenuSeq == (int)AttachmentSectionType.DriveCabRoof)
                    BeaconLightsMenuButtonsObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 0 shows Buy with the price, 1 shows Install, and 2 hides both. Any other value leaves the
    /// buttons as they were.
    /// </summary>
    private void EnableDisableButtons(int ShowBuyInstallStatus)
    {
        if (ShowBuyInstallStatus == 0)
        {
            BuyButton.gameObject.SetActive(true);
            InstallButton.gameObject.SetActive(false);
            AttachmentPriceText.text = "$" + AttachmentPrices[NewSelection].ToString("n0");

            return;
        }

        if (ShowBuyInstallStatus == 1)
        {
            BuyButton.gameObject.SetActive(false);
            InstallButton.gameObject.SetActive(true);

            return;
        }

        if (ShowBuyInstallStatus == 2)
        {
            BuyButton.gameObject.SetActive(false);
            InstallButton.gameObject.SetActive(false);
        }
    }

    private void SetupExhaust()
    {
    }
}

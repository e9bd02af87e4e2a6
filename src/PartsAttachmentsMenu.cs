/*
 * Lets the player preview, buy, install and recolour the body attachments of one section of the
 * selected vehicle, with a status per part read from the vehicle file: 0 not owned, 1 owned, 2
 * installed. FirstTimeWork must run before the buttons are used. It resolves the section index
 * from AttachmentType, loads the status and colour records and the chrome and black materials,
 * then previews the installed part. Clicks go through ShowAttachment, which swaps the visible
 * part, the Buy or Install button and the colour choice, while BuyAttachment and InstallAttachment
 * change status and cash. Disabling the menu reverts the preview to the installed part.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PartsAttachmentsMenu : MonoBehaviour
{
	[SerializeField] private CustomizationSceneManager CustomizationManagerScript;

    private UnityEngine.Color32 enabledColour = new UnityEngine.Color32(45, 255, 00, 255);
    private UnityEngine.Color32 disabledColour = new UnityEngine.Color32(255, 255, 255, 255);

    public enum AttachmentSectionType
    {
        Front,
        Sides,
        WindScreen,
        DriveCabRoof,
        Exhaust,
        Hood,
        SleepCabRoof,
    }
    /// <summary>
    /// The section enum cast to int, Front 0 through SleepCabRoof 6; it indexes the status arrays,
    /// the colour record and the material lists.
    /// </summary>
    private int ThisMenuSeq;
    public AttachmentSectionType AttachmentType;

    public enum OriginTypes
	{
		EU_Vehicles,
		USA_Vehicles
	}
	public OriginTypes MenuDesignedFor;

    [SerializeField] private Button[] AttachmentButtons;
    [SerializeField] private Button BuyButton;
    [SerializeField] private Button InstallButton;
    [HideInInspector] public GameObject[] AttachmentParts;

    /// <summary>
    /// One status per attachment: 0 shows Buy with the price, 1 shows Install, and 2 marks the
    /// installed part and shows neither button.
    /// </summary>
    private int[] ShowBuyInstall;

    [SerializeField] private int[] AttachmentPrices;
    [SerializeField] private Text AttachmentPriceText;
    private int TotalAttachments;

    [SerializeField] private AudioSource AttachedSound;

    /// <summary>
    /// NewSelection is the part being previewed and OldSelection the part shown before it;
    /// ShowAttachment refreshes only when they differ.
    /// </summary>
    private int NewSelection, OldSelection;

    private int InstalledPart;
    [HideInInspector] public GameObject AttachmentLightMenuButtonObj;
    [HideInInspector] public GameObject BeaconLightsMenuButtonsObj;

    [SerializeField] private GameObject BodyAttachsColMenuButtsObj;
    [SerializeField] private Button[] BodyAttachsColoursButts;
    [SerializeField] private Outline[] BodyAttachsColButtsOutlines;
    private int CurrBodyAttachColourIndex;
    /// <summary>
    /// Indexed [colour][part]: row 0 holds chrome materials and row 1 black, so colour button i
    /// picks row i.
    /// </summary>
    private Material[][] BodyAttachmentsColoursMats;

    private int[][] BodyAttachsColMatRecord;

    [SerializeField] private GameObject RejectPurchaseMenu;
	[SerializeField] private Text PlayerCashText;

    private bool FirstTimeWorkDone, GotBodyAttachmentsMats;
    
	private void Awake()
	{
        
	}
    private void Start()
    {
        // FirstTimeWork is public and guarded by this flag, so it may already have run from
        // elsewhere before Start.
        if(FirstTimeWorkDone == false)
        {
            FirstTimeWork();
        }

		int TotalBodyAttachsColoursButts = BodyAttachsColoursButts.Length;
        for(int i = 0; i < TotalBodyAttachsColoursButts; i++)
        {
			int NewIndex = i;
			BodyAttachsColoursButts[i].onClick.AddListener(delegate { ChangeCurrAttachmentColMat(NewIndex); });
        }

		// TotalAttachments is set in FirstTimeWork, which the guard above has run by this point.
		for (int i = 0; i < TotalAttachments; i++)
        {
            int NewIndex = i;
            AttachmentButtons[i].onClick.AddListener(delegate { ShowAttachment(NewIndex); });
        }
        BuyButton.onClick.AddListener(BuyAttachment);
        InstallButton.onClick.AddListener(InstallAttachment);
    }
	private void ChangeCurrAttachmentColMat(int NewColMatIndex)
    {
		BodyAttachsColButtsOutlines[CurrBodyAttachColourIndex].enabled = false;

		CurrBodyAttachColourIndex = NewColMatIndex;
		AttachmentParts[NewSelection].GetComponent<Renderer>().material = BodyAttachmentsColoursMats[NewColMatIndex][NewSelection];
        // Stores the colour per section and part, so SetAttachmentColour restores it when that
        // part is previewed again.
        BodyAttachsColMatRecord[ThisMenuSeq][NewSelection] = NewColMatIndex;

		BodyAttachsColButtsOutlines[CurrBodyAttachColourIndex].enabled = true;
	}
    public void FirstTimeWork()
    {
		TotalAttachments = AttachmentButtons.Length;
		ThisMenuSeq = (int)AttachmentType;

		ShowBuyInstall = CustomizationManagerScript.SelectedVehicleFile.BodyAttachmentsStatus[ThisMenuSeq];
        BodyAttachsColMatRecord = CustomizationManagerScript.SelectedVehicleFile.BodyAttachsColoursStatus;

        if (GotBodyAttachmentsMats== false)
        {
            GetBodyAttachsColourMats();
        }
        
        for (int i = 0; i < TotalAttachments; i++)
        {
            // Takes the first part with status 2. For example, if index 3 is installed,
            // NewSelection becomes 3 and OldSelection 0, so ShowAttachment hides part 0 and shows
            // part 3. If no part has status 2, both keep their prior values and the preview is not
            // refreshed.
            if (ShowBuyInstall[i] == 2)
            {
                InstalledPart = i;
                NewSelection = InstalledPart;
                OldSelection = 0;
                break;
            }
        }

        ShowAttachment(NewSelection);
        CheckInstalledAttachmentLights();

        FirstTimeWorkDone = true;
	}
    private void GetBodyAttachsColourMats()
    {
        BodyAttachmentsColoursMats = new Material[2][];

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
    private void ClosingMenuWork()
	{
		// Hides whatever part was being previewed and restores the installed part and its button
		// state, then syncs OldSelection so the next ShowAttachment compares against what is
		// visible.
		AttachmentParts[NewSelection].SetActive(false);
		AttachmentButtons[NewSelection].targetGraphic.color = disabledColour;

		NewSelection = InstalledPart;
        AttachmentParts[NewSelection].SetActive(true);
        AttachmentButtons[NewSelection].targetGraphic.color = enabledColour;

		EnableDisableButtons(ShowBuyInstall[NewSelection]);

        OldSelection = NewSelection;
    }
	void ShowAttachment(int Selected)
    {
        NewSelection = Selected;
        
        // Clicking the part already shown does nothing, and its colour is not reapplied.
        if(NewSelection != OldSelection)
        {
            EnableDisableButtons(ShowBuyInstall[NewSelection]);
            SetAttachment();
            SetAttachmentColour();
          
            OldSelection = NewSelection;
        }
    }
	private void SetAttachment()
	{
		AttachmentParts[OldSelection].SetActive(false);
		AttachmentButtons[OldSelection].targetGraphic.color = disabledColour;

		AttachmentParts[NewSelection].SetActive(true);
		AttachmentButtons[NewSelection].targetGraphic.color = enabledColour;
	}
	private void SetAttachmentColour()
	{
		// Part 0 gets no colour buttons; any other part reapplies its recorded colour index, which
		// also moves the outline.
		if(NewSelection == 0)
        {
			BodyAttachsColMenuButtsObj.SetActive(false);
		}
		else
        {
			BodyAttachsColMenuButtsObj.SetActive(true);
            ChangeCurrAttachmentColMat(BodyAttachsColMatRecord[ThisMenuSeq][NewSelection]);
		}
	}
	void BuyAttachment()
	{
		int PlayerCash = CustomizationManagerScript.PlayerStatusFile.playerCash;

		// For example, 8000 cash against a 12500 price opens the reject menu and changes nothing
		// else.
		if (PlayerCash < AttachmentPrices[NewSelection])
		{
			RejectPurchaseMenu.SetActive(true);
		}
		else
		{
			ShowBuyInstall[NewSelection] = 1;
			EnableDisableButtons(1);

			// The n0 format adds group separators with no decimals, so 12500 left over reads as
			// $12,500 in an English culture.
			PlayerCash -= AttachmentPrices[NewSelection];
		    CustomizationManagerScript.PlayerStatusFile.playerCash = PlayerCash;
			PlayerCashText.text = "$" + PlayerCash.ToString("n0");
		}
	}

    void InstallAttachment()
    {
        // Demotes the previously installed part to owned before promoting the new one, so only one
        // entry holds 2.
        ShowBuyInstall[InstalledPart] = 1;
        InstalledPart = NewSelection;
        ShowBuyInstall[InstalledPart] = 2;
        AttachedSound.Play();
        EnableDisableButtons(2);

		// Checked again because the light buttons depend on the children of the newly installed
		// part.
		CheckInstalledAttachmentLights();

        if(ThisMenuSeq == (int)AttachmentSectionType.Exhaust)
        {
            SetupExhaust();
        }
    }
    void CheckInstalledAttachmentLights()
	{
        // Only the Front, DriveCabRoof and SleepCabRoof sections have light buttons, decided by
        // the installed part's child count. A drive cab roof part with 2 children shows both the
        // light and beacon buttons; with 1 child, only the light button.
        if(ThisMenuSeq == (int)AttachmentSectionType.Front || ThisMenuSeq == (int)AttachmentSectionType.DriveCabRoof || ThisMenuSeq == (int)AttachmentSectionType.SleepCabRoof)
        {
            int InstalledAttachLightsCount = AttachmentParts[InstalledPart].transform.childCount;

            if(InstalledAttachLightsCount > 0 )
            {
                AttachmentLightMenuButtonObj.SetActive(true);

                if(ThisMenuSeq == (int)AttachmentSectionType.DriveCabRoof)
                {
                    if (InstalledAttachLightsCount > 1)
                    {
                        BeaconLightsMenuButtonsObj.SetActive(true);
                    }
                    else
                    {
                        BeaconLightsMenuButtonsObj.SetActive(false);
                    }
                }
            }
            else
            {
                AttachmentLightMenuButtonObj.SetActive(false);

                if (ThisMenuSeq == (int)AttachmentSectionType.DriveCabRoof)
                {
                    BeaconLightsMenuButtonsObj.SetActive(false);
                }
            }
        }
	}
	void EnableDisableButtons(int ShowBuyInstallStatus)
    {
        if (ShowBuyInstallStatus == 0)
        {
            BuyButton.gameObject.SetActive(true);
            InstallButton.gameObject.SetActive(false);
            // Only the not-owned state updates the price text; the other states leave the old text
            // in place while Buy is hidden.
            AttachmentPriceText.text = "$" + AttachmentPrices[NewSelection].ToString("n0");
        }
        else if (ShowBuyInstallStatus == 1)
        {
            BuyButton.gameObject.SetActive(false);
            InstallButton.gameObject.SetActive(true);
        }
        else if (ShowBuyInstallStatus == 2)
        {
            BuyButton.gameObject.SetActive(false);
            InstallButton.gameObject.SetActive(false);
        }
    }
    void SetupExhaust()
	{
		// Not required. 
	}
}

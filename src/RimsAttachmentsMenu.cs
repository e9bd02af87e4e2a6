/*
 * Runs the rim shop menu. Each rim set is a group of objects switched together, each set after set
 * 0 has a tintable material, and the vehicle's status array marks each set as 0 not bought, 1
 * bought or 2 fitted. On enable the fitted set is found and shown, with OldSelection set to 99 to
 * mean no previous set. Attachment buttons preview other sets through ShowAttachment, which swaps
 * parts, highlights buttons and reapplies the set's stored colour. Buy and Install edit the shared
 * status array and cash, and on disable the preview returns to the fitted set.
 */
using UnityEngine;
using UnityEngine.UI;


public class RimsAttachmentsMenu : MonoBehaviour {

    [SerializeField]
    private CustomizationSceneManager CustomizationManagerScript;

    [SerializeField]
    private Button[] AttachmentButtons;
    [SerializeField]
    private Button BuyButton;
    [SerializeField]
    private Button InstallButton;
    [SerializeField]
    private int[] AttachmentPrices;
    [SerializeField]
    private Text AttachmentPriceText;

    /// <summary>
    /// Row i holds every object of rim set i, and all of them are toggled together.
    /// </summary>
    [HideInInspector]
    public GameObject[][] AttachmentParts; //Different Rims and each Rims can have multiple parts. Like body colour sections, rim and tire etc

    private int[] ShowBuyInstall;//0== show Buy as Not Bought, 1== show Install, 2==already bought and installed 
    private int TotalAttachments;
    [SerializeField]
    private AudioSource AttachedSound;

    private int NewSelection;
    private int OldSelection;
    private int AlreadyInstalledPart;

    [SerializeField]
    private GameObject RimsSetsColMenuButtsObj;
    [SerializeField]
    private Button[] RimsSetsColoursButts;
    [SerializeField]
    private Outline[] RimsSetsColButtsOutlines;

    /// <summary>
    /// Index of the colour button whose outline is currently on.
    /// </summary>
    private int CurrRimsSetColourIndex; //To access material from 2d array each wheel materials

    /// <summary>
    /// Indexed by rim set; ChangeRimsSetColour sets the colour of the NewSelection entry.
    /// </summary>
    [HideInInspector]
    public Material[] RimsSetsColoursMats; //Mats for individual rims

    private Color32[] RimsSetsColours;




    /// <summary>
    /// Holds each set's chosen colour index, taken from the vehicle file so that choices are stored
    /// there.
    /// </summary>
    private int[] RimSetsColourRecord;



    private Color32 enabledColour = new Color32(45, 255, 0, 255);
    private Color32 disabledColour = new Color32(255, 255, 255, 255);


    [SerializeField]
    private GameObject RejectPurchaseMenu;
    [SerializeField]
    private Text PlayerCashText;






    private void Awake()
    {
        TotalAttachments = AttachmentButtons.Length;
        // The colour buttons index into NormalColours, so it needs at least as many entries as
        // RimsSetsColoursButts.
        RimsSetsColours = VariablesHolder.instance.NormalColours;
    }

    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < RimsSetsColoursButts.Length; ++i) {
            int NewIndex = i;
            RimsSetsColoursButts[i].onClick.AddListener(() => { ChangeRimsSetColour(NewIndex); });
            // Each colour button is tinted with the colour it applies.
            RimsSetsColoursButts[i].targetGraphic.color = RimsSetsColours[i];
        }



        for (int i = 0; i < TotalAttachments; ++i)
        {
            int NewIndex = i;
            AttachmentButtons[i].onClick.AddListener(() => { ShowAttachment(NewIndex); });
        }

        BuyButton.onClick.AddListener(BuyAttachment);
        InstallButton.onClick.AddListener(InstallAttachment);
    }




    /// <summary>
    /// Example: with set 2 previewed and outline 0 lit, choosing 4 turns outline 0 off, tints
    /// RimsSetsColoursMats[2] with NormalColours[4], stores 4 for set 2 and lights outline 4.
    /// Setting Material.color changes that material for every renderer that uses it.
    /// </summary>
    void ChangeRimsSetColour(int NewColourIndex) {

        RimsSetsColButtsOutlines[CurrRimsSetColourIndex].enabled = false;

        CurrRimsSetColourIndex = NewColourIndex;

        RimsSetsColoursMats[NewSelection].color = RimsSetsColours[NewColourIndex];

        RimSetsColourRecord[NewSelection] = NewColourIndex;

        RimsSetsColButtsOutlines[CurrRimsSetColourIndex].enabled = true;
    }




    void FirstTimeWork()
    {
        // OldSelection is set to 99 only when a fitted set is found. The following ShowAttachment
        // then skips hiding a previous set and always runs. If no entry is 2, both indices keep
        // their previous values.
        for (int i = 0; i < TotalAttachments; i++)
        {
            if (ShowBuyInstall[i] == 2)
            {
                AlreadyInstalledPart = i;
                NewSelection = AlreadyInstalledPart;
                OldSelection = 99;
                break;
            }
        }

        ShowAttachment(NewSelection);
    }


    void OnEnable()
    {
        // Re-read on every enable to follow the selected vehicle. It is a reference to the file's
        // array, so Buy and Install edit that data directly.
        ShowBuyInstall = CustomizationManagerScript.SelectedVehicleFile.RimsAttachmentsStatus;

        RimSetsColourRecord = CustomizationManagerScript.SelectedVehicleFile.RimsAttachsColoursStatus;

        // The last vehicle's fitted rim button was left highlighted on close.
        AttachmentButtons[AlreadyInstalledPart].targetGraphic.color = disabledColour;
        FirstTimeWork();
    }

    void OnDisable()
    {
        ClosingMenuWork();
    }

    /// <summary>
    /// Hides the previewed set and shows the fitted set directly rather than through
    /// ShowAttachment, skipping null or destroyed entries. It then leaves OldSelection equal to the
    /// fitted set.
    /// </summary>
    void ClosingMenuWork()
    {
        foreach (var item in AttachmentParts[NewSelection])
        {
            if (item) {
                item.SetActive(false);
            }
            
        }


        AttachmentButtons[NewSelection].targetGraphic.color = disabledColour;



        NewSelection = AlreadyInstalledPart;

        foreach (var item in AttachmentParts[NewSelection])
        {
            if (item)
            {
                item.SetActive(true);
            }
        }

        AttachmentButtons[NewSelection].targetGraphic.color = enabledColour;



        EnableDisableButtons(ShowBuyInstall[NewSelection]);

        OldSelection = NewSelection;
    }







    void ShowAttachment(int Selected)
    {
        NewSelection = Selected;

        // Choosing the set already shown does nothing. SetAttachment reads OldSelection, so
        // OldSelection is only overwritten after it.
        if (NewSelection != OldSelection)
        {
            EnableDisableButtons(ShowBuyInstall[NewSelection]);


            SetAttachment();
            SetAttachmentColour();


            OldSelection = NewSelection;
        }

    }


    void SetAttachment() {

        if (OldSelection != 99)/*Since initial Old Selection is 99, so can't disable other attachment screenshot when coming first time, so check if(OldSelection != 99);*/ {
            foreach (var item in AttachmentParts[OldSelection])
            {
                item.SetActive(false);
            }


            AttachmentButtons[OldSelection].targetGraphic.color = disabledColour;
        }

        /* Now make the current attachment enable and disable the other parts before that */
        foreach (var item in AttachmentParts[NewSelection])
        {
            item.SetActive(true);
        }

        AttachmentButtons[NewSelection].targetGraphic.color = enabledColour;
    }



    /// <summary>
    /// Set 0 gets no colour menu. Any other set reapplies its recorded colour through
    /// ChangeRimsSetColour, which also moves the outline.
    /// </summary>
    void SetAttachmentColour() {

        if (NewSelection == 0)
        {
            RimsSetsColMenuButtsObj.SetActive(false);
        }
        else {
            RimsSetsColMenuButtsObj.SetActive(true);

            ChangeRimsSetColour(RimSetsColourRecord[NewSelection]);
        }
    }






    /// <summary>
    /// Deducts the previewed set's price when cash is at least that price and marks the set 1. For
    /// example, cash 800 and price 800 leave "$0". Otherwise only the reject menu opens.
    /// </summary>
    void BuyAttachment()
    {
        int TempCash = CustomizationManagerScript.PlayerStatusFile.playerCash;

        if (TempCash >= AttachmentPrices[NewSelection])
        {
            ShowBuyInstall[NewSelection] = 1;
            EnableDisableButtons(1);



            TempCash -= AttachmentPrices[NewSelection];
            CustomizationManagerScript.PlayerStatusFile.playerCash = TempCash;
            PlayerCashText.text = "$" + TempCash.ToString("n0");
        }
        else
        {
            RejectPurchaseMenu.SetActive(true);
        }
    }

    void InstallAttachment()
    {
        // The old fitted set is demoted before the new one is written as 2, so re-installing the
        // fitted set leaves it at 2.
        ShowBuyInstall[AlreadyInstalledPart] = 1;

        AlreadyInstalledPart = NewSelection;


        ShowBuyInstall[AlreadyInstalledPart] = 2;


        AttachedSound.Play();


        EnableDisableButtons(2);
    }

    /// <summary>
    /// Status 0 also refreshes the price label; values other than 0, 1 and 2 leave the buttons
    /// unchanged.
    /// </summary>
    void EnableDisableButtons(int ShowBuyInstallStatus)
    {

        if (ShowBuyInstallStatus == 0)/* To show Buy button, if not already bought */
        {
            BuyButton.gameObject.SetActive(true);
            InstallButton.gameObject.SetActive(false);

            AttachmentPriceText.text = "$" + AttachmentPrices[NewSelection].ToString("n0");
        }
        else if (ShowBuyInstallStatus == 1) /* To show Install Button as already bought, but still not installed */
        {
            BuyButton.gameObject.SetActive(false);

            InstallButton.gameObject.SetActive(true);
        }
        else if (ShowBuyInstallStatus == 2) /* To hide both buttons, if already bought and installed */
        {
            BuyButton.gameObject.SetActive(false);
            InstallButton.gameObject.SetActive(false);
        }
    }


}

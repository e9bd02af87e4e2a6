/*
 * Drives one interior-attachment shop menu, either for steering wheels (switching which wheel
 * object is active and its colour material) or for dashboards (swapping the dashboard material's
 * texture). On enable it reads the selected vehicle's status row, where each part is 0 not bought,
 * 1 bought or 2 fitted, and previews the fitted part. Attachment buttons then preview other parts,
 * and Buy and Install write into that same array and into player cash. SelectedAttachmentWork is
 * the shared step that hides the previous preview, shows the new one and records OldSelection; on
 * disable the preview falls back to the fitted part.
 */
using UnityEngine;
using UnityEngine.UI;


public class InteriorAttachmentsMenu : MonoBehaviour {

    //0==Steering Wheel Attachment, 1== DashBoard Attachment
    public enum AttachmentType { SteeringWheelAttachment, DashBoardAttachment };



    /// <summary>
    /// Index into the vehicle file's InteriorAttachmentsStatus that picks the row this menu reads
    /// and writes.
    /// </summary>
    [SerializeField]
    private int ThisMenuSeq;

    [SerializeField]
    private CustomizationSceneManager CustomizationManagerScript;

    public AttachmentType InteriorAttachmentType;

    /// <summary>
    /// Indexed in parallel with AttachmentButtons; only the steering-wheel type uses it.
    /// </summary>
    [HideInInspector]
    public GameObject[] SteerWheelAttachments;

    [HideInInspector]
    public Texture[] DashBoardAttachments;

    /// <summary>
    /// Its mainTexture is replaced by the selected DashBoardAttachments entry, so the change shows
    /// on whatever renderers use this material.
    /// </summary>
    [HideInInspector]
    public Material DashBoardMat;

    
    [SerializeField]
    private Button[] AttachmentButtons;
    [SerializeField]
    private Button BuyButton;
    [SerializeField]
    private Button InstallButton;
    /// <summary>
    /// Indexed by selection for both the price label and the cash check, so it needs an entry for
    /// every attachment button.
    /// </summary>
    [SerializeField]
    private int[] AttachmentPrices;
    [SerializeField]
    private Text AttachmentPriceText;

    /// <summary>
    /// Green marks the previewed part's button; white marks every other button.
    /// </summary>
    private Color32 enabledColour = new Color32(45,255,0,255);
    private Color32 disabledColour = new Color32(255, 255, 255,255); 
    private int TotalAttachments;

    /// <summary>
    /// This is a reference to the vehicle file's row, so writes here change that file's data
    /// directly.
    /// </summary>
    private int[] ShowBuyInstall;//0== show Buy as Not Bought, 1== show Install, 2==already bought and installed 
    /// <summary>
    /// NewSelection is the part being previewed, and OldSelection is the part shown before it,
    /// which gets switched off.
    /// </summary>
    private int NewSelection;
    private int OldSelection;
    /// <summary>
    /// The part marked 2; the menu returns to it on close.
    /// </summary>
    private int AlreadyInstalledPart;

    [Space(10)]
    [Header("Assign Below Only If Its SteerWheel Attachments Menu")]
    [SerializeField]
    private GameObject SteerWheelColMenuButtsObj;
    [SerializeField]
    private Button[] SteerWheelColMatButts;
    [SerializeField]
    private Outline[] SteerWheelColMatButtsOutlines;

    /// <summary>
    /// ChangeSteerWheelColMat turns off the outline at this index before lighting the new one.
    /// </summary>
    private int SteerWheelColMatIndex; //To access material from 2d array each wheel materials

    private Material[][] SteerWheelColoursMats; //Mats for individual steer wheels

    /// <summary>
    /// Holds each wheel's chosen colour index, taken from the vehicle file so that choices are
    /// stored there.
    /// </summary>
    private int[] SteerWheelsColourRecord;

    [SerializeField]
    private AudioSource AttachedSound;

    [SerializeField]
    private GameObject RejectPurchaseMenu;
    [SerializeField]
    private Text PlayerCashText;




    private void Awake()
    {
        // The button count sets how many wheels and material rows are expected.
        TotalAttachments = AttachmentButtons.Length;

        if (InteriorAttachmentType == AttachmentType.SteeringWheelAttachment) {
            // Row i holds wheel i's colour materials, so VariablesHolder must supply at least
            // TotalAttachments rows.
            SteerWheelColoursMats = new Material[TotalAttachments][];
            for (int i = 0; i < TotalAttachments; i++)
            {
                SteerWheelColoursMats[i] = VariablesHolder.instance.SteeringWheelMaterials[i].EachWheelsColMats;
            }
        }
    }


    // Start is called before the first frame update
    void Start() {

        if (InteriorAttachmentType == AttachmentType.SteeringWheelAttachment) {
            for (int i = 0; i < SteerWheelColMatButts.Length; ++i) {
                // Copying i into a local gives each closure its own index; capturing the loop
                // variable would give every listener the final value.
                int NewIndex = i;
                SteerWheelColMatButts[i].onClick.AddListener(() => { ChangeSteerWheelColMat(NewIndex); });
            } 
        }


            for (int i = 0; i < TotalAttachments; ++i) {
                int NewIndex = i;
                AttachmentButtons[i].onClick.AddListener(() => { ShowAttachment(NewIndex); });
            }

        BuyButton.onClick.AddListener(BuyAttachment);
        InstallButton.onClick.AddListener(InstallAttachment);
    }




    /// <summary>
    /// Applies colour material NewColMatIndex to the previewed wheel, records it and moves the
    /// outline. Example: with wheel 2 previewed and outline 1 lit, choosing 3 turns outline 1 off,
    /// puts SteerWheelColoursMats[2][3] on wheel 2, stores 3 at index 2 and lights outline 3.
    /// </summary>
    void ChangeSteerWheelColMat(int NewColMatIndex) {

        SteerWheelColMatButtsOutlines[SteerWheelColMatIndex].enabled = false;

        SteerWheelColMatIndex = NewColMatIndex;

        SteerWheelAttachments[NewSelection].GetComponent<Renderer>().material = SteerWheelColoursMats[NewSelection][NewColMatIndex];
        SteerWheelsColourRecord[NewSelection] = NewColMatIndex;

        SteerWheelColMatButtsOutlines[SteerWheelColMatIndex].enabled = true;
    }



    /// <summary>
    /// Starts the preview on the part marked 2 (fitted). If none is marked, selection stays 0.
    /// The buttons are set even when the fitted part is the one already shown.
    /// </summary>
    void FirstTimeWork() {
        // The first entry marked 2 wins; if none is marked, NewSelection keeps its previous value.
        for (int i = 0; i < TotalAttachments; i++) {
            if (ShowBuyInstall[i] == 2) {
                AlreadyInstalledPart = i;
                NewSelection = AlreadyInstalledPart;
                break;
            }
        }

        EnableDisableButtons(ShowBuyInstall[NewSelection]);
        SelectedAttachmentWork();
    }




    /// <summary>
    /// Status arrays and the fitted part are re-read on every enable, so a different selected
    /// vehicle is picked up when the menu opens again.
    /// </summary>
    void OnEnable() {
        ShowBuyInstall = CustomizationManagerScript.SelectedVehicleFile.InteriorAttachmentsStatus[ThisMenuSeq];

        SteerWheelsColourRecord = CustomizationManagerScript.SelectedVehicleFile.SteerWheelColoursStatus;

        // Awake has already run by now, so the steering-wheel material table exists before the
        // preview needs it.
        FirstTimeWork();
    }

    void OnDisable()
    {
        ClosingMenuWork();
    }



    /// <summary>
    /// Reselects the fitted part so that leaving the menu never leaves an unfitted preview on show.
    /// It skips ShowAttachment's equality check, so the preview is redone even when the fitted part
    /// is already shown.
    /// </summary>
    void ClosingMenuWork() {
        NewSelection = AlreadyInstalledPart;

        SelectedAttachmentWork();

        EnableDisableButtons(ShowBuyInstall[NewSelection]);
    }

    /// <summary>
    /// Clicking the part already shown does nothing; otherwise the buttons follow the part's status
    /// and the preview switches.
    /// </summary>
    void ShowAttachment(int Selected) {
        NewSelection = Selected;

        if (NewSelection != OldSelection)
        {
            EnableDisableButtons(ShowBuyInstall[NewSelection]);
            SelectedAttachmentWork();
        }
    }





    /// <summary>
    /// Deducts the previewed part's price when cash is at least that price and marks the part 1.
    /// Example: cash 5000 and price 1200 leave 3800, shown with group separators such as "$3,800".
    /// With too little cash, only the reject menu opens.
    /// </summary>
    void BuyAttachment() {
        int TempCash = CustomizationManagerScript.PlayerStatusFile.playerCash;

        if (TempCash >= AttachmentPrices[NewSelection])
        {
            ShowBuyInstall[NewSelection] = 1;
            EnableDisableButtons(1);



            TempCash -= AttachmentPrices[NewSelection];
            CustomizationManagerScript.PlayerStatusFile.playerCash = TempCash;
            PlayerCashText.text = "$" + TempCash.ToString("n0");
        }
        else {
            RejectPurchaseMenu.SetActive(true);
        }
    }

    /// <summary>
    /// Order matters: the old part is demoted before the new one is marked 2.
    /// </summary>
    void InstallAttachment() {
        // If the previewed part is already the fitted one, the first write sets it to 1 and the
        // second write restores it to 2.
        EnableDisableButtons(2);

        ShowBuyInstall[AlreadyInstalledPart] = 1;
        ShowBuyInstall[NewSelection] = 2;

        AlreadyInstalledPart = NewSelection;

        AttachedSound.Play();
    }

    /// <summary>
    /// Status 0 shows Buy and refreshes the price, 1 shows Install and 2 hides both. Any other
    /// value leaves the buttons unchanged.
    /// </summary>
    void EnableDisableButtons(int ShowBuyInstallStatus) {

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






    /// <summary>
    /// Hides the OldSelection preview, shows NewSelection and then saves it as OldSelection, so
    /// each call must follow a change to NewSelection.
    /// </summary>
    void SelectedAttachmentWork() {
        if (InteriorAttachmentType == AttachmentType.SteeringWheelAttachment) {
            SteerWheelAttachments[OldSelection].SetActive(false);
            AttachmentButtons[OldSelection].targetGraphic.color = disabledColour;
        }



        if (InteriorAttachmentType == AttachmentType.SteeringWheelAttachment)
        {
            SteerWheelAttachments[NewSelection].SetActive(true);
            AttachmentButtons[NewSelection].targetGraphic.color = enabledColour;

            // Wheel 0 gets no colour menu. Any other wheel reapplies its stored colour, which also
            // moves the outline.
            if (NewSelection == 0)
            {
                SteerWheelColMenuButtsObj.SetActive(false);
            }
            else
            {
                SteerWheelColMenuButtsObj.SetActive(true);

                ChangeSteerWheelColMat(SteerWheelsColourRecord[NewSelection]);
            }
        }
        else if (InteriorAttachmentType == AttachmentType.DashBoardAttachment) {
            // Dashboards have no separate objects to hide, so only the texture is swapped.
            DashBoardMat.mainTexture = DashBoardAttachments[NewSelection];


            // An OldSelection of 99 is treated as meaning there was no previous button to reset.
            if (OldSelection != 99)
            {
                AttachmentButtons[OldSelection].targetGraphic.color = disabledColour;
            }


            AttachmentButtons[NewSelection].targetGraphic.color = enabledColour;
        }

        // Recording the shown part here lets the next call switch it off.
        OldSelection = NewSelection;
    }


    
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tyre picker for one vehicle. Each tyre set has a status in the vehicle record's
/// VehicleTyresStatus: 0 not bought, 1 bought, 2 fitted. Only one entry is meant to be 2 at a time.
/// </summary>
public class TyresAttachmentsMenu : MonoBehaviour
{
    //Attached to: TyresAttachsMenu
    // __________________________________________________________________________________________
    #region "Variables"
    [SerializeField] CustomizationSceneManager CustomizationManagerScript;
    /// <summary>
    /// Set by PartsManager.OnEnable, so it must be assigned before this menu's OnEnable runs or
    /// ClosingMenuWork will meet a null material.
    /// </summary>
    [HideInInspector] public Material VehicleTyreMaterial;//Reference of the tires material

    [SerializeField] Button[] TyresButtons;//Tyres Attachments Buttons
    [SerializeField] Button BuyButton, InstallButton;//Buy and Install Buttons   

    [SerializeField] Texture[] VehicleTyresSetsTextures;//Attackments Textures

    /// <summary>
    /// Points at the same array as the vehicle record, not a copy, so buying and fitting here write
    /// straight into the saved status.
    /// </summary>
    int[] ShowBuyInstall;//0,1,2

    /// <summary>
    /// Indexed in step with TyresButtons and VehicleTyresSetsTextures; all three must have the same
    /// length and order.
    /// </summary>
    [SerializeField] int[] TyresPrices;//Items Prices
    [SerializeField] Text TyresPriceText;//Texts to show items Prices

    int TotalAttachments;//Total Attachments Counts

    [SerializeField] AudioSource AttachedSound;//Attachment attached sound source

    //Variables to check Attachments for selection and in Install
    int NewSelection, OldSelection;
    /// <summary>
    /// 99 means no tyre set is fitted; any real index must stay below 99 for this marker to work.
    /// </summary>
    int AlreadyInstalledPart;

    [SerializeField] GameObject RejectPurchaseMenu;

    #endregion
    // __________________________________________________________________________________________
    #region "Awake"


    private void Awake()
    {
        // The button count drives every loop, so an empty TyresButtons array leaves FirstTimeWork
        // with nothing to show.
        TotalAttachments = TyresButtons.Length;
    }//ENDAW
    #endregion
    // __________________________________________________________________________________________
    #region "Start"

    void Start()
    {
        //Add Listeners to Buttons
        for (int loop = 0; loop < TotalAttachments; loop++)
        {
            // Copy of the loop index so each listener keeps its own value rather than the loop's
            // last value.
            int NewIndex = loop;
            TyresButtons[loop].onClick.AddListener(() => { ShowAttachment(NewIndex); });
        }//forloop

        BuyButton.onClick.AddListener(BuyAttachment);
        InstallButton.onClick.AddListener(InstallAttachment);

    }//Start
    #endregion
    // __________________________________________________________________________________________
    #region "Working"

    void FirstTimeWork()
    {
        for (int loop = 0; loop < TotalAttachments; loop++)
        {
            if (ShowBuyInstall[loop] == 2)//if item is installed
            {
                AlreadyInstalledPart = loop;
                NewSelection = AlreadyInstalledPart;
                OldSelection = 99;

                ShowAttachment(NewSelection);

                break;
            }//breaker

            else if (loop == TotalAttachments - 1)// if not installed.. we show first one
            {
                NewSelection = 0;
                OldSelection = 99;
                AlreadyInstalledPart = 99;

                ShowAttachment(NewSelection);//Startup attachment
            }//Ifnon equipped
        }//forloop
    }//FunRefresh


    private void OnEnable()//we enable menu
    {
        // Re-read on every enable so the menu follows whichever vehicle is selected now.
        ShowBuyInstall = CustomizationManagerScript.SelectedVehicleFile.VehicleTyresStatus;

        FirstTimeWork();
    }//Enable

    private void OnDisable()//when you close menu
    {
        ClosingMenuWork();//All work that needs to be done after you close the Parts Menu
    }//ondisable

    /// <summary>
    /// Undoes preview-only changes. The tyre material goes back to the fitted set, or to set 0 when
    /// none is fitted, so a previewed but unfitted texture is not left on the truck.
    /// </summary>
    void ClosingMenuWork()//All work that needs to be done after you close the Parts Menu
    {
        //if any attachment is installed then we keep it for the future selections ... otherwise we return it to default 1st one
        if (AlreadyInstalledPart != 99)
        {
            NewSelection = AlreadyInstalledPart;
            OldSelection = NewSelection;
        }//If
        else if (AlreadyInstalledPart == 99)
        {
            NewSelection = 0;
            OldSelection = NewSelection;
        }//else

        //Set Old material's Texture to the New selection
        VehicleTyreMaterial.mainTexture = VehicleTyresSetsTextures[NewSelection];

        //Make Buttons respective to the item you are showing
        EnableDisableButtons(ShowBuyInstall[NewSelection]);

    }//ClosingFun


    /// <summary>
    /// Skips work when the same button is pressed twice in a row; both the buttons and the texture
    /// follow the new index.
    /// </summary>
    void ShowAttachment(int Selected)//Show the selded attachment
    {
        NewSelection = Selected;//saving selection

        if (NewSelection != OldSelection)
        {
            //Make Buttons respective to the item you are showing
            EnableDisableButtons(ShowBuyInstall[NewSelection]);


            VehicleTyreMaterial.mainTexture = VehicleTyresSetsTextures[NewSelection];//Set texture to the new selection

            OldSelection = NewSelection;
        }//if diffrent
    }//Show

    /// <summary>
    /// Cash is checked against the price of the set now shown. If it falls short, the reject menu
    /// opens and nothing is changed. For example, cash 5000 and price 3000 leaves 2000.
    /// </summary>
    void BuyAttachment()//Attachment Buy button working
    {
        int PlayerCash = CustomizationManagerScript.PlayerStatusFile.playerCash;//Player current cash value

        if (PlayerCash < TyresPrices[NewSelection])//if player doesn't have enough money
        {
            RejectPurchaseMenu.SetActive(true);   //player doesn't have money   
            return;           
        }//if player has no money

        // Marks the set as bought before taking the cash; both writes go to shared records.
        ShowBuyInstall[NewSelection] = 1; //Buy Part 

        EnableDisableButtons(1); //EnableDisable the buttons accordingly 

        PlayerCash -= TyresPrices[NewSelection]; //reduce amount equal to the attachment price now in account
        CustomizationManagerScript.PlayerStatusFile.playerCash = PlayerCash;//save final cash value to script

    }//EndFun

    /// <summary>
    /// Fits the shown set. The set that was fitted before drops back to 1 (bought), keeping a
    /// single fitted entry.
    /// </summary>
    void InstallAttachment()//Attachment Install button working
    {
        EnableDisableButtons(2); //Set buttons variable accordingly

        ShowBuyInstall[NewSelection] = 2;//Set install value

        if (AlreadyInstalledPart != 99)//if any other part was already installed so deselect it
            ShowBuyInstall[AlreadyInstalledPart] = 1;//deselect other item

        AlreadyInstalledPart = NewSelection;//Equip this new part
        AttachedSound.Play();//Attachment attaching sound source
    }//EndFun


    /// <summary>
    /// Maps a status to the visible buttons and price. Any value other than 0, 1 or 2 leaves the
    /// buttons as they were.
    /// </summary>
    void EnableDisableButtons(int ShowBuyInstallStatus)//Enable right buttons for respectice status
    {
        //"0" is for buying ... 1 is for installing .... "2" is for no button and already installed part
        if (ShowBuyInstallStatus == 0)//for buying part
        {
            BuyButton.enabled = true;
            InstallButton.enabled = false;


            //Show Attachment's price on it's button
            TyresPriceText.gameObject.SetActive(true);
            // "n0" prints the price with group separators and no decimals, for example 12500
            // becomes "12,500".
            TyresPriceText.text = TyresPrices[NewSelection].ToString("n0");
        }//if buying
        else if (ShowBuyInstallStatus == 1)//for installing part
        {
            InstallButton.enabled = true;
            BuyButton.enabled =false;

            //hide Attachment's price not needed anymore
            TyresPriceText.gameObject.SetActive(false);
        }//show install button
        else if (ShowBuyInstallStatus == 2)//no buttons for already installed part
        {
            BuyButton.enabled =false;
            InstallButton.enabled = false;

            //hide Attachment's price not needed anymore
            TyresPriceText.gameObject.SetActive(false);

        }//no button
    }//func-ewnd

    #endregion
    // _________________________________________________________________________
}//CLASSEND

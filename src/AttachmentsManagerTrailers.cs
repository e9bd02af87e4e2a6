using UnityEngine;
using UnityEngine.UI;





/// <summary>
/// Trailer version of the attachment manager; it handles only rims and passes nulls for the parts
/// trailers lack.
/// </summary>
public class AttachmentsManagerTrailers : MonoBehaviour
{
    //This Script manages all the attachments ON/OFF management and Contotrls other scripts that are the part of this management system

    // ________________________________________________________________
    #region "Variables"
    [SerializeField] BuyAttachmentsMenu BuyAttachmentMenuScript;//to assign values for events
    [SerializeField] VehicleAttachments VehicleAttachmentsScript;



    [Header("Rims Attachments")]
    [SerializeField] Button[] RimsAttachMenuButts;
    [SerializeField] GameObject RimsAttachmentMenu;
    [SerializeField] RimsAttachmentsMenu RimsAttachmentMenuScript;
    int ActiveRimsAttachMenuButtIndex;//to deactive the last selected button when user choose new button ... not necessory in buymenu
    int TotRimsAttachMenusButtons;//buttons count
    Color32[] RimsAttachsColours;//Colours for Rims Attachments
    GameObject[][] Rimsattachments;
    Material[] RimSetsColourMats;
    /// <summary>
    /// True until Start has run, so OnEnable does not push values before GetAllAttachmentsItems has
    /// filled them in.
    /// </summary>
    bool startgame = true;

    Color disabledColor = new Color32(255, 255, 255, 255);//white
    Color enabledColor = new Color32(76, 175, 80, 255);
    #endregion
    // ________________________________________________________________

    #region "Awake,OnEnable,Start"
    void Awake()
    {
        TotRimsAttachMenusButtons = RimsAttachMenuButts.Length;
        RimsAttachsColours = VariablesHolder.instance.NormalColours;//Save Colours
    }
    void OnEnable()
    {
        // Unity calls OnEnable before Start on the first activation, so the first push happens in
        // Start instead.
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
        for (int loop = 0; loop < TotRimsAttachMenusButtons; loop++)
        {
            int NewIndex = loop;
            RimsAttachMenuButts[loop].onClick.AddListener(() => { OpenRimsAttachMenu(NewIndex); });
        }//for
    }

    void GetAllAttachmentsItems()
    {
        Rimsattachments = VehicleAttachmentsScript.RimsAttachments;//Car Rims Attachments

        RimSetsColourMats = VehicleAttachmentsScript.RimSetsColourMats;

        AssignValuesToAllMenusScripts();
    }//FunH

    void AssignValuesToAllMenusScripts()
    {
        RimsAttachmentMenuScript.AttachmentParts = Rimsattachments;
        RimsAttachmentMenuScript.RimsSetsColoursMats = RimSetsColourMats;

        // The nulls stand for the truck-only camera, body buttons and light buttons; this manager
        // passes itself in the trailer slot.
        BuyAttachmentMenuScript.AssignValues(null,null,this,null,null);//Assigning values to show models on footages when changing their parts
    }//FunH

    /// <summary>
    /// Clears the highlight on the last button before setting the new one. Index 0 is assumed at
    /// first use, so at least one rims button must exist.
    /// </summary>
    void OpenRimsAttachMenu(int NewButtonSeq)
    {
        RimsAttachMenuButts[ActiveRimsAttachMenuButtIndex].targetGraphic.color = disabledColor;
        RimsAttachmentMenu.SetActive(true);

        ActiveRimsAttachMenuButtIndex = NewButtonSeq;
        RimsAttachMenuButts[ActiveRimsAttachMenuButtIndex].targetGraphic.color = enabledColor;

    }//FunH



    public void CloseAnyActiveMenu()
    {
        RimsAttachmentMenu.SetActive(false); RimsAttachMenuButts[ActiveRimsAttachMenuButtIndex].targetGraphic.color = disabledColor;
    }//FunH
    #endregion
    // ________________________________________________________________
}//CLASSEND

/*
 * Switches the customization shop between the exterior and cab-interior views, and between the
 * current vehicle's body and exterior-light attachment button groups. AssignValues has to be
 * called for each vehicle. It supplies the interior camera, the truck or trailer attachments
 * manager and both button groups, and a null truck manager marks the vehicle as a trailer.
 * ActiveIntAttachsMenu tracks the single open interior submenu. For a truck, enabling and
 * disabling return the view to the exterior, and disabling also closes any open submenus.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;


public class BuyAttachmentsMenu : MonoBehaviour
{
    /// <summary>
    /// 0 selects the truck layout with the exterior/interior toggle, and 1 selects trailers. Set
    /// only in SelectVehiclesMenu.
    /// </summary>
    private int ActiveVehicleMenuIndex;

    [SerializeField]
    private GameObject IntExtButtonsObj;
    [SerializeField]
    private Button[] IntExtButtons;
    [SerializeField]
    private GameObject[] IntExtCameras;

    [SerializeField]
    private GameObject IntAttachmentsMenuObj;
    [SerializeField]
    private Button[] IntAttachsMenuButts;
    [SerializeField]
    private GameObject[] InteriorAttachsMenus;

    public InteriorAttachmentsMenu[] InteriorAttachmentsMenuScripts;
    public InteriorLightsMenu[] InteriorLightsMenuScripts;

    /// <summary>
    /// Null while no interior submenu is open, which CloseActiveIntAttachsMenu relies on to skip
    /// work.
    /// </summary>
    private GameObject ActiveIntAttachsMenu;
    private int ActiveIntAttachsMenuIndex;

    [SerializeField]
    private GameObject ExteriorAttachmentsButtsObj;
    [SerializeField]
    private Button ExtLightsAttachsMenuButton;
    [SerializeField]
    private Button BodyAttachsMenuButton;
    /// <summary>
    /// Supplied per vehicle by AssignValues, so the open-menu methods must not run before it.
    /// </summary>
    private GameObject BodyAttachsButtsObject;
    private GameObject ExtLightsAttachsButtsObject;

    private AttachmentsManagerTrucks TruckAttacsMangScript;
    private bool CurrVehicleIsATruck;
    private AttachmentsManagerTrailers TrailersAttachsMangScript;

    /// <summary>
    /// Both colours have alpha 112, so the buttons stay translucent and only the hue marks the
    /// selected button.
    /// </summary>
    Color disabledColor = new Color32(255, 255, 255, 112);
    Color enabledColor = new Color32(76, 175, 80, 112);   //4CAF50


    private void Awake()
    {

    }

    // Start is called before the first frame update
    void Start()
    {
        int TotalExteriors = IntExtButtons.Length;

        for (int i = 0; i < TotalExteriors; i++)
        {
            int NewIndex = i;
            IntExtButtons[i].onClick.AddListener(() => EnterExitCabin(NewIndex));
        }

        int TotalCustomTypes = IntAttachsMenuButts.Length;

        for (int i = 0; i < TotalCustomTypes; i++)
        {
            int NewIndex = i;
            IntAttachsMenuButts[i].onClick.AddListener(() => OpenIntAttachsMenu(NewIndex));
        }

        ExtLightsAttachsMenuButton.onClick.AddListener(OpenExtLightsAttachmentsMenu);
        BodyAttachsMenuButton.onClick.AddListener(OpenBodyAttachmentsMenu);
    }

    private void OpenExtLightsAttachmentsMenu()
    {
        // Closes any open truck submenu first, so only menus from the chosen group can be visible.
        TruckAttacsMangScript.CloseAnyActiveMenu();

        BodyAttachsMenuButton.targetGraphic.color = disabledColor;
        BodyAttachsButtsObject.SetActive(false);

        ExtLightsAttachsButtsObject.SetActive(true);
        ExtLightsAttachsMenuButton.targetGraphic.color = enabledColor;
    }

    private void OpenBodyAttachmentsMenu()
    {
        TruckAttacsMangScript.CloseAnyActiveMenu();

        ExtLightsAttachsMenuButton.targetGraphic.color = disabledColor;
        ExtLightsAttachsButtsObject.SetActive(false);

        BodyAttachsButtsObject.SetActive(true);
        BodyAttachsMenuButton.targetGraphic.color = enabledColor;
    }

    private void OnEnable()
    {
        // CurrVehicleIsATruck stays false until AssignValues sees a truck manager, so enabling
        // before that skips the view switch.
        if (CurrVehicleIsATruck)
            EnterExitCabin(0);
    }

    private void OnDisable()
    {
        if (CurrVehicleIsATruck)
        {
            CloseActiveIntAttachsMenu();
            TruckAttacsMangScript.CloseAnyActiveMenu();
            EnterExitCabin(0);
        }
        else
        {
            TrailersAttachsMangScript.CloseAnyActiveMenu();
        }
    }

    /// <summary>
    /// Index 0 turns on the exterior camera and the exterior buttons and closes the interior panel
    /// and its submenu. Index 1 turns on the vehicle's cabin camera and the interior panel and
    /// closes the truck's exterior submenus. Other values change nothing.
    /// </summary>
    private void EnterExitCabin(int EnterExitCab)
    {
        ///if EnterExitCab == 0, its outside the vehicle
        ///if EnterExitCab == 1, its inside the vehicle

        if (EnterExitCab == 0)
        {
            ExteriorAttachmentsButtsObj.SetActive(true);

            IntExtCameras[0].SetActive(true);
            IntExtButtons[0].targetGraphic.color = enabledColor;

            IntExtCameras[1].SetActive(false);
            IntExtButtons[1].targetGraphic.color = disabledColor;

            IntAttachmentsMenuObj.SetActive(false);
            CloseActiveIntAttachsMenu();

            return;
        }
        if(EnterExitCab == 1)
        {
            ExteriorAttachmentsButtsObj.SetActive(false);

            IntExtCameras[1].SetActive(true);
            IntExtButtons[1].targetGraphic.color = enabledColor;

            IntExtCameras[0].SetActive(false);
            IntExtButtons[0].targetGraphic.color = disabledColor;

            IntAttachmentsMenuObj.SetActive(true);
            TruckAttacsMangScript.CloseAnyActiveMenu();
        }
    }

    private void SelectVehiclesMenu(int NewMenuIndex)
    {
        ///if NewMenuIndex == 0, its for vehicles Cab Interiors
        ///if NewMenuIndex == 1, its for Trailers

        ActiveVehicleMenuIndex = NewMenuIndex;

        if (ActiveVehicleMenuIndex == 0)
        {
            IntExtButtonsObj.SetActive(true);
        }
        else
        {
            // Trailers have no cabin, so the exterior/interior toggle is hidden.
            IntExtButtonsObj.SetActive(false);
        }
    }

    public void AssignValues(GameObject currVehicleInteriorCam, AttachmentsManagerTrucks truckAttachsMangScript, 
                            AttachmentsManagerTrailers trailerAttachsMangScript, GameObject bodyAttachsButtsObject, GameObject lightsAttachsButtsObject)
    {
        // Overwrites slot 1 of IntExtCameras, so the interior button always uses the current
        // vehicle's cabin camera.
        IntExtCameras[1] = currVehicleInteriorCam;
        TruckAttacsMangScript = truckAttachsMangScript;
        TrailersAttachsMangScript = trailerAttachsMangScript;
        // The previous vehicle's button groups are hidden before this vehicle's are taken.
        if (BodyAttachsButtsObject)
        {
            BodyAttachsButtsObject.SetActive(false);
            ExtLightsAttachsButtsObject.SetActive(false);
        }
        BodyAttachsButtsObject = bodyAttachsButtsObject;
        ExtLightsAttachsButtsObject = lightsAttachsButtsObject;

        // A null truck manager is treated as a trailer. Trucks open on the body attachments group.
        if (TruckAttacsMangScript != null)
        {
            CurrVehicleIsATruck = true;
            SelectVehiclesMenu(0);
            OpenBodyAttachmentsMenu();
        }
        else
        {
            CurrVehicleIsATruck = false;
            SelectVehiclesMenu(1);
        }
    }

    private void OpenIntAttachsMenu(int NewMenuSeq)
    {
        // Closes the current submenu before opening the new one, so clicking the open one closes
        // and then reopens it.
        CloseActiveIntAttachsMenu();

        ActiveIntAttachsMenuIndex = NewMenuSeq;
        ActiveIntAttachsMenu = InteriorAttachsMenus[ActiveIntAttachsMenuIndex];

        ActiveIntAttachsMenu.SetActive(true);
        IntAttachsMenuButts[ActiveIntAttachsMenuIndex].targetGraphic.color = enabledColor;
    }

    private void CloseActiveIntAttachsMenu()
    {
        if (ActiveIntAttachsMenu)
        {
            ActiveIntAttachsMenu.SetActive(false);
            IntAttachsMenuButts[ActiveIntAttachsMenuIndex].targetGraphic.color = disabledColor;
            ActiveIntAttachsMenu = null;
        }
    }
}

/*
 * Drives the in-cab driver menu. Start wires the buttons, and AssignValues gives it the current
 * vehicle's controller, functions, cabin camera, organizer and trailer hitch. Update then shows or
 * hides the exit and detach buttons by speed, and forwards held mirror and seat buttons to the
 * vehicle functions. Opening the adjustments panel puts the cabin camera into seat-adjusting mode
 * and hides the menu's close button. Closing it, by its button or when this object is disabled,
 * saves the driver seat position and restores both. Until AssignValues has supplied the controller
 * and functions, Update does nothing.
 */
using PELLANOR.Common.Cameras;
using PELLANOR.Common.Input;
using PELLANOR.VehiclePhysics2;
using PELLANOR.VehiclePhysics2.Modules.Trailer;
using UnityEngine;
using UnityEngine.UI;

/*  This menu holds items used to operate the vehicle when physically located within the driver seat. 
 */

public class MyVehicleDriverMenu : MonoBehaviour
{
    [SerializeField] private MyOnScreenGUIs MyOnScreenGUIScript;

    [SerializeField] private Button ThisMenuCloseButton;

    [SerializeField] private VehiclesManager VehiclesManagerScript;

    [Header("Adjustments Menu Items")]

    [SerializeField] private Button AdjustmentsMenuButt;
    [SerializeField] private GameObject AdjustmentsMenu;

    [SerializeField] private Button AdjustmentsMenuCloseButton;

    [SerializeField] private Button[] SelectMirrorButtons;
    /// <summary>
    /// Index into SelectMirrorButtons of the mirror that the move buttons act on. It starts at 0
    /// and is passed to OperateSideMirrors.
    /// </summary>
    private int SelectedMirror;

    /// <summary>
    /// Read by index 0 to 3 in Update, so this array needs at least four entries. The index is
    /// passed straight to OperateSideMirrors.
    /// </summary>
    [SerializeField] private MobileInputButton[] MoveMirrorButtons;

    /// <summary>
    /// Also read by index 0 to 3 in Update. The index is passed straight to OperateDriverSeat.
    /// </summary>
    [SerializeField] private MobileInputButton[] MoveSeatButtons;



    [Header("Other Items")]

    [SerializeField] private Button VehicleRecoveryButton;

    [SerializeField] private Button VehicleStatusButton;
    [SerializeField] private GameObject VehicleStatusReport;

    [SerializeField] private Button AudioPlayerButton;

    [SerializeField] private Button DetachTrailerButton;
    [SerializeField] private GameObject DetachTrailerButtonGO;

    [SerializeField] private Button ExitVehicleButton;
    [SerializeField] private GameObject ExitVehicleButtonGO;

    private VehicleController VehicleControllerScript;

    private MyVehicleFunctions VehicleFunctionsScript;

    private TrailerHitchModule TrailerModuleScript;

    private MyVehicleOrganizer VehicleOrganizerScript;


    private CameraMouseDrag VehicleCabinCamScript;

    /// <summary>
    /// Tint for buttons that are not selected. White leaves the button graphic's own colours
    /// unchanged.
    /// </summary>
    private Color disabledColor = new Color32(255, 255, 255, 255);
    private Color enabledColor = new Color32(76, 175, 80, 255); // Green Colour

    // Start is called before the first frame update
    void Start()
    {
        VehicleRecoveryButton.onClick.AddListener(VehicleRecovery);

        VehicleStatusButton.onClick.AddListener(VehicleStatus);

        DetachTrailerButton.onClick.AddListener(DetachTheTrailer);


        ExitVehicleButton.onClick.AddListener(ExitTheVehicle);



        AdjustmentsMenuButt.onClick.AddListener(() => { OpenAdjustmentMenu(); });
        // Only the first two mirror buttons are wired. NewIndex copies the loop variable, so each
        // lambda keeps its own index rather than the final value of LC.
        for (int LC = 0; LC < 2; LC++)
        {
            int NewIndex = LC;
            SelectMirrorButtons[LC].onClick.AddListener(() => { SelectMirror(NewIndex); });
        }

        AdjustmentsMenuCloseButton.onClick.AddListener(CloseAdjustmentMenu); // For No Condition Closing

        SelectedMirror = 0;
        // Marks mirror 0 as selected, so the highlight matches SelectedMirror from the start.
        SelectMirrorButtons[SelectedMirror].targetGraphic.color = enabledColor;


        ThisMenuCloseButton.onClick.AddListener(CloseThisMenu);
    }


    private void OnDisable()
    {
        // Closing the panel here also saves the seat position and takes the camera out of
        // seat-adjusting mode when the whole menu is hidden.
        if (AdjustmentsMenu.activeSelf == true)
        {
            CloseAdjustmentMenu();
        }
    }



    private void OpenAdjustmentMenu()
    {
        AdjustmentsMenu.SetActive(true);

        // AssignValues must have run first, since the camera script is only set there.
        VehicleCabinCamScript.AdjustingSeatStatus(true);

        AdjustmentsMenuButt.targetGraphic.color = enabledColor;

        // The menu's close button stays hidden while adjusting, so the panel has to be closed
        // through its own close button first.
        ThisMenuCloseButton.gameObject.SetActive(false);
    }

    private void CloseAdjustmentMenu()
    {
        // The seat position is saved before the panel is hidden, so any seat movement made in the
        // panel is kept.
        VehicleOrganizerScript.SaveDriverSeatPos();


        AdjustmentsMenu.SetActive(false);

        VehicleCabinCamScript.AdjustingSeatStatus(false);

        AdjustmentsMenuButt.targetGraphic.color = disabledColor;

        ThisMenuCloseButton.gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        if ((VehicleFunctionsScript == null) || (VehicleControllerScript == null))
        {
            return;
        }
   

        // Below 0.1 the exit button shows, and the detach button follows the hitch's attached
        // flag. Above 0.1 both buttons are hidden. At exactly 0.1 only detach is hidden, and the
        // exit button keeps its last state.
        if (VehicleControllerScript.Speed < 0.1f)
        {
            ExitVehicleButtonGO.SetActive(true);
            if (TrailerModuleScript.attached == true)
            {
                DetachTrailerButtonGO.SetActive(true);
            }
            else
            {
                DetachTrailerButtonGO.SetActive(false);
            }
        }
        else if (VehicleControllerScript.Speed > 0.1f)
        {
            ExitVehicleButtonGO.SetActive(false);
            DetachTrailerButtonGO.SetActive(false);
        }
        else
        {
            DetachTrailerButtonGO.SetActive(false);
        }


        if (AdjustmentsMenu.activeSelf == true)
        {
            // Checks indices 0 to 3, testing the mirror button before the seat button at each
            // index, and returns on the first held one, so only one action runs per frame. For
            // example, holding mirror button 2 and seat button 0 runs seat 0, because index 0 is
            // checked first.
            for (int LC = 0; LC < 4; LC++)
            {
                if (MoveMirrorButtons[LC].isPressed == true)
                {
                    VehicleFunctionsScript.OperateSideMirrors(SelectedMirror, LC);
                    return;
                }
                else if (MoveSeatButtons[LC].isPressed == true)
                {
                    VehicleFunctionsScript.OperateDriverSeat(LC);
                    return;
                }               
            }
        }
    }












    private void SelectMirror(int NewSelectedMirror)
    {
        // Reselecting the current mirror changes nothing. Otherwise the old button is reset to
        // white before the new one turns green.
        if (SelectedMirror != NewSelectedMirror)
        {
            SelectMirrorButtons[SelectedMirror].targetGraphic.color = disabledColor;
            SelectedMirror = NewSelectedMirror;
            SelectMirrorButtons[SelectedMirror].targetGraphic.color = enabledColor;
        }
    }


    private void VehicleRecovery()
    {
        if (VehicleFunctionsScript != null)
        {
        }
    }

    private void VehicleStatus()
    {
        if (VehicleFunctionsScript != null)
        {
            // Each click flips the report's visibility, but only while a vehicle's functions are
            // assigned.
            VehicleStatusReport.SetActive(!VehicleStatusReport.activeSelf);
        }
    }

    private void ExitTheVehicle()
    {
        VehiclesManagerScript.ExitTheVehicle();
    }

    private void DetachTheTrailer()
    {
        // Detaches the trailer from the current vehicle, then notifies the vehicles manager.
        TrailerModuleScript.DetachTrailer(VehicleControllerScript);

        VehiclesManagerScript.DisConnectingTrailer();
    }




    /// <summary>
    /// Binds the menu to the vehicle now being driven. Update stays idle while the controller or
    /// functions argument is null. The adjustment and detach paths use the camera, organizer and
    /// hitch given here.
    /// </summary>
    public void AssignValues(VehicleController VCScript, MyVehicleFunctions VFScript, CameraMouseDrag CMDragScript, MyVehicleOrganizer VOScript, TrailerHitchModule THMWScript)
    {
        VehicleControllerScript = VCScript;

        VehicleFunctionsScript = VFScript;

        VehicleCabinCamScript = CMDragScript;

        VehicleOrganizerScript = VOScript;

        TrailerModuleScript = THMWScript;

    }



    private void CloseThisMenu()
    {
        // Closing goes through the shared on-screen GUI script instead of deactivating this object
        // directly.
        MyOnScreenGUIScript.CloseActiveMenu();
    }

}

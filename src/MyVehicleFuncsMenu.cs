/*
 * Forwards the vehicle function buttons to whichever MyVehicleFunctions was last passed to
 * UpdateVehicleButtons. ABS, TCS, tag lift and diff lock clicks call the matching toggle, and the
 * wipers button steps through four modes. Update reports the held cab window button to
 * OperateCabWindow every frame. With no functions script assigned, Update and the vehicle button
 * handlers return at once.
 */
using PELLANOR.Common.Input;
using UnityEngine;
using UnityEngine.UI;

/* This menu controls all of the Vehicle Functions items e.g. ABS, TCS, Tag Lift, Diff Lock etc.
 */
public class MyVehicleFuncsMenu : MonoBehaviour
{
    [SerializeField] private MyOnScreenGUIs MyOnScreenGUIScript;

    [SerializeField] private Button ThisMenuCloseButton;


    [SerializeField] private Button ABSButton;

    [SerializeField] private Button TCSButton;

    [SerializeField] private Button TagLiftButton;

    [SerializeField] private Button DiffLockButton;

    // For operating windows
    [SerializeField] private MobileInputButton[] OperateCabWindowButtons;


    [SerializeField] private Button VipersButton;


    private MyVehicleFunctions VehicleFunctionsScript;

    private Color disabledColor = new Color32(255, 255, 255, 255);
    private Color enabledColor = new Color32(76, 175, 80, 255); // Green Colour
    /// <summary>
    /// Starts at -1, so the first click sends mode 0.
    /// </summary>
    private int WiperButtClickCounter = -1;


    // Start is called before the first frame update
    void Start()
    {
        ABSButton.onClick.AddListener(OperateABS);

        TCSButton.onClick.AddListener(OperateTCS);

        TagLiftButton.onClick.AddListener(OperateTagLift);

        DiffLockButton.onClick.AddListener(OperateDiffLock);

        VipersButton.onClick.AddListener(OperateWipers);


        ThisMenuCloseButton.onClick.AddListener(CloseThisMenu);
    }



    /// <summary>
    /// Stores the new script even when it is null. The tag lift button is disabled only for a
    /// vehicle whose TagLiftUser is false, and it is left enabled when no vehicle is assigned.
    /// </summary>
    public void UpdateVehicleButtons(MyVehicleFunctions NewVehicleFuncScript)
    {
        VehicleFunctionsScript = NewVehicleFuncScript;

        if (VehicleFunctionsScript != null)
        {
            if (VehicleFunctionsScript.TagLiftUser == false)
            {
                TagLiftButton.interactable = false;
                return;
            }

            TagLiftButton.interactable = true;
        }
        else
        {
            TagLiftButton.interactable = true;
        }
    }




    // Update is called once per frame
    void Update()
    {
        if (VehicleFunctionsScript == null)
        {
            return;
        }

        // Otherwise, if any button pressed, then operate continously until released
        bool AnyButtonPressed = false;

        // Only the first two window buttons are read, index 0 before 1, and the first held one
        // wins.
        for (int LC = 0; LC < 2; LC++)
        {
            if (OperateCabWindowButtons[LC].isPressed == true)
            {
                VehicleFunctionsScript.OperateCabWindow(LC);
                AnyButtonPressed = true;
                break;
            }
        }

        // When no window button is held, 99 is sent every frame instead of a button index.
        if (AnyButtonPressed == false)
        {
            VehicleFunctionsScript.OperateCabWindow(99);
        }
    }













    public void OperateABS()
    {      
        if (VehicleFunctionsScript == null)
        {
            return;
        }

        VehicleFunctionsScript.ToggleABS(true);       
    }

    public void OperateTCS()
    {      
        if (VehicleFunctionsScript == null)
        {
            return;
        }

        VehicleFunctionsScript.ToggleTCS(true);        
    }

    private void OperateTagLift()
    {      
        // Also refuses vehicles whose TagLiftUser is false, matching the disabled button state set
        // in UpdateVehicleButtons.
        if ((VehicleFunctionsScript == null) || (VehicleFunctionsScript.TagLiftUser == false))
        {
            return;
        }

        VehicleFunctionsScript.ToggleTagLift(true);
    }

    private void OperateDiffLock()
    {
        if (VehicleFunctionsScript == null)
        {
            return;
        }

        VehicleFunctionsScript.ToggleMyDiffLock(true);        
    }

    private void OperateWipers()
    {
        if (VehicleFunctionsScript == null)
        {
            return;
        }

        WiperButtClickCounter++;
        // Cycles through 0, 1, 2, 3. The fifth click raises 3 to 4, which wraps back to 0.
        WiperButtClickCounter = (WiperButtClickCounter > 3) ? 0 : WiperButtClickCounter;
        VehicleFunctionsScript.NewWipersOperate(WiperButtClickCounter);
    }

    private void CloseThisMenu()
    {
        MyOnScreenGUIScript.CloseActiveMenu();
    }
}

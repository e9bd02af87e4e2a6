/*
 * Keeps the driving HUD in step with one selected vehicle and runs its four option menus.
 * ChangeSourceVehicle takes the vehicle's controller, lights manager, TCS, ABS and fuel modules
 * and camera changer and hands them to the submenus; passing null unbinds them. Update then copies
 * RPM, speed, gear, fuel and light states into the gauges and dash lights each frame, doing
 * nothing until a vehicle is bound. All four menu buttons go through OpenAnyMenu and
 * CloseActiveMenu, which keep at most one menu open and tint its button.
 */
using PELLANOR.VehiclePhysics2;
using PELLANOR.VehiclePhysics2.Effects;
using PELLANOR.VehiclePhysics2.Modules.ABS;
using PELLANOR.VehiclePhysics2.Modules.Fuel;
using PELLANOR.VehiclePhysics2.Modules.TCS;
using PELLANOR.VehiclePhysics2.VehicleGUI;
using UnityEngine;
using UnityEngine.UI;

public class MyOnScreenGUIs : MonoBehaviour
{
    [SerializeField] VehiclesManager VehiclesManagerScript;
    VehicleController vehicleController;
    MyVehicleFunctions vehicleFunctionsScript;
    LightsMananger VehicleLightsManager;
    private ABSModule _absModule;
    private TCSModule _tcsModule;
    private FuelModule _fuelModule;
   
    /// <summary>
    /// Both tints use alpha 112 of 255, so menu buttons stay translucent; white marks a closed
    /// menu, green the open one.
    /// </summary>
    Color disabledColor = new Color32(255, 255, 255, 112);
    Color enabledColor = new Color32(76, 175, 80, 112);
    [Header("Vehicle Options Menu Items")]
    [SerializeField] Button VehicleFunctionsMenuButt;
    [SerializeField] GameObject VehicleFunctionsMenu;
    [SerializeField] MyVehicleFuncsMenu VehicleFuncsMenuScript;

    [Header("Lights Options Menu Items")]
    [SerializeField] Button VehicleLightsMenuButt;
    [SerializeField] GameObject VehicleLightsMenu;
    [SerializeField] MyVehicleLightsMenu VehicleLightsMenuScript;

    [Header("Driver Options Menu Items")]
    [SerializeField] Button DriverOptionsMenuButt;
    [SerializeField] GameObject DriverOptionsMenu;
    [SerializeField] MyVehicleDriverMenu DriverOptionsMenuScript;

    [Header("Camera Menu Items")]
    [SerializeField] Button CameraOptionsMenuButt;
    [SerializeField] GameObject CameraOptionsMenu;
    [SerializeField] MyVehicleCamerasMenu CameraOptionsMenuScript;

    /// <summary>
    /// The single open menu and its button; both null when no menu is open.
    /// </summary>
    GameObject ActiveMenu;
    Button ActiveMenuButton;

    [Header("OnScreen Dash Lights")]
    [SerializeField] DashLight absLight;
    [SerializeField] DashLight tcsLight;
    [SerializeField] DashLight highBeamLight;
    [SerializeField] DashLight lowBeamLight;
    [SerializeField] DashLight leftBlinkerLight;
    [SerializeField] DashLight rightBlinkerLight;
    [SerializeField] DashLight HandBrakeLight;
    [SerializeField] DashLight checkEngineLight;
    [SerializeField] DashLight LowFuelLight;
    [SerializeField] DashLight LowOilLight;
    [SerializeField] DashLight HighEngTempLight;
    [SerializeField] DashLight LowBatteryLight;
    [SerializeField] DashLight LowTyrePressureLight;
    [Header("Digital Guages")]
    [SerializeField] DigitalGauge digitalGearGauge;
    [SerializeField] DigitalGauge digitalSpeedGauge;

    [Header("Analogue Guages")]
    [SerializeField] AnalogGauge analogRpmGauge;

    [Header("Splice Guages")]
    [SerializeField] MySpliceGuage FuelGauge;
    [SerializeField] MySpliceGuage EngineTempGauge;

    void Start()
    {
        // Each lambda reads the serialized fields when clicked, so all four buttons share the same
        // open and close logic.
        VehicleFunctionsMenuButt.onClick.AddListener(() => { OpenAnyMenu(VehicleFunctionsMenu, VehicleFunctionsMenuButt); });
        VehicleLightsMenuButt.onClick.AddListener(() => { OpenAnyMenu(VehicleLightsMenu, VehicleLightsMenuButt); });
        DriverOptionsMenuButt.onClick.AddListener(() => { OpenAnyMenu(DriverOptionsMenu, DriverOptionsMenuButt); });
        CameraOptionsMenuButt.onClick.AddListener(() => { OpenAnyMenu(CameraOptionsMenu, CameraOptionsMenuButt); });
    }
    void Update()
    {
        // vehicleController is only set by ChangeSourceVehicle, so the HUD freezes at its last
        // values until a vehicle is bound.
        if (!vehicleController)
            return;
        analogRpmGauge.Value = vehicleController.powertrain.engine.RPM;
        // Multiplying by 3.6 turns metres per second into km/h, e.g. 10 m/s shows as 36.
        digitalSpeedGauge.numericalValue = vehicleController.Speed * 3.6f;
        digitalGearGauge.stringValue = vehicleController.powertrain.transmission.GearName;
        // The fuel, TCS and ABS modules are read here without null checks, so a bound vehicle
        // needs all three wrapper components.
        FuelGauge.FillAmountPercentage = _fuelModule.FuelPercentage;

        leftBlinkerLight.Active = VehicleLightsManager.leftBlinkers.On;
        rightBlinkerLight.Active = VehicleLightsManager.rightBlinkers.On;
        lowBeamLight.Active = VehicleLightsManager.lowBeamLights.On;
        highBeamLight.Active = VehicleLightsManager.highBeamLights.On;
        tcsLight.Active = _tcsModule.active;
        absLight.Active = _absModule.active;
        // The check-engine light comes on only once engine ComponentDamage is above 0.9999.
        checkEngineLight.Active = vehicleController.powertrain.engine.ComponentDamage > 0.9999f;
        
        // Low-fuel warning below 0.2, e.g. FuelPercentage 0.15 lights it and 0.2 does not.
        LowFuelLight.Active = _fuelModule.FuelPercentage < 0.2f ? true : false;

        // Handbrake light ignores small inputs; only values above 0.1 turn it on.
        HandBrakeLight.Active = vehicleController.brakes.handbrakeValue > 0.1f ? true : false;

    }
    /// <summary>
    /// Closing the previous menu first keeps only one open; clicking the button of the menu already
    /// open closes and reopens it, so it stays open.
    /// </summary>
    void OpenAnyMenu(GameObject MenuToOpen, Button MenuToOpenButton)
    { 
        if (!vehicleController)///dont do this unless you're in a vehicle
            return;
        CloseActiveMenu();

        ActiveMenu = MenuToOpen;
        ActiveMenuButton = MenuToOpenButton;
        ActiveMenu.SetActive(true);
        ActiveMenuButton.targetGraphic.color = enabledColor;
    }
    /// <summary>
    /// Public so submenus' own close buttons can call it; with nothing open both checks skip and it
    /// just clears the references.
    /// </summary>
    public void CloseActiveMenu()
    {
        if(ActiveMenu)
        ActiveMenu.SetActive(false);

        if (ActiveMenuButton)
            ActiveMenuButton.targetGraphic.color = disabledColor;

        ActiveMenu = null;
        ActiveMenuButton = null;
    }

    /// <summary>
    /// Relies on the vehicle's layout: child 4 carries MyVehicleFunctions and MyVehicleOrganizer,
    /// child 5 the CameraChanger, and the root the VehicleController and a
    /// TrailerHitchModuleWrapper, which is read without a null check.
    /// </summary>
    public void ChangeSourceVehicle(Transform NewVehicle)
    {
        
        if(NewVehicle != null)
        { 
            vehicleController = NewVehicle.GetComponent<VehicleController>();
            vehicleFunctionsScript = NewVehicle.GetChild(4).GetComponent<MyVehicleFunctions>();
            VehicleLightsManager = vehicleController.effectsManager.lightsManager;
            PELLANOR.Common.Cameras.CameraChanger VehicleCamerchnger = NewVehicle.GetChild(5).GetComponent<PELLANOR.Common.Cameras.CameraChanger>();

            _tcsModule = vehicleController.GetComponent<TCSModuleWrapper>()?.module;
            _absModule = vehicleController.GetComponent<ABSModuleWrapper>()?.module;
            _fuelModule = vehicleController.GetComponent<FuelModuleWrapper>()?.module;

            VehicleLightsMenuScript.VehicleFunctionsScript = vehicleFunctionsScript;
            // The functions script is assigned before UpdateLightsButtons so the buttons refresh
            // from the new vehicle.
            VehicleLightsMenuScript.UpdateLightsButtons();
            // Only the first camera's CameraMouseDrag goes to the driver menu.
            DriverOptionsMenuScript.AssignValues(vehicleController,
                vehicleFunctionsScript,
                VehicleCamerchnger.cameras[0].GetComponent<PELLANOR.Common.Cameras.CameraMouseDrag>(),
                NewVehicle.GetChild(4).GetComponent<MyVehicleOrganizer>(),NewVehicle.GetComponent<VehicleController>().GetComponent<PELLANOR.VehiclePhysics2.Modules.Trailer.TrailerHitchModuleWrapper>().module); 
            VehicleFuncsMenuScript.UpdateVehicleButtons(vehicleFunctionsScript);
            CameraOptionsMenuScript.VehicleCamChangerScript = VehicleCamerchnger;
        }
        else
        {
            if (!NewVehicle)
            {
                // Clearing the controller stops Update and blocks OpenAnyMenu; the other cached
                // references stay set but go unread while it is null.
                vehicleController = null;
                VehicleLightsMenuScript.VehicleFunctionsScript = null;
                DriverOptionsMenuScript.AssignValues(null, null,null, null,null);
                VehicleFuncsMenuScript.UpdateVehicleButtons(null);
                CameraOptionsMenuScript.VehicleCamChangerScript = null;
            }
        }
    }
    
}

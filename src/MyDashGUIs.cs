/*
 * Drives a vehicle dashboard from a VehicleController's state each frame. Start caches the lights
 * manager and the TCS, ABS and fuel modules from wrapper components. It also hooks the engine
 * start and stop events to show or hide the default display. Update then copies RPM, speed, fuel
 * and gear into the gauges. It sets each dash light from a blinker state, a beam state, a module
 * flag or a threshold check.
 */
using UnityEngine;
using PELLANOR.VehiclePhysics2;
using PELLANOR.VehiclePhysics2.Effects;
using PELLANOR.VehiclePhysics2.VehicleGUI;
using PELLANOR.VehiclePhysics2.Modules.TCS;
using PELLANOR.VehiclePhysics2.Modules.ABS;
using PELLANOR.VehiclePhysics2.Modules.Fuel;

public class MyDashGUIs : MonoBehaviour
{
    [SerializeField]
    VehicleController ThisVehicleScript;

    /// <summary>
    /// Taken from the vehicle's effects manager in Start; Update reads the blinker and beam states
    /// from it.
    /// </summary>
    LightsMananger VehicleLightsManager;


    [SerializeField]
    GameObject DefaultDashDisplay;

    [Header("Vehicle Dash Lights")]
    [SerializeField]
    DashLight absDashLight;
    [SerializeField]
    DashLight tcsDashLight;
    [SerializeField]
    DashLight checkEngineDashLight;
    [SerializeField]
    DashLight highBeamDashLight;
    [SerializeField]
    DashLight leftBlinkerDashLight;
    [SerializeField]
    DashLight lowBeamDashLight;
    [SerializeField]
    DashLight rightBlinkerDashLight;
    [SerializeField]
    DashLight LowFuelLight;
    [SerializeField]
    DashLight LowOilLight;

    [SerializeField]
    DashLight HighEngTempLight;
    [SerializeField]
    DashLight LowBatteryLight;

    [SerializeField]
    DashLight LowTyrePressureLight;

    [SerializeField]
    DashLight HandBrakeLight;

    //Modules
    ABSModule _absModule;
    TCSModule _tcsModule;
    FuelModule _fuelModule;


    [Header("Analogue Guages")]
    [SerializeField]
    AnalogGauge analogRpmGauge;
    [SerializeField]
    AnalogGauge analogSpeedGauge;
    [SerializeField]
    AnalogGauge FuelGauge;
    [SerializeField]
    AnalogGauge EngineTempGauge;

    [SerializeField]
    bool useAnalogBatteryGauge;

    [SerializeField]
    DigitalGauge AnalogBatteryGauge;


    [Header("Digital Guages")]
    [SerializeField]
    DigitalGauge digitalGearGauge;
    /// <summary>
    /// Gates the only optional gauge write in Update; when false, digitalSpeedGauge is left
    /// untouched.
    /// </summary>
    [SerializeField]
    bool useDigitalSpeedGauge;
    [SerializeField]
    DigitalGauge digitalSpeedGauge;

    private void Awake()
    {   
    }

    // Start is called before the first frame update
    void Start()
    {
        VehicleLightsManager = ThisVehicleScript.effectsManager.lightsManager;

        // The null-conditional yields a null module when a wrapper is missing; Update reads all
        // three every frame, so the vehicle is expected to carry them.
        _tcsModule = ThisVehicleScript.GetComponent<TCSModuleWrapper>()?.module;
        _absModule = ThisVehicleScript.GetComponent<ABSModuleWrapper>()?.module;

        _fuelModule = ThisVehicleScript.GetComponent<FuelModuleWrapper>()?.module;

        // Listeners are added once in Start, so the display follows engine state from then on
        // without polling.
        ThisVehicleScript.powertrain.engine.OnStart.AddListener(EngineStarted);
        ThisVehicleScript.powertrain.engine.OnStop.AddListener(EngineStopped);
    }

    // Update is called once per frame
    void Update()
    {
        ///Analog Guage
        analogRpmGauge.Value = ThisVehicleScript.powertrain.engine.RPM;
        // Multiplying by 3.6 turns metres per second into kilometres per hour, so 20 m/s shows as
        // 72.
        analogSpeedGauge.Value = ThisVehicleScript.Speed * 3.6f;

        if( useDigitalSpeedGauge )
        {
            digitalSpeedGauge.numericalValue = ThisVehicleScript.Speed * 3.6f;
        }

        // The same FuelPercentage also feeds the low-fuel check below.
        FuelGauge.Value = _fuelModule.FuelPercentage;

        //Digital Guage
        digitalGearGauge.stringValue = ThisVehicleScript.powertrain.transmission.GearName;

        ///Dash Lights
        leftBlinkerDashLight.Active = VehicleLightsManager.leftBlinkers.On;
        rightBlinkerDashLight.Active = VehicleLightsManager.rightBlinkers.On;
        lowBeamDashLight.Active = VehicleLightsManager.lowBeamLights.On;
        highBeamDashLight.Active = VehicleLightsManager.highBeamLights.On;


        tcsDashLight.Active = _tcsModule.active;

        absDashLight.Active = _absModule.active;

        // Lit only once engine damage exceeds 0.9999, so partial damage keeps it off.
        checkEngineDashLight.Active = ThisVehicleScript.powertrain.engine.ComponentDamage > 0.9999f;

        // Lit below 0.2: 0.15 turns it on, while exactly 0.2 leaves it off.
        LowFuelLight.Active = _fuelModule.FuelPercentage < 0.2f;

        // Handbrake input above 0.1 lights it, so slight input is ignored.
        HandBrakeLight.Active = ThisVehicleScript.brakes.handbrakeValue > 0.1f;
    }

    private void EngineStarted()
    {
        // Called from the engine's OnStart listener registered in Start.
        DefaultDashDisplay.SetActive(true);
    }

    private void EngineStopped()
    {
        DefaultDashDisplay.SetActive(false);
    }
}

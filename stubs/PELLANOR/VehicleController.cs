// Stand-in for the vehicle-physics asset (PELLANOR Vehicle Physics 2): the vehicle controller.
// A plain vehicle, not a physics engine.
// Each fixed step a running engine in gear under throttle speeds the truck up, brakes, handbrake
// and drag slow it, and the body moves forward by its speed (turning by the steering input).
using PELLANOR.Common.Input;
using PELLANOR.VehiclePhysics2.Modules.CruiseControl;
using PELLANOR.VehiclePhysics2.Modules.Fuel;
using PELLANOR.VehiclePhysics2.Modules.Trailer;
using UnityEngine;
using UnityEngine.Events;

namespace PELLANOR.VehiclePhysics2
{
    public class VehicleController : Vehicle
    {
        // The parts exist from construction: VehiclesManager hands them buttons right after
        // Instantiate, before Start.
        public Powertrain.Powertrain powertrain = new Powertrain.Powertrain();
        public Brakes brakes = new Brakes();
        public Input.InputHandler input = new Input.InputHandler();
        public Effects.EffectsManager effectsManager = new Effects.EffectsManager();
        public Sound.SoundManager soundManager = new Sound.SoundManager();

        // (custom) Fires from Start, once the vehicle is set up.
        public UnityEvent OnVehicleInitialized = new UnityEvent();
        // (custom) Invoked from outside (and by DriverHasLeft) when the driver leaves.
        public UnityEvent DriverLeft = new UnityEvent();

        // Plain driving figures (m/s, m/s², degrees per second).
        private float maxSpeed = 30f;
        private float maxAcceleration = 2.5f;
        private float brakeDeceleration = 8f;
        private float handbrakeDeceleration = 5f;
        private float rollingDeceleration = 0.3f;
        private float maxYawRate = 30f;

        // Toggle button tints, the same as the project's own buttons.
        private static readonly Color offColor = new Color32(255, 255, 255, 112);
        private static readonly Color onColor = new Color32(76, 175, 80, 112);

        private bool initialized;
        private bool awake;
        private bool driverInside;

        private FuelModule fuel;
        private CruiseControlModule cruiseControl;
        private TrailerHitchModule trailerHitch;
        private Rigidbody body;

        /// <summary>Awake once set up and woken (by a driver arriving); asleep vehicles stand still.</summary>
        public bool IsAwake => initialized && awake;

        public float SpeedSigned => speedSigned;

        public float VelocityMagnitude => Mathf.Abs(speedSigned);

        private bool Controllable => IsAwake && driverInside;

        private void Start()
        {
            fuel = GetComponent<FuelModuleWrapper>()?.module;
            cruiseControl = GetComponent<CruiseControlModuleWrapper>()?.module;
            trailerHitch = GetComponent<TrailerHitchModuleWrapper>()?.module;
            body = GetComponent<Rigidbody>();

            var transmission = powertrain.transmission;
            var lights = effectsManager.lightsManager;
            Hook(powertrain.engine.engineOnOffButton, ToggleEngine);
            Hook(brakes.handBrakeButton, () => brakes.handbrakeValue = brakes.handbrakeValue > 0.5f ? 0f : 1f);
            Hook(transmission.shiftUpButton, transmission.ShiftUp);
            Hook(transmission.neutralButton, () => transmission.ShiftInto(0, false));
            Hook(transmission.shiftDownButton, transmission.ShiftDown);
            if (cruiseControl != null)
                Hook(cruiseControl.button, ToggleCruiseControl);
            Hook(lights.lowBeamLightsButton, () => lights.lowBeamLights.On = !lights.lowBeamLights.On);
            Hook(lights.highBeamLightsButton, () => lights.highBeamLights.On = !lights.highBeamLights.On);
            Hook(lights.hazardLightsButton, () => lights.SetHazards(!lights.hazardsOn));

            soundManager.SetDefaults(this);
            effectsManager.exhaustSmoke.MYInitialize();
            initialized = true;
            OnVehicleInitialized.Invoke();
        }

        // The buttons are shared by every owned truck, so only the driven truck reacts.
        private void Hook(MobileInputButton button, UnityAction action)
        {
            if (button != null)
                button.onClick.AddListener(() => { if (Controllable) action(); });
        }

        private void ToggleEngine()
        {
            if (powertrain.engine.IsRunning)
                powertrain.engine.Stop();
            else if (fuel == null || fuel.amount > 0f)
                powertrain.engine.Start();
        }

        private void ToggleCruiseControl()
        {
            if (cruiseControl.active)
            {
                cruiseControl.Disable();
            }
            else
            {
                cruiseControl.targetSpeed = Speed;
                cruiseControl.Enable();
            }
        }

        // (custom) The driver sits in: the vehicle wakes and takes the on-screen controls.
        public void DriverHasArrived()
        {
            Wake();
            driverInside = true;
        }

        // (custom) The driver got out: the controls are let go and the vehicle rolls to a stop.
        public void DriverHasLeft()
        {
            driverInside = false;
            input.Clear();
            cruiseControl?.Disable();
            DriverLeft.Invoke();
        }

        public void Wake()
        {
            awake = true;
        }

        /// <summary>Parks the vehicle: engine off, no speed, no controls.</summary>
        public void Sleep()
        {
            awake = false;
            driverInside = false;
            speedSigned = 0f;
            input.Clear();
            cruiseControl?.Disable();
            powertrain.engine.Stop();
        }

        private void Update()
        {
            if (!initialized) return;
            if (Controllable) ShowButtonStates();
            effectsManager.exhaustSmoke.Update(powertrain.engine.IsRunning);
            soundManager.Update();
        }

        private void FixedUpdate()
        {
            if (!initialized) return;
            soundManager.FixedUpdate();
            if (!IsAwake) return;

            float dt = Time.fixedDeltaTime;
            var engine = powertrain.engine;
            var transmission = powertrain.transmission;

            // Input: the pedals and steering of the on-screen controls while the driver is inside.
            if (driverInside) Input.MobileVehicleInputProvider.ReadInto(input);
            else input.Clear();
            if (cruiseControl != null && cruiseControl.active)
            {
                if (input.Brakes > 0.1f || brakes.handbrakeValue > 0.1f || !engine.IsRunning || transmission.Gear <= 0)
                    cruiseControl.Disable();
                else
                    input.Throttle = Mathf.Max(input.Throttle, Mathf.Clamp01(cruiseControl.targetSpeed - Speed));
            }

            // Fuel: a running engine burns some at idle and more under throttle.
            if (engine.IsRunning && fuel != null)
            {
                fuel.amount = Mathf.Max(0f, fuel.amount - (0.002f + 0.02f * input.Throttle) * dt);
                if (fuel.amount <= 0f) engine.Stop();
            }

            // Drive: only a running engine in gear pulls, up to the top speed of the gear.
            int gear = transmission.Gear;
            float direction = gear > 0 ? 1f : gear < 0 ? -1f : 0f;
            float gearTopSpeed = transmission.TopSpeed(maxSpeed);
            if (engine.IsRunning && direction != 0f && speedSigned * direction < gearTopSpeed)
                speedSigned += input.Throttle * maxAcceleration * direction * dt;

            // Brakes, handbrake, rolling resistance and the body's drag slow it towards zero.
            float drag = body != null ? body.drag : 0f;
            float deceleration = input.Brakes * brakeDeceleration + brakes.handbrakeValue * handbrakeDeceleration
                + rollingDeceleration + drag * Speed;
            speedSigned = Mathf.MoveTowards(speedSigned, 0f, deceleration * dt);

            // Engine: RPM follows the road speed in gear, the throttle in neutral.
            float gearRatio = direction != 0f ? Mathf.Clamp01(Speed / gearTopSpeed) : input.Throttle;
            engine.Run(gearRatio, direction != 0f ? input.Throttle : 0f);
            if (transmission.transmissionType == 0) transmission.AutoShift(gearRatio);

            // Move the body forward by its speed, turning with the steering.
            if (speedSigned != 0f)
            {
                float yaw = input.Steering * maxYawRate * Mathf.Clamp01(Speed / 3f) * Mathf.Sign(speedSigned) * dt;
                transform.Rotate(0f, yaw, 0f);
                transform.position += transform.forward * (speedSigned * dt);
                if (trailerHitch != null) trailerHitch.Follow(transform);
            }
        }

        // The shared toggle buttons show the driven truck's own states.
        private void ShowButtonStates()
        {
            var lights = effectsManager.lightsManager;
            Tint(powertrain.engine.engineOnOffButton, powertrain.engine.IsRunning);
            Tint(brakes.handBrakeButton, brakes.handbrakeValue > 0.5f);
            Tint(cruiseControl?.button, cruiseControl != null && cruiseControl.active);
            Tint(lights.lowBeamLightsButton, lights.lowBeamLights.On);
            Tint(lights.highBeamLightsButton, lights.highBeamLights.On);
            Tint(lights.hazardLightsButton, lights.hazardsOn);
        }

        private static void Tint(MobileInputButton button, bool on)
        {
            if (button != null && button.targetGraphic != null)
                button.targetGraphic.color = on ? onColor : offColor;
        }
    }

    [System.Serializable]
    public class Brakes
    {
        // (custom) Toggles the handbrake.
        public MobileInputButton handBrakeButton;

        /// <summary>1 while the handbrake is on, 0 while off.</summary>
        public float handbrakeValue;
    }
}

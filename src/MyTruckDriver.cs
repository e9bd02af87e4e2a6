using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(CapsuleCollider))]
public class MyTruckDriver : MonoBehaviour
{
    [SerializeField] private GameObject DriverGO; // The game object that has render and capsule colliderf
    [SerializeField] private Rigidbody DriverRB;
    [SerializeField] private Transform DriverT;
    [SerializeField] private GameObject DriverJoysticksObj; // The joysticks object parent
    [SerializeField] private Joystick MoveDriverJoystick, RotateDriverJoystick; // IMPORTANT

    [SerializeField] private VehiclesManager VehicleManagerScript; // IMPORTANT

    [SerializeField] private AudioSource FootStepNoise; // The sound that plays when the driver walks
    private float _rotationY = 0F;

    private float MoveSpeed = 5f;
    private float RotateSpeed = 5f;

    private float gravity = 10.0f;
    private float maximumY = 60f;
    private float maxVelocityChange = 10.0f;
    private float minimumY = -60F;
    private float sensitivityX = 15f;
    private float sensitivityY = 15f;

    [SerializeField] private GameObject EnterVehcileButton; 
    private PELLANOR.Vehicle SelectedVehicle; // The vehicle that we will enter
    [SerializeField] private VehiclesManager VehicleChangerScript; // IMPORTANT. Used to enter the selected vehicle

    private float MinSpeedToEnterExit = 0.1f; // The speed we need to get below to be able to enter

    private void Awake()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        // Added once in Start, not OnEnable, so re-enabling the driver does not register the
        // listener twice.
        EnterVehcileButton.GetComponent<Button>().onClick.AddListener(EnterTheVehicle);
    }

    private void OnEnable()
    {
        if (DriverJoysticksObj)
        {
            DriverJoysticksObj.SetActive(true);
        }
    }

    /// <summary>
    /// Hides the joysticks and the enter button so no driver controls stay on screen while this
    /// component is off.
    /// </summary>
    private void OnDisable()
    {
        if (DriverJoysticksObj)
        {
            DriverJoysticksObj.SetActive(false);
        }

        if (EnterVehcileButton)
        {
            EnterVehcileButton.SetActive(false);
        }
    }

    // Once per physics step, so the forces below act the same at any frame rate.
    private void FixedUpdate()
    {
        //calculate forward movement
        Vector3 TargetVelocity = new Vector3(MoveDriverJoystick.Horizontal, 0, MoveDriverJoystick.Vertical);
        TargetVelocity = DriverT.TransformDirection(TargetVelocity);
        TargetVelocity *= MoveSpeed;
        Vector3 CurrentVelocity = DriverRB.velocity;
        // Only the gap to the joystick velocity is applied, limited to 10 per axis. Example:
        // standing still with the stick fully forward asks for a change of 5 along the driver's
        // facing.
        Vector3 VelocityChange = TargetVelocity - CurrentVelocity;
        VelocityChange.x = Mathf.Clamp(VelocityChange.x, -maxVelocityChange, maxVelocityChange);
        VelocityChange.z = Mathf.Clamp(VelocityChange.z, -maxVelocityChange, maxVelocityChange);
        // Y is zeroed so walking never cancels falling; gravity is added separately below.
        VelocityChange.y = 0;
        DriverRB.AddForce(VelocityChange, ForceMode.VelocityChange);

        float RotateSpeedModifier = Time.deltaTime * RotateSpeed;
        // Yaw builds on the current angle, while pitch is kept in _rotationY and clamped to
        // -60..60 so the view cannot flip over.
        var relativeRotationY = DriverT.localEulerAngles.y + RotateDriverJoystick.Direction.x * sensitivityX * RotateSpeedModifier;
        _rotationY += RotateDriverJoystick.Direction.y * sensitivityY * RotateSpeedModifier;
        _rotationY = Mathf.Clamp(_rotationY, minimumY, maximumY);
        // Pitch is negated, so pushing the stick up tilts the view up.
        DriverT.localEulerAngles = new Vector3(-_rotationY, relativeRotationY, 0);

        // Apply gravity
        DriverRB.AddForce(new Vector3(0, -gravity * DriverRB.mass, 0));

        //Monitor speed to see if noise should be on, if the speed is off then make sure footstep noise isnt playing because the player could be inthe vehicle
        //and the audio clip length is longer than the drivers vehicle RB speed
        float Speed = (int)CurrentVelocity.magnitude;
        // Speed was cut to a whole number, so anything under 1 counts as stopped and silences the
        // footsteps.
        if(Speed <= 0)
        {
            if(FootStepNoise.isPlaying)
                FootStepNoise.Stop();
        }
        else
        {
            if (!FootStepNoise.isPlaying)
                FootStepNoise.Play();
        }

        // Pitch rises with speed within 1 to 1.6: up to 2 gives 1, 3 gives 1.2, 4 or more gives
        // 1.6.
        FootStepNoise.pitch= Mathf.Clamp((Speed * 0.4f), 1f, 1.6f);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("TruckDoor"))
        {
            // The vehicle is looked up on the root of the door's hierarchy.
            SelectedVehicle = other.transform.root.GetComponent<PELLANOR.Vehicle>();

            // Speed is checked only on entering the trigger, not while the driver stays inside it.
            if(SelectedVehicle.Speed < MinSpeedToEnterExit)
                EnterVehcileButton.SetActive(true);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("TruckDoor"))
        {
            // Leaving the door clears the target along with the button.
            SelectedVehicle = null;
            EnterVehcileButton.SetActive(false);
        }
    }

    private void EnterTheVehicle()
    {
        VehicleChangerScript.EnterTheVehicle(SelectedVehicle.transform);
    }

    private void FootNoiseSoundWork()
    {
    }
}

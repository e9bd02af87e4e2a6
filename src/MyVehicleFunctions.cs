/*
 * Drives the cab features of one vehicle: the ABS and TCS modules, differential locks, a tag lift,
 * engine-brake drag, light groups, wipers, side mirrors, the driver seat, the cab window, and
 * levers that follow the handbrake and indicators. UpdateVehicleStatus writes saved on/off flags,
 * then UpdatePELLANORRelatedFuncs pulls every controller reference from the VehicleController,
 * subscribes to the indicator events, and re-applies each flag through its toggle with no flip. It
 * also starts the endless wiper coroutine. After that, UI handlers call the toggle and Operate
 * methods, and Update keeps the handbrake lever and drag in step each frame. The *_Engaged flags
 * are the shared state that the toggles, Update and the coroutines all read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PELLANOR.VehiclePhysics2;
using PELLANOR.VehiclePhysics2.Effects;
using PELLANOR.VehiclePhysics2.Powertrain;
using PELLANOR.VehiclePhysics2.VehicleGUI;
using PELLANOR.VehiclePhysics2.Sound.SoundComponents;
using PELLANOR.VehiclePhysics2.Modules.CruiseControl;
using PELLANOR.VehiclePhysics2.Modules.ABS;
using PELLANOR.VehiclePhysics2.Modules.TCS;

/// <summary>
/// Cab features for one driven truck. The PELLANOR references it needs are only fetched in
/// UpdatePELLANORRelatedFuncs, so AssignButtons and UpdateVehicleStatus must both run before any toggle,
/// Update with the handbrake lever, or indicator event can use them.
/// </summary>
public class MyVehicleFunctions : MonoBehaviour
{
    /// <summary>
    /// Each toggle and UpdateVehicleStatus paint a button's target graphic with enabledColor when
    /// its flag is set and with disabledColor otherwise.
    /// </summary>
    private Color disabledColor = new Color32(255, 255, 255, 255);
    private Color enabledColor = new Color32(76, 175, 80, 255);
    [HideInInspector]
    public bool ActiveVehicleInStart;
    /// <summary>
    /// Source of every module and component reference fetched in UpdatePELLANORRelatedFuncs; Update
    /// does nothing while it is not awake.
    /// </summary>
    [SerializeField] private VehicleController ThisVehicleScript;
    private LightsMananger ThisVehicleLightsScript;
    private Brakes ThisVehicleBrakesScript;
    /// <summary>
    /// These three come from wrapper components through ?., so each stays null when its wrapper is
    /// absent from the vehicle.
    /// </summary>
    private CruiseControlModule CruiseContModuleScript;
    private ABSModule ABS_System;
    private TCSModule TCS_System;
    private Button ABSButton;
    private Button TCSButton;
    private Button TagLiftButton;
    private Button DiffLockButton;
    private Button EngineBrakeButton;
    private Button VipersButton;
    /// <summary>
    /// Indexed by WiperOperateStatus, so it needs entries for modes 0 to 3.
    /// </summary>
    private Color32[] VipersButtonColours;
    [Header("Tag Lift System")]
    public bool TagLiftUser;
    [Header("If Using Tag Lift Then Assign Below, Otherwise Leave Empty")]
    [SerializeField] private Transform MyTagLift;
    [SerializeField] private AudioSource MyTagLiftSound;
    /// <summary>
    /// TagLiftMoving lets only one MoveTagLift run at a time; the two limits are local Y targets
    /// for the raised and lowered lift.
    /// </summary>
    private bool TagLiftMoving; [SerializeField] private float TagLiftMaxUpPos; [SerializeField] private float TagLiftMaxDownPos;
    [Header("Diff Lock System")]
    private DifferentialComponent[] MyDiffLockSystems;
    [SerializeField] private int MyWipersRotation = -1;
    [Header("Wipers")]
    [SerializeField] private Transform MyLeftWiper;
    [SerializeField] private Transform MyRightWiper;
    [SerializeField] private AudioSource WipersSound;
    private Vector3 LeftWiperStartRot; private Vector3 LeftWiperEndRot;
    private Vector3 RightWiperStartRot; private Vector3 RightWiperEndRot;
    /// <summary>
    /// Per mode 0 to 3, the speed is the seconds one sweep lasts and the gap is the pause after a
    /// full out-and-back cycle. Mode 0 therefore takes 1 + 1 + 2 = 4 s per cycle, mode 2 takes 1.5
    /// s, and mode 3 is parked.
    /// </summary>
    private float MyWiperMaxAngle = 90; private float[] MyWipersSpeeds = new float[] { 1f, 1f, 0.75f, 0f };
    private float[] MyWipersGaps = new float[] { 2f, 0f, 0f, 0f };
    /// <summary>
    /// Indexed by modes 0 to 2 only, one sound for the outward sweep and one for the return.
    /// </summary>
    [SerializeField] private AudioSource[] MyWipers1stRotSounds; [SerializeField] private AudioSource[] MyWipers2ndRotSounds;
    /// <summary>
    /// Wiper mode 0 to 3; 3 parks the wipers.
    /// </summary>
    private int WiperOperateStatus = 0;
    [Header("Engine Break System")]
    [SerializeField] private Rigidbody MyVehicleRB;
    private EngineBrakeComponent EngineBrakeScript;
    /// <summary>
    /// While the engine brake is on, Update switches between these: 0.15 when throttle is under
    /// 0.1, otherwise 0.01.
    /// </summary>
    private float DefaultRBDrag = 0.01f; private float EngineBreakRBDrag = 0.15f;
    /// <summary>
    /// One on/off flag per light group, in Awake's order: 0 fog, 1 beacon, 2 in-cab.
    /// </summary>
    [HideInInspector] public bool[] MyFBCLightsStatus = new bool[3];
    [Header("Vehicle Lights")]
    [SerializeField] private GameObject[] FogLights;
    [SerializeField] private GameObject[] BeaconLights;
    [SerializeField] private GameObject[] InCabinLights;
    private GameObject[][] MyFBCLights;
    [Header("Side Mirrors")]
    [SerializeField] private Transform[] MySideMirrors;
    [SerializeField] private float MirrorsMaxUpPos;
    [SerializeField] private float MirrorsMaxDownPos;
    [SerializeField] private float MirrorsMaxLeftPos;
    [SerializeField] private float MirrorsMaxRightPos;
    /// <summary>
    /// Degrees per second, scaled by deltaTime on each OperateSideMirrors call.
    /// </summary>
    private float MirrorsRotSpeed = 12;
    private Vector3 TempRot; private int PreviousMirrorIndex = -1;
    [Header("Driver Seat")]
    [SerializeField] private Transform MyDriverSeat;
    [SerializeField] private float SeatMaxUpPos;
    [SerializeField] private float SeatMaxDownPos;
    [SerializeField] private float SeatMaxForwardPos;
    [SerializeField] private float SeatMaxBackwardPos;
    /// <summary>
    /// Local units per second; holding a direction for 1 s moves the seat 0.1.
    /// </summary>
    private float DriverSeatSpeed = 0.1f;
    [Header("Cabin Window")]
    [SerializeField] private Transform MyCabWindow;
    [SerializeField] private float MyWindowMaxUpPos;
    [SerializeField] private float MyWindowMaxDownPos;
    [SerializeField] private AudioSource CabWindowSound;
    /// <summary>
    /// OperateCabWindow keeps these within -7 to 6 and 16000 to 22000.
    /// </summary>
    public float ReqdSoundAttenuation = -7f; public float ReqdLowPassFrequency = 16000f;
    /// <summary>
    /// ApplyCabWindowSettings derives the three speeds so that a full travel of window and sound
    /// takes WindowClosingTime seconds.
    /// </summary>
    private float ReqdSoundSpeed; private float ReqdLowPassSpeed; private float ReqdWindowSpeed; private int WindowClosingTime = 3;
    [HideInInspector]
    public bool ABS_Engaged, TCS_Engaged, DiffLocks_Engaged, TagLift_Engaged = false, EngineBrake_Engaged = false;
    [Header("Indicators And HandBrake Levers")]
    [SerializeField] private AudioSource LeverOperateSound;
    [SerializeField] private Transform IndicatorsLever;
    private Vector3 IndicatorsLeverDefaultRot; private float LeftIndicatorLeverZRot = 20f; private float RightIndicatorLeverZRot = -20f;
    [SerializeField] private Transform MyWipersLever;
    private Vector3 MyWipersLeverDefaultRot;
    /// <summary>
    /// Lever Z angle for each wiper mode; mode 3 returns it to 0.
    /// </summary>
    private float[] MyWipersLeverZRot = new float[] { -10f, -20f, -30f, 0f };
    /// <summary>
    /// Gates the handbrake code in Update; when a lever is absent, HandBrakeLeverDefaultRot falls
    /// back to the indicators lever's rotation.
    /// </summary>
    [SerializeField] private bool UsingHandBrakeLever;
    [SerializeField] private Transform HandBrakeLever;
    [SerializeField] private DashLight HandBrakeLight;
    private Vector3 HandBrakeLeverDefaultRot; private float HandBrakeLeverOnXRot = -20f;
    // Start is called before the first frame update

    void Awake()
    {
        // Groups the three light arrays so ToggleMyLights can pick one by index 0 to 2; Awake runs
        // before any caller can use it.
        MyFBCLights = new GameObject[3][];
        MyFBCLights[0] = FogLights;
        MyFBCLights[1] = BeaconLights;
        MyFBCLights[2] = InCabinLights;
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // While the vehicle sleeps, neither the lever nor the drag is touched.
        if (!ThisVehicleScript.IsAwake) { return; }
        if (UsingHandBrakeLever)
        {
            // The -20 target reads back as 340, so the check goes through DeltaAngle. With the
            // handbrake at 0.5 and the lever at 0, the difference is 20, so the lever snaps and
            // the sound plays once. On the next frame it reads 340, the difference is 0, and
            // nothing repeats.
            if (ThisVehicleBrakesScript.handbrakeValue > 0.1f && Mathf.Abs(Mathf.DeltaAngle(HandBrakeLever.localEulerAngles.x, HandBrakeLeverOnXRot)) > 0.01f)
            {
                HandBrakeLever.localEulerAngles = new Vector3(HandBrakeLeverOnXRot, HandBrakeLeverDefaultRot.y, HandBrakeLeverDefaultRot.z);
                LeverOperateSound.Play();
            }
            else if (ThisVehicleBrakesScript.handbrakeValue <= 0.1f && HandBrakeLever.localEulerAngles != HandBrakeLeverDefaultRot)
            {
                HandBrakeLever.localEulerAngles = HandBrakeLeverDefaultRot;
                LeverOperateSound.Play();
            }
        }
        // Drag is managed here only while the engine brake is on; turning it off through
        // ToggleMyEngineBreak or SwitchOffEngineBreak restores the default itself. The inner
        // checks avoid rewriting an unchanged value.
        if (EngineBrake_Engaged)
        {
            if (ThisVehicleScript.input.Throttle < 0.1f)
            {
                if (MyVehicleRB.drag != EngineBreakRBDrag)
                {
                    MyVehicleRB.drag = EngineBreakRBDrag;
                }
            }
            else
            {
                if (MyVehicleRB.drag != DefaultRBDrag)
                {
                    MyVehicleRB.drag = DefaultRBDrag;
                }
            }
        }
    }

    /// <summary>
    /// True flips the flag; false re-applies the current flag to the module and button, which is
    /// how UpdatePELLANORRelatedFuncs uses it.
    /// </summary>
    public void ToggleABS(bool ToggleThisFunction)
    {
        if (ToggleThisFunction) { ABS_Engaged = !ABS_Engaged; }
        ABS_System.LodIndex = -1;
        if (ABS_Engaged)
        {
            ABS_System.Enable();
        }
        else
        {
            ABS_System.Disable();
        }
        ABSButton.targetGraphic.color = (ABS_Engaged) ? enabledColor : disabledColor;
    }

    /// <summary>
    /// Same pattern as ToggleABS, for the TCS module.
    /// </summary>
    public void ToggleTCS(bool ToggleThisFunction)
    {
        if (ToggleThisFunction) { TCS_Engaged = !TCS_Engaged; }
        TCS_System.LodIndex = -1;
        if (TCS_Engaged)
        {
            TCS_System.Enable();
        }
        else
        {
            TCS_System.Disable();
        }
        TCSButton.targetGraphic.color = (TCS_Engaged) ? enabledColor : disabledColor;
    }

    public void ToggleTagLift(bool ToggleThisFunction)
    {
        // Without a tag lift, a saved engaged flag is still kept but never moves anything.
        if (!TagLiftUser) { TagLiftButton.targetGraphic.color = disabledColor; return; }
        if (ToggleThisFunction) { TagLift_Engaged = !TagLift_Engaged; }
        if (TagLift_Engaged)
        {
            // MoveTagLift exits at once if a move is already running; that move follows the flag
            // each frame, so a toggle during travel reverses the lift.
            StartCoroutine(MoveTagLift(TagLiftMaxUpPos));
        }
        else if (!TagLift_Engaged)
        {
            StartCoroutine(MoveTagLift(TagLiftMaxDownPos));
        }
        TagLiftButton.targetGraphic.color = (TagLift_Engaged) ? enabledColor : disabledColor;
    }

    /// <summary>
    /// The lift travels 0.1 local units per second, so a 0.3 span takes 3 s. MoveTowards lands
    /// exactly on the target, which lets the != loop condition end.
    /// </summary>
    IEnumerator MoveTagLift(float TargetPosY)
    {
        if (TagLiftMoving) { yield break; }
        TagLiftMoving = true;
        MyTagLiftSound.Play();
        while (MyTagLift.localPosition.y != TargetPosY)
        {
            Vector3 TempPos = MyTagLift.localPosition;
            TempPos.y = Mathf.MoveTowards(TempPos.y, TargetPosY, 0.1f * Time.deltaTime);
            MyTagLift.localPosition = TempPos;
            yield return null;
            // The target is re-read from the flag after each frame; this is what lets a later
            // toggle reverse a running move.
            TargetPosY = TagLift_Engaged ? TagLiftMaxUpPos : TagLiftMaxDownPos;
        }
        MyTagLiftSound.Stop();
        TagLiftMoving = false;
    }

    /// <summary>
    /// Locks or opens every differential together; with an empty array only the button changes.
    /// </summary>
    public void ToggleMyDiffLock(bool ToggleThisFunction)
    {
        if (ToggleThisFunction) { DiffLocks_Engaged = !DiffLocks_Engaged; }
        if (DiffLocks_Engaged)
        {
            foreach (DifferentialComponent DL in MyDiffLockSystems)
            {
                DL.differentialType = DifferentialComponent.Type.Locked;
            }
        }
        else if (!DiffLocks_Engaged)
        {
            foreach (DifferentialComponent DL in MyDiffLockSystems)
            {
                DL.differentialType = DifferentialComponent.Type.Open;
            }
        }
        DiffLockButton.targetGraphic.color = (DiffLocks_Engaged) ? enabledColor : disabledColor;
    }

    /// <summary>
    /// The value must be 0 to 3, since it indexes the colours and lever angles. RunWipers reads it
    /// at each step, so the new mode shows at its next step.
    /// </summary>
    public void NewWipersOperate(int NewWiperOperateStatus)
    {
        WiperOperateStatus = NewWiperOperateStatus;
        VipersButton.targetGraphic.color = VipersButtonColours[WiperOperateStatus];
        MyWipersLever.localEulerAngles = new Vector3(MyWipersLeverDefaultRot.x, MyWipersLeverDefaultRot.y, MyWipersLeverZRot[WiperOperateStatus]);
        LeverOperateSound.Play();
    }

    /// <summary>
    /// Started once per ApplyWipersSettings and never stopped. Each loop does one cycle for the
    /// current mode, then waits that mode's gap. WaitForSeconds(0) in the parked mode still yields,
    /// so it polls at least once per frame.
    /// </summary>
    IEnumerator RunWipers()
    {
        while (true)
        {
            if (WiperOperateStatus < 3)
            {
                MyWipers1stRotSounds[WiperOperateStatus].Play();
                yield return SweepWipers(LeftWiperEndRot, RightWiperEndRot, MyWipersSpeeds[WiperOperateStatus]);
                MyWipers2ndRotSounds[WiperOperateStatus].Play();
                yield return SweepWipers(LeftWiperStartRot, RightWiperStartRot, MyWipersSpeeds[WiperOperateStatus]);
            }
            else if (WiperOperateStatus > 2)
            {
                // Parked wipers that are away from rest return to it in 0.75 s and then stay
                // still.
                if (MyLeftWiper.localEulerAngles != LeftWiperStartRot ||
                    MyRightWiper.localEulerAngles != RightWiperStartRot)
                {
                    yield return SweepWipers(LeftWiperStartRot, RightWiperStartRot, 0.75f);
                }
            }
            yield return new WaitForSeconds(MyWipersGaps[WiperOperateStatus]);
        }
    }

    /// <summary>
    /// The start rotation is captured once, so t = counter / duration runs linearly from 0. At 60
    /// fps with a 1 s duration it grows about 0.0167 per frame, and Quaternion.Lerp clamps the
    /// final overshoot to exactly the target.
    /// </summary>
    IEnumerator SweepWipers(Vector3 LeftWiperTargetRot, Vector3 RightWiperTargetRot, float duration)
    {
        Quaternion LeftWiperCurrRot = Quaternion.Euler(MyLeftWiper.localEulerAngles);
        Quaternion RightWiperCurrRot = Quaternion.Euler(MyRightWiper.localEulerAngles);
        float counter = 0f;
        while (counter < duration)
        {
            counter += Time.deltaTime;
            MyLeftWiper.localRotation = Quaternion.Lerp(LeftWiperCurrRot, Quaternion.Euler(LeftWiperTargetRot), counter / duration);
            MyRightWiper.localRotation = Quaternion.Lerp(RightWiperCurrRot, Quaternion.Euler(RightWiperTargetRot), counter / duration);
            yield return null;
        }
    }

    /// <summary>
    /// Engaging switches cruise control off. Disengaging restores default drag, because Update
    /// stops managing drag once the flag is false.
    /// </summary>
    public void ToggleMyEngineBreak(bool ToggleThisFunction)
    {
        if (ToggleThisFunction) { EngineBrake_Engaged = !EngineBrake_Engaged; }
        EngineBrakeScript.CanPlaySound = EngineBrake_Engaged;
        if (EngineBrake_Engaged)
        {
            CruiseContModuleScript.Disable();
        }
        if (!EngineBrake_Engaged)
        {
            MyVehicleRB.drag = DefaultRBDrag;
        }
        EngineBrakeButton.targetGraphic.color = (EngineBrake_Engaged) ? enabledColor : disabledColor;
    }

    /// <summary>
    /// Forces the same end state as toggling off, whatever the current flag is, and leaves cruise
    /// control alone.
    /// </summary>
    public void SwitchOffEngineBreak()
    {
        EngineBrake_Engaged = false;
        EngineBrakeScript.CanPlaySound = false;
        MyVehicleRB.drag = DefaultRBDrag;
        EngineBrakeButton.targetGraphic.color = (EngineBrake_Engaged) ? enabledColor : disabledColor;
    }

    /// <summary>
    /// MyLightSeq must be 0 to 2. The method flips that group's flag, applies it to each object and
    /// returns the new state; the first call with 1 turns the beacons on and returns true.
    /// </summary>
    public bool ToggleMyLights(int MyLightSeq)
    {
        GameObject[] MyLightsArray = MyFBCLights[MyLightSeq];
        MyFBCLightsStatus[MyLightSeq] = !MyFBCLightsStatus[MyLightSeq];
        foreach (GameObject GO in MyLightsArray)
        {
            GO.SetActive(MyFBCLightsStatus[MyLightSeq]);
        }
        return MyFBCLightsStatus[MyLightSeq];
    }

    public void OperateSideMirrors(int SelectedMirror, int MoveDir)
    {
        // TempRot carries the mirror angle between calls and is only reloaded when the selected
        // mirror changes; no mirror is selected before the first call (-1), so the first one also
        // starts from its real rotation. A reload reads the angles as signed degrees (354 as -6),
        // as the clamp limits are.
        if (SelectedMirror != PreviousMirrorIndex)
        {
            TempRot = MySideMirrors[SelectedMirror].localEulerAngles;
            TempRot = new Vector3(Mathf.DeltaAngle(0, TempRot.x), Mathf.DeltaAngle(0, TempRot.y), TempRot.z);
        }
        // MoveDir 0 and 1 tilt around X, and 2 and 3 turn around Y, by 12 degrees per second of
        // frame time. Any other value only re-clamps and rewrites the current angle.
        if (MoveDir == 0)
        {
            TempRot.x += Time.deltaTime * MirrorsRotSpeed;
        }
        else if (MoveDir == 1)
        {
            TempRot.x -= Time.deltaTime * MirrorsRotSpeed;
        }
        else if (MoveDir == 2)
        {
            TempRot.y += Time.deltaTime * MirrorsRotSpeed;
        }
        else if (MoveDir == 3)
        {
            TempRot.y -= Time.deltaTime * MirrorsRotSpeed;
        }
        // The clamp limits are signed Euler degrees, for example -15 to 15.
        TempRot.x = Mathf.Clamp(TempRot.x, MirrorsMaxDownPos, MirrorsMaxUpPos);
        TempRot.y = Mathf.Clamp(TempRot.y, MirrorsMaxLeftPos, MirrorsMaxRightPos);
        // Z keeps the value read at the last reload.
        MySideMirrors[SelectedMirror].localEulerAngles = TempRot;
        PreviousMirrorIndex = SelectedMirror;
    }

    public void OperateDriverSeat(int MoveDir)
    {
        // The seat position is read fresh on every call, and both axes are clamped each time, so
        // any call pulls an out-of-range seat back within the limits.
        Vector3 TempPos = MyDriverSeat.localPosition;
        if (MoveDir == 0)
        {
            TempPos.y += Time.deltaTime * DriverSeatSpeed;
        }
        else if (MoveDir == 1)
        {
            TempPos.y -= Time.deltaTime * DriverSeatSpeed;
        }
        else if (MoveDir == 2)
        {
            TempPos.z += Time.deltaTime * DriverSeatSpeed;
        }
        else if (MoveDir == 3)
        {
            TempPos.z -= Time.deltaTime * DriverSeatSpeed;
        }
        TempPos.y = Mathf.Clamp(TempPos.y, SeatMaxDownPos, SeatMaxUpPos);
        TempPos.z = Mathf.Clamp(TempPos.z, SeatMaxBackwardPos, SeatMaxForwardPos);
        MyDriverSeat.localPosition = TempPos;
    }

    public void OperateCabWindow(int MoveDir)
    {
        // 99 signals the control was released: the sound stops and the window stays put.
        if (MoveDir == 99)
        {
            if (CabWindowSound.isPlaying)
            {
                CabWindowSound.Stop();
            }
            return;
        }
        if (!CabWindowSound.isPlaying)
        {
            CabWindowSound.Play();
        }
        // 0 raises the window; every other value except 99 lowers it.
        float WindowDir = (MoveDir == 0) ? 1 : -1;
        // The limit checks compare exact values; the clamp below writes those exact values once
        // the window reaches a limit, so the sound stops there.
        if (WindowDir == 1 && MyCabWindow.localPosition.y == MyWindowMaxUpPos)
        {
            if (CabWindowSound.isPlaying)
            {
                CabWindowSound.Stop();
            }
            return;
        }
        else if (WindowDir == -1 && MyCabWindow.localPosition.y == MyWindowMaxDownPos)
        {
            if (CabWindowSound.isPlaying)
            {
                CabWindowSound.Stop();
            }
            return;
        }
        Vector3 TempPos = MyCabWindow.localPosition;
        // ReqdWindowSpeed covers the whole range in 3 s; a 0.6 range moves 0.2 units per second.
        TempPos.y += Time.deltaTime * WindowDir * ReqdWindowSpeed;
        TempPos.y = Mathf.Clamp(TempPos.y, MyWindowMaxDownPos, MyWindowMaxUpPos);
        MyCabWindow.localPosition = TempPos;
        // Raising the window lowers the attenuation toward -7 and the low-pass frequency toward
        // 16000, where both start with the window closed.
        ReqdSoundAttenuation -= ReqdSoundSpeed * WindowDir * Time.deltaTime;
        ReqdSoundAttenuation = Mathf.Clamp(ReqdSoundAttenuation, -7f, 6f);
        ReqdLowPassFrequency -= ReqdLowPassSpeed * WindowDir * Time.deltaTime;
        ReqdLowPassFrequency = Mathf.Clamp(ReqdLowPassFrequency, 16000f, 22000f);
    }

    /// <summary>
    /// Listener for the indicators switching off, added in UpdatePELLANORRelatedFuncs.
    /// </summary>
    void OnIndicatorsDisEngaged()
    {
        if (IndicatorsLever.localEulerAngles != IndicatorsLeverDefaultRot)
        {
            IndicatorsLever.localEulerAngles = IndicatorsLeverDefaultRot;
            LeverOperateSound.Play();
        }
    }

    void OnLeftIndicatorActive()
    {
        // The right lever's -20 reads back as 340, so its check goes through DeltaAngle, as the
        // handbrake lever's does.
        if (IndicatorsLever.localEulerAngles.z != LeftIndicatorLeverZRot)
        {
            IndicatorsLever.localEulerAngles = new Vector3(IndicatorsLeverDefaultRot.x, IndicatorsLeverDefaultRot.y, LeftIndicatorLeverZRot);
            LeverOperateSound.Play();
        }
    }

    void OnRightIndicatorActive()
    {
        if (Mathf.Abs(Mathf.DeltaAngle(IndicatorsLever.localEulerAngles.z, RightIndicatorLeverZRot)) > 0.01f)
        {
            IndicatorsLever.localEulerAngles = new Vector3(IndicatorsLeverDefaultRot.x, IndicatorsLeverDefaultRot.y, RightIndicatorLeverZRot);
            LeverOperateSound.Play();
        }
    }

    /// <summary>
    /// Restores saved flags and button colours, then fetches references and pushes the flags into
    /// the vehicle's modules. AssignButtons must have run first, because the buttons are painted
    /// here.
    /// </summary>
    public void UpdateVehicleStatus(bool absStatus, bool tcsStatus, bool tagLiftStatus, bool diffLockStatus, bool engineBrakekStatus)
    {
        ABS_Engaged = absStatus;
        TCS_Engaged = tcsStatus;
        TagLift_Engaged = tagLiftStatus;
        DiffLocks_Engaged = diffLockStatus;
        EngineBrake_Engaged = engineBrakekStatus;
        ABSButton.targetGraphic.color = (ABS_Engaged) ? enabledColor : disabledColor;
        TCSButton.targetGraphic.color = (TCS_Engaged) ? enabledColor : disabledColor;
        TagLiftButton.targetGraphic.color = (TagLift_Engaged) ? enabledColor : disabledColor;
        DiffLockButton.targetGraphic.color = (DiffLocks_Engaged) ? enabledColor : disabledColor;
        EngineBrakeButton.targetGraphic.color = (EngineBrake_Engaged) ? enabledColor : disabledColor;
        UpdatePELLANORRelatedFuncs();
    }

    void UpdatePELLANORRelatedFuncs()
    {
        ThisVehicleLightsScript = ThisVehicleScript.effectsManager.lightsManager;
        ThisVehicleBrakesScript = ThisVehicleScript.brakes;
        EngineBrakeScript = ThisVehicleScript.soundManager.engineBrakeComponent;
        // ToArray takes a snapshot, so ToggleMyDiffLock only reaches differentials present at this
        // call.
        MyDiffLockSystems = ThisVehicleScript.powertrain.differentials.ToArray();
        ABS_System = ThisVehicleScript.GetComponent<ABSModuleWrapper>()?.module;
        TCS_System = ThisVehicleScript.GetComponent<TCSModuleWrapper>()?.module;
        CruiseContModuleScript = ThisVehicleScript.GetComponent<CruiseControlModuleWrapper>()?.module;
        // Default lever rotations are captured here, so the levers must be at rest when this runs.
        IndicatorsLeverDefaultRot = IndicatorsLever.localEulerAngles;
        HandBrakeLeverDefaultRot = (HandBrakeLever != null) ? HandBrakeLever.localEulerAngles : IndicatorsLever.localEulerAngles;
        ThisVehicleLightsScript.OnIndicatorsDisEngaged.AddListener(OnIndicatorsDisEngaged);
        ThisVehicleLightsScript.OnLeftIndicatorOn.AddListener(OnLeftIndicatorActive);
        ThisVehicleLightsScript.OnRightIndicatorOn.AddListener(OnRightIndicatorActive);
        // False re-applies each restored flag without flipping it.
        ToggleABS(false);
        ToggleTCS(false);
        ToggleTagLift(false);
        ToggleMyDiffLock(false);
        ToggleMyEngineBreak(false);
        ApplyCabWindowSettings();
        ApplyWipersSettings();
        // Runs last, after every reference and setting is in place.
        if (!ActiveVehicleInStart)
        {
            ThisVehicleScript.Sleep();
            ThisVehicleScript.DriverLeft.Invoke();
        }
    }

    void ApplyCabWindowSettings()
    {
        // Abs makes the speed independent of which limit is larger; a range from 0.2 to 0.8 gives
        // 0.6 / 3 = 0.2 units per second.
        float MaxWindowOperatingRange = Mathf.Abs(MyWindowMaxUpPos - MyWindowMaxDownPos);
        ReqdWindowSpeed = MaxWindowOperatingRange / WindowClosingTime;
        // 13/3 is about 4.33 and 6000/3 = 2000, so the attenuation span of 13 takes the window's
        // 3 s.
        ReqdSoundSpeed = 13f / WindowClosingTime;
        // This is integer division: 6000 / 3 is exactly 2000, but a closing time of 7 would give
        // 857.
        ReqdLowPassSpeed = 6000 / WindowClosingTime;
    }

    void ApplyWipersSettings()
    {
        // Start rotations are the wipers' rotations at this call. The end rotations set Z to +90
        // on the left and -90 on the right, as absolute angles rather than offsets from the start.
        LeftWiperStartRot = MyLeftWiper.localEulerAngles;
        LeftWiperEndRot = new Vector3(LeftWiperStartRot.x, LeftWiperStartRot.y, MyWiperMaxAngle);
        RightWiperStartRot = MyRightWiper.localEulerAngles;
        RightWiperEndRot = new Vector3(RightWiperStartRot.x, RightWiperStartRot.y, -MyWiperMaxAngle);
        MyWipersLeverDefaultRot = MyWipersLever.localEulerAngles;
        // The coroutine begins parked until NewWipersOperate selects a mode.
        WiperOperateStatus = 3;
        StartCoroutine(RunWipers());
    }

    /// <summary>
    /// Only stores references. The colours array must cover wiper modes 0 to 3, and this must run
    /// before UpdateVehicleStatus paints the buttons.
    /// </summary>
    public void AssignButtons(Button absButton, Button tcsButton, Button tagLiftButton, Button diffLockButton, Button engineBrakeButton, 
        Button vipersButton, Color32[] viperButtonColours)
    {
        ABSButton = absButton;
        TCSButton = tcsButton;
        TagLiftButton = tagLiftButton;
        DiffLockButton = diffLockButton;
        EngineBrakeButton = engineBrakeButton;
        VipersButton = vipersButton;
        VipersButtonColours = viperButtonColours;
    }
}

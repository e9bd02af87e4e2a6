/*
 * Loads the player's saved game into the scene and keeps the owned trucks, trailers and sites, the
 * on-screen driving controls and the graphics settings in step with one PlayerStatus object. Awake
 * reads or creates the status, and LoadMajorItems then turns on owned sites, places the driver,
 * spawns trailers at once and trucks in a coroutine that waits for them. Vehicles that have never
 * been placed go to the first free delivery bay, or are queued and retried later. Entering and
 * leaving a truck rebinds the shared buttons and moves the driver. The settings setters and
 * SaveGameFiles write the status back through SaveLoadSystem.
 */
using PELLANOR.Common.Cameras;
using PELLANOR.Common.Input;
using PELLANOR.VehiclePhysics2;
using PELLANOR.VehiclePhysics2.Effects;
using PELLANOR.VehiclePhysics2.Input;
using PELLANOR.VehiclePhysics2.Modules.CruiseControl;
using PELLANOR.VehiclePhysics2.Powertrain;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

public class VehiclesManager : MonoBehaviour
{
    /// <summary>
    /// Owned vehicles are told apart later only by tag suffix (EndsWith "Truck" or "Trailer"), so
    /// both tags must keep those endings.
    /// </summary>
    private string OwnedTruckTag = "OwnedTruck";
    private string OwnedTrailerTag = "OwnedTrailer";

    /// <summary>
    /// When true, Awake only saves a fresh status holding the driver's current pose and loads
    /// nothing; Start still wires the buttons.
    /// </summary>
    public bool Testing = false;

    [SerializeField]
    private GameObject LoadingLevelScreen;

    [SerializeField]
    private GameObject LoadingLevelScreenInfoObj;
    [SerializeField]
    private Text LoadingLevelScreenInfoTxt;
    [SerializeField]
    private Animation LoadingLevelScreenAnim;

    [SerializeField]
    private Transform[] AllTrucksPrefabs;
    /// <summary>
    /// Cached from AllTrucksPrefabs.Length in Awake; LoadOwnedTrucks indexes TrucksStatus and the
    /// other truck arrays up to it, so those saved arrays must be at least this long.
    /// </summary>
    private int TotalTrucksPrefabs;

    private MyDetectTrailer ActiveTruckDetectTrailerScript;
    private List<Transform> PlayerOwnedTrucks = new List<Transform>();
    private VehicleController ActiveTruckVCScript;
    private MyVehicleFunctions ActiveTruckFuncScript;

    /// <summary>
    /// Filled in UpdateOwnedTruck in the same order as PlayerOwnedTrucks, so that a settings change
    /// can be pushed to every spawned truck.
    /// </summary>
    private List<TransmissionComponent> OwnedTrucksTransmissions = new List<TransmissionComponent>();
    private List<CameraChanger> OwnedTrucksCamChangers = new List<CameraChanger>();
    private List<VehicleParts> OwnedTrucksPartsScript = new List<VehicleParts>();
    /// <summary>
    /// Holds two plates per truck and one per trailer, so that SetAllVehiclesNumberPlates can
    /// rename all of them.
    /// </summary>
    private List<TextMeshPro> OwnedVehiclesNumberPlates = new List<TextMeshPro>();
    /// <summary>
    /// Prefab index of the truck last entered; -1 until EnterTheVehicle first runs.
    /// </summary>
    private int ActiveTruckIndex = -1;

    private Transform ActiveTruckExitPoint;
    private Transform ActiveTruck;
    /// <summary>
    /// Set by the first truck whose index matches TruckToDriveInStartIndex, so at most one truck is
    /// entered during loading.
    /// </summary>
    private bool FoundTruckToDriveInStart = false;
    /// <summary>
    /// Together with AllTrailersDone, this flag releases the loading screen and the queued-delivery
    /// coroutine.
    /// </summary>
    private bool AllTrucksDone = false;


    [SerializeField]
    private Transform[] AllTrailersPrefabs;
    private int TotalTrailersPrefabs;
    private List<Transform> PlayerOwnedTrailers = new List<Transform>();
    /// <summary>
    /// Trailers that have been hitched this session; SaveGameFiles writes poses only for these.
    /// </summary>
    private List<Transform> AllConnectedTrailers = new List<Transform>();
    private bool AllTrailersDone = false;

    [SerializeField]
    private Transform[] DeliveryBays;
    /// <summary>
    /// Holds prefabs, not instances, that had no free bay on load; DeliverNotDeliveredVehicles
    /// spawns them later.
    /// </summary>
    private List<Transform> NotDeliveredVehicles = new List<Transform>();
    [SerializeField]
    private GameObject EmptyDelBaysMsgObj;
    [SerializeField]
    private GameObject EmptyDelBaysTriangleObj;


    [SerializeField]
    private GameObject[] AllSites;
    private List<GameObject> PlayerOwnedSites = new List<GameObject>();
    private int TotalSites;

    public Transform TruckDriver;
    [SerializeField]
    private MyTruckDriver TruckDriverScript;
    private bool TruckDriverIsInsideCab;
    [SerializeField]
    private AudioSource TruckDoorSound;

    [SerializeField]
    private MyOnScreenGUIs OnScreenGUIScript;

    [SerializeField]
    private GameObject SteeringControlsObj;
    [SerializeField]
    private MobileVehicleInputProvider PELLANORSteerControlsScript;
    [SerializeField]
    private GameObject ButtonsControlsObj;
    [SerializeField]
    private Button[] TransmissionControlsButts;
    [SerializeField]
    private Sprite[] AutoTransmissionControlsImg;
    [SerializeField]
    private Sprite[] ManTransmissionControlsImg;

    [SerializeField]
    private GameObject AllXtraVegetationObject;

    [SerializeField]
    private Light MyDirectionalLight;
    [SerializeField]
    private GameObject AllTreesShadowsObject;
    [SerializeField]
    private GameObject AllGrassShadowsObject;

    [SerializeField]
    private Button PauseMenuButton;
    [SerializeField]
    private GameObject PauseMenu;
    [SerializeField]
    private PauseMenu PauseMenuScript;
    [SerializeField]
    private SettingsMenu SettingsMenuScript;

    [HideInInspector]
    public PlayerStatus PlayerStatusFile;

    [Header("Some Buttons To Change Colours")]
    [SerializeField]
    private MobileInputButton ShiftUpButton;
    [SerializeField]
    private MobileInputButton NeutralButton;
    [SerializeField]
    private MobileInputButton ShiftDownButton;
    [SerializeField]
    private Button AttachTrailerButton;
    [SerializeField]
    private MobileInputButton EngineOnOffButton;
    [SerializeField]
    private MobileInputButton HandBrakeButton;
    [SerializeField]
    private MobileInputButton CruiseControlButton;
    [SerializeField]
    private MobileInputButton LowBeamLightsButton;
    [SerializeField]
    private MobileInputButton HighBeamLightsButton;
    [SerializeField]
    private MobileInputButton HazardLightsButton;
    [SerializeField]
    private Button ABSButton;
    [SerializeField]
    private Button TCSButton;
    [SerializeField]
    private Button TagLiftButton;
    [SerializeField]
    private Button DiffLockButton;
    [SerializeField]
    private MobileInputButton EngineBrakeButton;
    [SerializeField]
    private Button VipersButton;
    [SerializeField]
    private Color32[] VipersButtonColours;
    [SerializeField]
    private MobileInputButton HighBeamFlashButton;

    /// <summary>
    /// Translucent white (alpha 112) that ChangeButtonsColour paints onto the shared buttons when
    /// the driven truck changes.
    /// </summary>
    private Color disabledColor = new Color32(255, 255, 255, 112);
    private Color enabledColor = new Color32(76, 175, 80, 112);


    private GameObject CurrVehicleHighBeamFlash;

    private bool FirstTimeInLevel = true;
    /// <summary>
    /// Stays true until ApplyPlayerSettings ends, so the setters it calls do not save the status
    /// they have just read.
    /// </summary>
    private bool StartOfTheGame = true;



    private void Awake()
    {
        if (Testing)
        {
            PlayerStatusFile = new PlayerStatus();
            PlayerStatusFile.PlayerPos = GetFloatArray(TruckDriver.localPosition);
            PlayerStatusFile.PlayerRot = GetFloatArray(TruckDriver.localEulerAngles);
            SaveLoadSystem.SavePlayerStatus(PlayerStatusFile);
            return;
        }

        TotalTrucksPrefabs = AllTrucksPrefabs.Length;
        TotalTrailersPrefabs = AllTrailersPrefabs.Length;
        TotalSites = AllSites.Length;
        LoadPlayerProfile();
    }

    private void Start()
    {
        PauseMenuButton.onClick.AddListener(OpenPauseMenu);
        NeutralButton.onClick.AddListener(NeutralGearShift);
        AttachTrailerButton.onClick.AddListener(AttachTheTrailer);
        EngineBrakeButton.onClick.AddListener(OperateEngineBreak);
    }
    /// <summary>
    /// The flash object is only driven while the driver is in a cab: it is on for exactly as long
    /// as the flash button is held.
    /// </summary>
    private void LateUpdate()
    {
        if (TruckDriverIsInsideCab)
            if (CurrVehicleHighBeamFlash)
            {
                if (HighBeamFlashButton.isPressed)
                    CurrVehicleHighBeamFlash.SetActive(true);
                else
                    CurrVehicleHighBeamFlash.SetActive(false);
            }
    }

    /// <summary>
    /// The "Loading Environment" screen stays up until both vehicle flags are set, then plays its
    /// animation and hides once the clip has run.
    /// </summary>
    private IEnumerator SetUpLoadingScreen()
    {
        LoadingLevelScreen.SetActive(true);
        LoadingLevelScreenInfoTxt.text = "Loading Environment";
        yield return new WaitUntil(() => AllTrailersDone && AllTrucksDone);
        LoadingLevelScreenAnim.Play();
        LoadingLevelScreenInfoObj.SetActive(false);
        yield return new WaitForSeconds(LoadingLevelScreenAnim.clip.length);
        LoadingLevelScreen.SetActive(false);
    }
    /// <summary>
    /// The loading screen coroutine starts first so that it is showing before any vehicles spawn.
    /// </summary>
    private void LoadPlayerProfile()
    {
        StartCoroutine(SetUpLoadingScreen());
        PlayerStatusFile = SaveLoadSystem.LoadPlayerStatus();
        // A null result means no save exists; a new default status is then saved at once, and the
        // level is treated as entered for the first time.
        if (PlayerStatusFile != null)
        {
            FirstTimeInLevel = false;
        }
        else
        {
            PlayerStatusFile = new PlayerStatus();
            FirstTimeInLevel = true;
            SaveLoadSystem.SavePlayerStatus(PlayerStatusFile);
        }
        LoadMajorItems();
    }

    private void OpenPauseMenu()
    {
        PauseMenu.SetActive(true);
    }
    /// <summary>
    /// These run synchronously inside Awake, before LoadOwnedTrucks has spawned any truck, so
    /// per-truck values (camera distance, mileage unit, transmission, plates) are applied in
    /// UpdateOwnedTruck instead. Graphics quality is set before shadow distance because
    /// SetMasterShadowsDistance changes the render pipeline asset of the current quality level.
    /// </summary>
    private void ApplyPlayerSettings()
    {
        ChangeTransmissionButtsImages(PlayerStatusFile.transmissionType);
        SetSteeringControl(PlayerStatusFile.steeringControlType);
        SetPedalControls(PlayerStatusFile.pedalsControlType);
        SetGraphicsQuality(PlayerStatusFile.graphicsQualityStatus);
        SetXtraVegetationDetail(PlayerStatusFile.vegetationDetailsStatus);
        SetMasterShadows(PlayerStatusFile.shadowsStatus);
        SetMasterShadowsDistance(PlayerStatusFile.shadowsDistance);
        SetTreesShadows(PlayerStatusFile.treeShadowsStatus);
        SetGrassShadows(PlayerStatusFile.grassShadowsStatus);
        UpdateSettingsMenuButtons();
        StartOfTheGame = false;
    }
    public void SetTransmissionType(int NewTransmissionType)
    {
        PlayerStatusFile.transmissionType = NewTransmissionType;
        // The new type is pushed to spawned trucks only after start-up, because no trucks exist
        // while ApplyPlayerSettings runs.
        if (!StartOfTheGame)
        {
            SaveLoadSystem.SavePlayerStatus(PlayerStatusFile);
            for (int i = 0; i < OwnedTrucksTransmissions.Count; i++)
                OwnedTrucksTransmissions[i].SelectTransmissionType(NewTransmissionType);
        }
        ChangeTransmissionButtsImages(NewTransmissionType);
    }
    /// <summary>
    /// Type 0 gives the automatic sprites and 1 the manual ones, for the first two transmission
    /// buttons; any other value leaves the sprites as they are.
    /// </summary>
    private void ChangeTransmissionButtsImages(int NewTransmissionType)
    {
        for (int i = 0; i < 2; i++)
        {
            if (NewTransmissionType == 0)
                TransmissionControlsButts[i].image.sprite = AutoTransmissionControlsImg[i];
            else if (NewTransmissionType == 1)
                TransmissionControlsButts[i].image.sprite = ManTransmissionControlsImg[i];
        }
    }
    public void SetCamViewDist(int CamNewDistStatus)
    {
        PlayerStatusFile.cameraViewDistance = CamNewDistStatus;
        if (!StartOfTheGame)
        {
            SaveLoadSystem.SavePlayerStatus(PlayerStatusFile);
        }
        for (int i = 0; i < OwnedTrucksCamChangers.Count; i++)
            OwnedTrucksCamChangers[i].ChangeCameraViewDistance(CamNewDistStatus);
    }
    public void SetMilageCounterUnit(int NewMilageCounterUnit)
    {
        PlayerStatusFile.milageCounterUnitType = NewMilageCounterUnit;
        if (!StartOfTheGame)
        {
            SaveLoadSystem.SavePlayerStatus(PlayerStatusFile);
        }
        for (int i = 0; i < OwnedTrucksPartsScript.Count; i++)
            OwnedTrucksPartsScript[i].MilageCounterUnitType = NewMilageCounterUnit;
    }
    public void SetAllVehiclesNumberPlates(string PlayerNewName)
    {
        PlayerStatusFile.playerName = PlayerNewName;
        if (!StartOfTheGame)
        {
            SaveLoadSystem.SavePlayerStatus(PlayerStatusFile);
        }
        for (int i = 0; i < OwnedVehiclesNumberPlates.Count; i++)
            OwnedVehiclesNumberPlates[i].text = PlayerNewName;
    }
    public void SetGraphicsQuality(int NewGraphicsQuality)
    {
        PlayerStatusFile.graphicsQualityStatus = NewGraphicsQuality;
        if (!StartOfTheGame)
        {
            SaveLoadSystem.SavePlayerStatus(PlayerStatusFile);
        }
        QualitySettings.SetQualityLevel(NewGraphicsQuality);
    }
    public void SetXtraVegetationDetail(bool NewVegetationDetailStatus)
    {
        PlayerStatusFile.vegetationDetailsStatus = NewVegetationDetailStatus;
        if (!StartOfTheGame)
        {
            SaveLoadSystem.SavePlayerStatus(PlayerStatusFile);
        }
        AllXtraVegetationObject.SetActive(NewVegetationDetailStatus);
    }
    public void SetMasterShadows(bool EnableShadows)
    {
        PlayerStatusFile.shadowsStatus = EnableShadows;
        if (!StartOfTheGame)
        {
            SaveLoadSystem.SavePlayerStatus(PlayerStatusFile);
        }
        // True gives hard shadows and false none; soft shadows are never chosen here.
        if (!EnableShadows)
            MyDirectionalLight.shadows = LightShadows.None;
        else if (EnableShadows)
            MyDirectionalLight.shadows = LightShadows.Hard;
    }
    public void SetMasterShadowsDistance(int NewShadowDist)
    {
        PlayerStatusFile.shadowsDistance = NewShadowDist;
        if (!StartOfTheGame)
        {
            SaveLoadSystem.SavePlayerStatus(PlayerStatusFile);
        }
        // QualitySettings.renderPipeline is the asset of the active quality level, and the cast
        // assumes it is a URP asset.
        UniversalRenderPipelineAsset asset = (UniversalRenderPipelineAsset)QualitySettings.renderPipeline;
        asset.shadowDistance = NewShadowDist;
    }
    public void SetTreesShadows(bool ShadowStatus)
    {
        PlayerStatusFile.treeShadowsStatus = ShadowStatus;
        if (!StartOfTheGame)
        {
            SaveLoadSystem.SavePlayerStatus(PlayerStatusFile);
        }
        AllTreesShadowsObject.SetActive(ShadowStatus);
    }
    public void SetGrassShadows(bool ShadowStatus)
    {
        PlayerStatusFile.grassShadowsStatus = ShadowStatus;
        if (!StartOfTheGame)
        {
            SaveLoadSystem.SavePlayerStatus(PlayerStatusFile);
        }
        AllGrassShadowsObject.SetActive(ShadowStatus);
    }
    public void SetSteeringControl(int NewControlType)
    {
        PlayerStatusFile.steeringControlType = NewControlType;
        if (!StartOfTheGame)
        {
            SaveLoadSystem.SavePlayerStatus(PlayerStatusFile);
        }
        PELLANORSteerControlsScript.SelectSteeringType(NewControlType);
    }
    public void SetPedalControls(int NewControlType)
    {
        PlayerStatusFile.pedalsControlType = NewControlType;
        if (!StartOfTheGame)
        {
            SaveLoadSystem.SavePlayerStatus(PlayerStatusFile);
        }
        PELLANORSteerControlsScript.SelectPedalsType(NewControlType);
    }
    private void UpdateSettingsMenuButtons()
    {
        SettingsMenuScript.UpdateButtonValues(PlayerStatusFile);
    }
    private void LoadMajorItems()
    {
        // Any value above zero marks a site as owned; the saved array must hold at least
        // TotalSites entries.
        int[] SitesArray = PlayerStatusFile.SitesStatus;
        for (int i = 0; i < TotalSites; i++)
        {
            if (SitesArray[i] > 0)
            {
                GameObject OwnedSite = AllSites[i];
                OwnedSite.SetActive(true);
                PlayerOwnedSites.Add(OwnedSite);
            }
        }

        // The driver is placed before the vehicles load, because a truck entered on load reparents
        // the driver.
        SetDriverPosAndRot();



        // Trailers are spawned synchronously and set AllTrailersDone, which LoadOwnedTrucks waits
        // for so that a truck can hitch to its saved trailer.
        LoadOwnedTrailers();
        StartCoroutine(LoadOwnedTrucks());

        StartCoroutine(DealNotDeliveredVehicles());

        ApplyPlayerSettings();
    }
    /// <summary>
    /// On a first visit the scene's own driver pose is copied into the status and stays in memory
    /// until the next save. Otherwise the saved local pose is restored.
    /// </summary>
    private void SetDriverPosAndRot()
    {
        if (!FirstTimeInLevel)
        {
            TruckDriver.localPosition = GetVector3(PlayerStatusFile.PlayerPos);
            TruckDriver.localEulerAngles = GetVector3(PlayerStatusFile.PlayerRot);
        }
        else
        {
            PlayerStatusFile.PlayerPos = GetFloatArray(TruckDriver.localPosition);
            PlayerStatusFile.PlayerRot = GetFloatArray(TruckDriver.localEulerAngles);
        }
        TruckDriver.gameObject.SetActive(true);
    }


    private void LoadOwnedTrailers()
    {
        int[] TrailersArray = PlayerStatusFile.TrailersStatus;

        // A status of exactly 1 means owned. The tag and index are written on the prefab before it
        // is instantiated, and InstantiateFirstTimeVehicle reads both.
        for (int i = 0; i < TotalTrailersPrefabs; i++)
            if (TrailersArray[i] == 1)
            {
                AllTrailersPrefabs[i].tag = OwnedTrailerTag;
                AllTrailersPrefabs[i].GetComponent<VehicleProfiles>().ThisVehicleOrigArrayIndex = i;

                Transform NewObj = null;
                // A trailer that has never been placed goes to a delivery bay; otherwise it is
                // spawned at its saved position and euler rotation.
                if (PlayerStatusFile.TrailersFirstTimeInLevel[i])
                {
                    NewObj = InstantiateFirstTimeVehicle(AllTrailersPrefabs[i], false);
                }
                else
                {
                    NewObj = Instantiate(AllTrailersPrefabs[i], GetVector3(PlayerStatusFile.TrailersPos[i]), Quaternion.Euler(GetVector3(PlayerStatusFile.TrailersRot[i])));
                }
                // Null means no bay was free and the prefab was queued in NotDeliveredVehicles.
                if (NewObj != null)
                {
                    UpdateOwnedTrailers(NewObj);
                }
            }
        AllTrailersDone = true;
    }
    private IEnumerator LoadOwnedTrucks()
    {
        yield return new WaitUntil(() => AllTrailersDone);
        int[] TrucksArray = PlayerStatusFile.TrucksStatus;

        // Only saved trucks get CheckAndAttachTrailer, since a first-time truck has no saved
        // trailer link.
        for (int i = 0; i < TotalTrucksPrefabs; i++)
            if (TrucksArray[i] == 1)
            {
                AllTrucksPrefabs[i].tag = OwnedTruckTag;
                AllTrucksPrefabs[i].GetComponent<VehicleProfiles>().ThisVehicleOrigArrayIndex = i;

                Transform NewObj = null;
                if (PlayerStatusFile.TrucksFirstTimeInLevel[i])
                {
                    NewObj = InstantiateFirstTimeVehicle(AllTrucksPrefabs[i], false);
                }
                else
                {
                    NewObj = Instantiate(AllTrucksPrefabs[i], GetVector3(PlayerStatusFile.TrucksPos[i]), Quaternion.Euler(GetVector3(PlayerStatusFile.TrucksRot[i])));
                    CheckAndAttachTrailer(NewObj, i);
                }
                if (NewObj != null)
                {
                    // Once the start truck is found, later trucks are set up without being
                    // entered; a truck sent to the queue never becomes the start truck.
                    if (FoundTruckToDriveInStart)
                        UpdateOwnedTruck(NewObj, false);
                    else if (!FoundTruckToDriveInStart)
                        UpdateOwnedTruck(NewObj, CheckIfItsTruckToDrive(i));
                }
            }
        AllTrucksDone = true;
    }
    /// <summary>
    /// TruckToDriveInStartIndex is -1 when the player was on foot, and since i starts at 0 no truck
    /// matches.
    /// </summary>
    private bool CheckIfItsTruckToDrive(int TruckIndexToCheck)
    {
        if (TruckIndexToCheck == PlayerStatusFile.TruckToDriveInStartIndex)
        {
            FoundTruckToDriveInStart = true;
            return true;
        }
        return false;
    }
    /// <summary>
    /// A connectedTrailersIDs value of -1 means no trailer. Child 8 is the trailer detector, which
    /// is only flagged here to connect to the saved trailer once it runs.
    /// </summary>
    private void CheckAndAttachTrailer(Transform TruckToCheck, int TruckIndexToCheck)
    {
        if (PlayerStatusFile.connectedTrailersIDs[TruckIndexToCheck] != -1)
        {
            TruckToCheck.GetChild(8).GetComponent<MyDetectTrailer>().ConnectToSavedTrailerInStart = true;
        }
    }
    /// <summary>
    /// Puts a vehicle that has never been placed into the first free delivery bay, marks that bay
    /// occupied and records its pose. Clearing its first-time flag makes later loads use the saved
    /// pose. These changes stay in memory until a later SavePlayerStatus.
    /// </summary>
    private Transform InstantiateFirstTimeVehicle(Transform NewVehicle, bool ItsANotDeliveredVehicle)
    {
        int NextEmptyIndex = GetEmptyDelBayPosIndex();
        Transform DelBay = null;
        if (NextEmptyIndex != -1)
        {
            DelBay = DeliveryBays[NextEmptyIndex];
            PlayerStatusFile.DeliveryBaysEmpty[NextEmptyIndex] = false;

            Transform NewObj = Instantiate(NewVehicle, DelBay.position, DelBay.rotation);

            // The index is read from the new instance's VehicleProfiles; the loaders write it on
            // the prefab just before this call.
            int OrigsArrayIndex = NewObj.GetComponent<VehicleProfiles>().ThisVehicleOrigArrayIndex;
            // The prefab's tag decides which set of status arrays is updated (OwnedTruck or
            // OwnedTrailer).
            if (NewVehicle.tag.EndsWith("Truck"))
            {
                PlayerStatusFile.TrucksFirstTimeInLevel[OrigsArrayIndex] = false;
                PlayerStatusFile.TrucksPos[OrigsArrayIndex] = GetFloatArray(NewObj.position);
                PlayerStatusFile.TrucksRot[OrigsArrayIndex] = GetFloatArray(NewObj.eulerAngles);
            }
            else if (NewVehicle.tag.EndsWith("Trailer"))
            {
                PlayerStatusFile.TrailersFirstTimeInLevel[OrigsArrayIndex] = false;
                PlayerStatusFile.TrailersPos[OrigsArrayIndex] = GetFloatArray(NewObj.position);
                PlayerStatusFile.TrailersRot[OrigsArrayIndex] = GetFloatArray(NewObj.eulerAngles);
            }
            return NewObj;
        }
        else
        {
            // A retry from the queue passes true, so a failed retry does not add the same prefab
            // to the queue again.
            if (!ItsANotDeliveredVehicle)
                NotDeliveredVehicles.Add(NewVehicle);
            return null;
        }
    }
    /// <summary>
    /// Returns the first bay whose flag is true. For example, [false, true, true] gives 1, and all
    /// false gives -1. DeliveryBaysEmpty must be at least as long as DeliveryBays.
    /// </summary>
    private int GetEmptyDelBayPosIndex()
    {
        bool[] DBEmptyArray = PlayerStatusFile.DeliveryBaysEmpty;
        int DBLength = DeliveryBays.Length;
        for (int i = 0; i < DBLength; i++)
        {
            if (DBEmptyArray[i])
                return i;
        }
        return -1; //Means that there are no empty Delivery Bays
    }
    private IEnumerator DealNotDeliveredVehicles()
    {
        // The wait runs until both loaders have finished, so the queue is complete before the
        // message is shown.
        yield return new WaitUntil(() => AllTrucksDone && AllTrailersDone);
        if (NotDeliveredVehicles.Count > 0)
        {
            EmptyDelBaysMsgObj.SetActive(true);
            EmptyDelBaysTriangleObj.SetActive(true);
            StartCoroutine(DeliverNotDeliveredVehicles());
        }
    }
    /// <summary>
    /// Retries the queue head every 5 seconds until it is placed. Later items wait behind it, and
    /// the message stays up for 5 seconds after the last one is placed.
    /// </summary>
    private IEnumerator DeliverNotDeliveredVehicles()
    {
        while (NotDeliveredVehicles.Count > 0)
        {
            Transform NewVehicle = InstantiateFirstTimeVehicle(NotDeliveredVehicles[0], true);
            if (NewVehicle != null)
            {
                NotDeliveredVehicles.RemoveAt(0);
                // The tag tells which setup to run: a delivered truck is set up without being
                // entered, and a trailer only gets its plate.
                if (NewVehicle.tag.EndsWith("Truck"))
                {
                    UpdateOwnedTruck(NewVehicle, false);
                }
                else if (NewVehicle.tag.EndsWith("Trailer"))
                {
                    UpdateOwnedTrailers(NewVehicle);
                }
            }
            yield return new WaitForSeconds(5f);
        }
        EmptyDelBaysMsgObj.SetActive(false);
        EmptyDelBaysTriangleObj.SetActive(false);
    }




    /// <summary>
    /// Binds one spawned truck to the shared on-screen controls and the player's settings, and
    /// registers its parts in the lists the settings setters loop over. The child indices are fixed
    /// by the truck prefab: 0 parts, 4 functions, 5 cameras, 8 trailer detector, 9 exit point, 10
    /// plates, 11 high-beam flash.
    /// </summary>
    private void UpdateOwnedTruck(Transform NewTruck, bool ItsToDriveinStart)
    {
        PlayerOwnedTrucks.Add(NewTruck);
        MyVehicleFunctions NewTruckFuncScript = NewTruck.GetChild(4).GetComponent<MyVehicleFunctions>();

        NewTruckFuncScript.AssignButtons(ABSButton, TCSButton, TagLiftButton, DiffLockButton, EngineBrakeButton, VipersButton, VipersButtonColours);
        // The start truck is entered before the rest of its setup, while it is not yet awake.
        if (ItsToDriveinStart)
        {
            NewTruckFuncScript.ActiveVehicleInStart = true;
            EnterTheVehicle(NewTruck);
        }

        MyDetectTrailer DetectTrailerScript = NewTruck.GetChild(8).GetComponent<MyDetectTrailer>();
        // Passing this manager lets the detector report hitching through ConnectingTrailer and
        // DisConnectingTrailer.
        DetectTrailerScript.AssignValues(AttachTrailerButton.gameObject, this);

        CameraChanger NewTruckCamChanger = NewTruck.GetChild(5).GetComponent<CameraChanger>();
        OwnedTrucksCamChangers.Add(NewTruckCamChanger);
        NewTruckCamChanger.ChangeCameraViewDistance(PlayerStatusFile.cameraViewDistance);
        VehicleParts NewTruckPartsScript = NewTruck.GetChild(0).GetComponent<VehicleParts>();
        OwnedTrucksPartsScript.Add(NewTruckPartsScript);
        NewTruckPartsScript.MilageCounterUnitType = PlayerStatusFile.milageCounterUnitType;
        Transform NumsPlatesObj = NewTruck.GetChild(10);
        // The two plates under child 10 are both renamed and registered.
        for (int i = 0; i < 2; i++)
        {
            TextMeshPro CurrPlateText = NumsPlatesObj.GetChild(i).GetComponent<TextMeshPro>();
            CurrPlateText.text = PlayerStatusFile.playerName;
            OwnedVehiclesNumberPlates.Add(CurrPlateText);
        }
        VehicleController BasicValuesScript = NewTruck.GetComponent<VehicleController>();
        // When the vehicle finishes initializing, ShowActiveTruckFunctions repaints the shared
        // function buttons if this is the driven truck.
        BasicValuesScript.OnVehicleInitialized.AddListener(ShowActiveTruckFunctions);
        // Every truck is given the same shared engine, handbrake, gear and light buttons.
        BasicValuesScript.powertrain.engine.engineOnOffButton = EngineOnOffButton;
        BasicValuesScript.brakes.handBrakeButton = HandBrakeButton;
        BasicValuesScript.powertrain.transmission.AssignGearButtons(ShiftUpButton, NeutralButton, ShiftDownButton);
        BasicValuesScript.GetComponent<CruiseControlModuleWrapper>().module.AssignButtons(CruiseControlButton, NewTruckFuncScript);
        TransmissionComponent NewTruckTransmission = BasicValuesScript.powertrain.transmission;
        OwnedTrucksTransmissions.Add(NewTruckTransmission);
        NewTruckTransmission.SelectTransmissionType(PlayerStatusFile.transmissionType);
        LightsMananger NewTruckLightsManager = BasicValuesScript.effectsManager.lightsManager;
        NewTruckLightsManager.lowBeamLightsButton = LowBeamLightsButton;
        NewTruckLightsManager.highBeamLightsButton = HighBeamLightsButton;
        NewTruckLightsManager.hazardLightsButton = HazardLightsButton;
    }
    private void UpdateOwnedTrailers(Transform NewTrailer)
    {
        PlayerOwnedTrailers.Add(NewTrailer);
        // A trailer's single plate is child 5.
        TextMeshPro NumPlateText = NewTrailer.GetChild(5).GetComponent<TextMeshPro>();
        NumPlateText.text = PlayerStatusFile.playerName;
        OwnedVehiclesNumberPlates.Add(NumPlateText);
    }
    /// <summary>
    /// Resets every shared control button to the disabled tint before another truck takes over the
    /// buttons.
    /// </summary>
    private void ChangeButtonsColour()
    {
        //VehicleController
        EngineOnOffButton.targetGraphic.color = disabledColor;
        LowBeamLightsButton.targetGraphic.color = disabledColor;
        HighBeamLightsButton.targetGraphic.color = disabledColor;
        HazardLightsButton.targetGraphic.color = disabledColor;
        HandBrakeButton.targetGraphic.color = disabledColor;
        CruiseControlButton.targetGraphic.color = disabledColor;

        ShiftUpButton.targetGraphic.color = disabledColor;
        NeutralButton.targetGraphic.color = disabledColor;
        ShiftDownButton.targetGraphic.color = disabledColor;

        AttachTrailerButton.targetGraphic.color = disabledColor;
        ABSButton.targetGraphic.color = disabledColor;
        TCSButton.targetGraphic.color = disabledColor;
        TagLiftButton.targetGraphic.color = disabledColor;
        DiffLockButton.targetGraphic.color = disabledColor;
        EngineBrakeButton.targetGraphic.color = disabledColor;
        VipersButton.targetGraphic.color = disabledColor;
    }

    /// <summary>
    /// The controls are shown on every entry, but the cached references are rebound only when a
    /// different truck is entered. The previous truck is put to sleep and the button tints are
    /// reset first. Re-entering the same truck keeps the existing bindings.
    /// </summary>
    public void EnterTheVehicle(Transform NewVehicle)
    {
        SteeringControlsObj.SetActive(true);
        ButtonsControlsObj.SetActive(true);

        if (ActiveTruck != NewVehicle)
        {
            if (ActiveTruck != null)
            {
                ActiveTruckVCScript.Sleep();
                ChangeButtonsColour();
            }

            ActiveTruck = NewVehicle;
            ActiveTruckDetectTrailerScript = ActiveTruck.GetChild(8).GetComponent<MyDetectTrailer>();
            ActiveTruckVCScript = ActiveTruck.GetComponent<VehicleController>();
            ActiveTruckFuncScript = ActiveTruck.GetChild(4).GetComponent<MyVehicleFunctions>();
            ActiveTruckExitPoint = ActiveTruck.GetChild(9);

            // This prefab index keys the saved pose, the start-truck index and the trailer link
            // for this truck.
            ActiveTruckIndex = ActiveTruck.GetComponent<VehicleProfiles>().ThisVehicleOrigArrayIndex;

            CurrVehicleHighBeamFlash = ActiveTruck.GetChild(11).gameObject;
            OnScreenGUIScript.ChangeSourceVehicle(ActiveTruck);
        }
        // Recording the truck here makes a save made while driving reload with the player in this
        // truck.
        PlayerStatusFile.TruckToDriveInStartIndex = ActiveTruckIndex;
        ActiveTruckVCScript.DriverHasArrived();
        // The driver is hidden and carried along with the truck, so ExitTheVehicle finds the
        // driver at the truck's exit point.
        TruckDriver.gameObject.SetActive(false);
        TruckDriver.SetParent(ActiveTruck.transform);
        TruckDriver.position = ActiveTruckExitPoint.position; //so that we don't perceive the sweet snap, when the image appears on screen!
        TruckDriverIsInsideCab = true;
        ShowActiveTruckFunctions();

        TruckDoorSound.Play();
    }
    /// <summary>
    /// Every truck paints the shared ABS, TCS, tag lift, diff lock and engine brake buttons with its
    /// own states when it loads them, so on each entry, and whenever a truck loads while the driver
    /// is in a cab, they are repainted from the driven truck's states (false only re-applies them).
    /// A start truck is entered before it is set up (IsAwake is false until then) and paints them
    /// itself when it loads.
    /// </summary>
    private void ShowActiveTruckFunctions()
    {
        if (!TruckDriverIsInsideCab || !ActiveTruckVCScript.IsAwake)
            return;
        ActiveTruckFuncScript.ToggleABS(false);
        ActiveTruckFuncScript.ToggleTCS(false);
        ActiveTruckFuncScript.ToggleTagLift(false);
        ActiveTruckFuncScript.ToggleMyDiffLock(false);
        ActiveTruckFuncScript.ToggleMyEngineBreak(false);
    }
    /// <summary>
    /// The checks use Unity's object truthiness, so a destroyed UI object is skipped.
    /// </summary>
    public void ExitTheVehicle()
    {
        if (SteeringControlsObj)
            SteeringControlsObj.SetActive(false);

        if (ButtonsControlsObj)
            ButtonsControlsObj.SetActive(false);

        // Vehicle state is saved once the controls are hidden (hiding the driver menu copies an
        // open seat adjustment into it), and before the driver is unparented and the truck is told
        // the driver has left.
        ActiveTruck.GetChild(4).GetComponent<MyVehicleOrganizer>().SaveVehicleStatus();

        // Unparenting keeps the world position, so the driver reappears at the exit point wherever
        // the truck was driven.
        TruckDriver.SetParent(null);
        TruckDriver.gameObject.SetActive(true);
        ActiveTruckVCScript.DriverHasLeft();

        // Clearing the start index makes the next load begin on foot; the truck's final pose is
        // stored under its prefab index.
        if (ActiveTruckIndex != -1)
        {
            PlayerStatusFile.TruckToDriveInStartIndex = -1;
            PlayerStatusFile.TrucksPos[ActiveTruckIndex] = GetFloatArray(ActiveTruck.position);
            PlayerStatusFile.TrucksRot[ActiveTruckIndex] = GetFloatArray(ActiveTruck.eulerAngles);
        }
        TruckDriverIsInsideCab = false;

        TruckDoorSound.Play();
    }

    /// <summary>
    /// Maps a truck's prefab index to the trailer's prefab index so that LoadOwnedTrucks can
    /// re-hitch it. The list is deduplicated so each trailer's pose is written once per save.
    /// </summary>
    public void ConnectingTrailer(int TruckToConnOrigIndex, Transform trailerToConnect)
    {
        int TrailerIndex = trailerToConnect.GetComponent<VehicleProfiles>().ThisVehicleOrigArrayIndex;
        PlayerStatusFile.connectedTrailersIDs[TruckToConnOrigIndex] = TrailerIndex;

        if (!AllConnectedTrailers.Contains(trailerToConnect))
            AllConnectedTrailers.Add(trailerToConnect);
    }
    public void DisConnectingTrailer()
    {
        // Clears the link for the truck last entered, not for a truck passed in.
        PlayerStatusFile.connectedTrailersIDs[ActiveTruckIndex] = -1;
    }
    private void AttachTheTrailer()
    {
        ActiveTruckDetectTrailerScript.AttachTheTrailer();
    }
    private void NeutralGearShift()
    {
        ActiveTruckVCScript.powertrain.transmission.ShiftInto(0, false); //0 = Neutral Gear
    }
    private void OperateEngineBreak()
    {
        // Returns early when no truck has been entered yet, because the reference is still null.
        if (!ActiveTruckFuncScript)
            return;
        // Passes true, where ShowActiveTruckFunctions passes false.
        ActiveTruckFuncScript.ToggleMyEngineBreak(true);
    }

    private void BuyBaseSiteExtensions(bool BuyingExtension)
    {
        int LastIndex = AllSites.Length;

        GameObject NewSite = AllSites[LastIndex];
        NewSite.SetActive(true);
        // Status 1 is read back as owned by LoadMajorItems, which accepts any value above zero.
        PlayerStatusFile.SitesStatus[LastIndex] = 1;
        PlayerOwnedSites.Add(NewSite);
    }

    /// <summary>
    /// While driving, the truck pose and vehicle status are stored and the driver's pose is left as
    /// it is. On foot, the driver's local pose is stored, and it is the world pose once the driver
    /// has been unparented. Connected trailers are written in both cases before the file is saved.
    /// </summary>
    public void SaveGameFiles()
    {
        if (TruckDriverIsInsideCab)
        {

            PlayerStatusFile.TrucksPos[ActiveTruckIndex] = GetFloatArray(ActiveTruck.position);
            PlayerStatusFile.TrucksRot[ActiveTruckIndex] = GetFloatArray(ActiveTruck.eulerAngles);

            ActiveTruck.GetChild(4).GetComponent<MyVehicleOrganizer>().SaveVehicleStatus();
        }
        else
        {
            PlayerStatusFile.PlayerPos = GetFloatArray(TruckDriver.localPosition);
            PlayerStatusFile.PlayerRot = GetFloatArray(TruckDriver.localEulerAngles);
        }

        for (int i = 0; i < AllConnectedTrailers.Count; i++)
        {
            Transform CurrTrailer = AllConnectedTrailers[i];
            int CurrTrailerIndex = CurrTrailer.GetComponent<VehicleProfiles>().ThisVehicleOrigArrayIndex;
            PlayerStatusFile.TrailersPos[CurrTrailerIndex] = GetFloatArray(CurrTrailer.position);
            PlayerStatusFile.TrailersRot[CurrTrailerIndex] = GetFloatArray(CurrTrailer.eulerAngles);
        }

        SaveLoadSystem.SavePlayerStatus(PlayerStatusFile);
    }
    /// <summary>
    /// Copies x, y and z through the Vector3 indexer; for example, (1, 2, 3) gives [1, 2, 3].
    /// </summary>
    float[] GetFloatArray(Vector3 MyNewVector3)
    {
        float[] FArrayToReturn = new float[3];
        for (int i = 0; i < 3; i++)
        {
            FArrayToReturn[i] = MyNewVector3[i];
        }
        return FArrayToReturn;
    }
    /// <summary>
    /// Uses the first three elements, so the array must hold at least three.
    /// </summary>
    Vector3 GetVector3(float[] FArrayToConvert)
    {
        return new Vector3(FArrayToConvert[0], FArrayToConvert[1], FArrayToConvert[2]);
    }
}

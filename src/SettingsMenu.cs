/*
 * A settings panel whose dropdowns each forward a choice to VehiclesManager as soon as it changes.
 * Plain choices pass the option index, on/off choices map index 0 to off and any other to on, and
 * the two distance choices turn the index into metres through lookup tables. UpdateButtonValues
 * goes the other way, setting each dropdown from a saved PlayerStatus. Closing just hides the
 * panel, since every change has already been applied.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsMenu : MonoBehaviour
{
    [SerializeField] Dropdown SteeringControls;
    [SerializeField] Dropdown PaddleControls;
    [SerializeField] Dropdown TransmissionTypes;

    [SerializeField] Dropdown MilageCounterUnit;
    [SerializeField] Dropdown GraphicsQualityStatus;
    [SerializeField] Dropdown ShadowsStatus;
    [SerializeField] Dropdown ShadowsDistance;
    [SerializeField] Dropdown CameraViewDistance;
    [SerializeField] Dropdown TreeShadowsStatus;
    [SerializeField] Dropdown GrassShadowsStatus;
    [SerializeField] Dropdown VegetationDetailsStatus;

    [SerializeField] VehiclesManager VehiclesmanagerScript;

    [SerializeField] Button CloseMenuButton;

    /// <summary>
    /// Option index to shadow distance, so dropdown option order must match: index 0 is 100 and
    /// index 3 is 25.
    /// </summary>
    private int[] ShadowsDistanceValues = { 100, 75, 50, 25 };
    /// <summary>
    /// Option index to camera view distance, e.g. index 2 is 600; more options than entries would
    /// throw in ChangeCameraViewDistance.
    /// </summary>
    private int[] CameraViewDistanceValues = { 1000, 800, 600, 400, 200, 100 };
    void Start()
    {
        // Each delegate passes its own dropdown, so handlers read the selected value at the time
        // of the change.
        SteeringControls.onValueChanged.AddListener(delegate { ChangeSteeringControl(SteeringControls); });
        PaddleControls.onValueChanged.AddListener(delegate { ChangePedalsControl(PaddleControls); });
        TransmissionTypes.onValueChanged.AddListener(delegate { ChangeTransmissionType(TransmissionTypes); });
        MilageCounterUnit.onValueChanged.AddListener(delegate { ChangeMilageCounterUnit(MilageCounterUnit); });
        GraphicsQualityStatus.onValueChanged.AddListener(delegate { ChangeGraphicsQuality(GraphicsQualityStatus); });
        ShadowsStatus.onValueChanged.AddListener(delegate { ChangeShadowStatus(ShadowsStatus); });
        ShadowsDistance.onValueChanged.AddListener(delegate { ChangeShadowsDistance(ShadowsDistance); });
        CameraViewDistance.onValueChanged.AddListener(delegate { ChangeCameraViewDistance(CameraViewDistance); });
        TreeShadowsStatus.onValueChanged.AddListener(delegate { ChangeTreeShadowsStatus(TreeShadowsStatus); });
        GrassShadowsStatus.onValueChanged.AddListener(delegate { ChangeGrassShadowsStatus(GrassShadowsStatus); });        
        VegetationDetailsStatus.onValueChanged.AddListener(delegate { ChangeVegetationDetailsStatus(VegetationDetailsStatus); });
        CloseMenuButton.onClick.AddListener(() => CloseThisMenu());
    }
    void ChangeSteeringControl(Dropdown MyDropDown)
    {
        VehiclesmanagerScript.SetSteeringControl(MyDropDown.value);
    }
    void ChangePedalsControl(Dropdown MyDropDown)
    {
        VehiclesmanagerScript.SetPedalControls(MyDropDown.value);
    }
    void ChangeTransmissionType(Dropdown MyDropDown)
    {
        VehiclesmanagerScript.SetTransmissionType(MyDropDown.value);
    }
    void ChangeMilageCounterUnit(Dropdown MyDropDown)
    {
        VehiclesmanagerScript.SetMilageCounterUnit(MyDropDown.value);
    }
    void ChangeGraphicsQuality(Dropdown MyDropDown)
    {
        VehiclesmanagerScript.SetGraphicsQuality(MyDropDown.value);
    }
    void ChangeShadowStatus(Dropdown MyDropDown)
    {
        // Index 0 means off and any other index means on; the other toggle dropdowns use the same
        // mapping.
        bool NewStatus = MyDropDown.value == 0 ? false : true;
        VehiclesmanagerScript.SetMasterShadows(NewStatus);
    }
    void ChangeShadowsDistance(Dropdown MyDropDown)
    {
        // The dropdown index selects the entry, so this dropdown can have at most four options.
        int NewDistance = ShadowsDistanceValues[MyDropDown.value];
        VehiclesmanagerScript.SetMasterShadowsDistance(NewDistance);
    }
    void ChangeCameraViewDistance(Dropdown MyDropDown)
    {
        int NewDistance = CameraViewDistanceValues[MyDropDown.value];
        VehiclesmanagerScript.SetCamViewDist(NewDistance);
    }
    void ChangeTreeShadowsStatus(Dropdown MyDropDown)
    {
        bool NewStatus = MyDropDown.value == 0 ? false : true;
        VehiclesmanagerScript.SetTreesShadows(NewStatus);
    }
    void ChangeGrassShadowsStatus(Dropdown MyDropDown)
    {
        bool NewStatus = MyDropDown.value == 0 ? false : true;
        VehiclesmanagerScript.SetGrassShadows(NewStatus);
    }
    void ChangeVegetationDetailsStatus(Dropdown MyDropDown)
    {
        bool NewStatus = MyDropDown.value == 0 ? false : true;
        VehiclesmanagerScript.SetXtraVegetationDetail(NewStatus);
    }



    /// <summary>
    /// Setting Dropdown.value fires onValueChanged when the value differs, so calling this after
    /// Start resends each changed setting to VehiclesManager.
    /// </summary>
    public void UpdateButtonValues(PlayerStatus myPlayerStatus)
    {
        // These saved integers are used directly as option indices.
        SteeringControls.value = myPlayerStatus.steeringControlType;
        PaddleControls.value = myPlayerStatus.pedalsControlType;
        TransmissionTypes.value = myPlayerStatus.transmissionType;
        MilageCounterUnit.value = myPlayerStatus.milageCounterUnitType;
        GraphicsQualityStatus.value = myPlayerStatus.graphicsQualityStatus;
        ShadowsStatus.value = myPlayerStatus.shadowsStatus == false ? 0 : 1;

        // Reverse lookup from stored distance to option index; a value not in the table, such as
        // 60, leaves the dropdown unchanged.
        int LookedForValue = myPlayerStatus.shadowsDistance;
        for (int i = 0; i < ShadowsDistanceValues.Length; i++)
        { 
            if(LookedForValue == ShadowsDistanceValues[i])
            {
                ShadowsDistance.value = i;
                break;
            }
        }

        LookedForValue = myPlayerStatus.cameraViewDistance;
        for (int i = 0; i < CameraViewDistanceValues.Length; i++)
        {
            if (LookedForValue == CameraViewDistanceValues[i])
            {
                CameraViewDistance.value = i;
                break;
            }
        }

        // Booleans map back to index 1 for true and 0 for false, the inverse of the change
        // handlers.
        TreeShadowsStatus.value = myPlayerStatus.treeShadowsStatus == false ? 0 : 1;
        GrassShadowsStatus.value = myPlayerStatus.grassShadowsStatus == false ? 0 : 1;
        VegetationDetailsStatus.value = myPlayerStatus.vegetationDetailsStatus == false ? 0 : 1;
    }

    /// <summary>
    /// Only hides the panel; nothing is saved or applied here.
    /// </summary>
    void CloseThisMenu()
    {
        this.gameObject.SetActive(false);
    }
}

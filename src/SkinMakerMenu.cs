using PaintIn3D;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Parent of the paint tabs: switches tabs, locks or unlocks the camera, toggles mirroring and
/// saves or clears the skin. AssignValues must run before Save or Clear is pressed, or
/// SkinMakerManagerScript is null.
/// </summary>
public class SkinMakerMenu : MonoBehaviour
{
    #region Private variables

    [SerializeField]
    private CustomizationSceneManager CustomizationManagerScript;

    [SerializeField]
    private GameObject MoneyTextObj;

    [SerializeField]
    private UnityEngine.UI.Button[] PaintWorksMenuButtons;
    [SerializeField]
    private GameObject[] PaintWorksMenus;
    private int ActivePaintWorksMenuType;

    private Color32 EnabledColour = new Color32(30, 200, 0, 255);
    private Color32 DisabledColour = new Color32(255, 255, 255, 255);

    [Header("Mirrors Effect Items :")]

    [SerializeField]
    private UnityEngine.UI.Button MirrorButton;
    [SerializeField]
    private GameObject MirrorEffectObject;

    [Header("Camera Items :")]

    [SerializeField]
    private MyPinchZoom MyPinchZoomCamScript;
    [SerializeField]
    private UnityEngine.UI.Button MyCamRotationButt;

    [Header("Mix Menu Items :")]

    [SerializeField]
    private UnityEngine.UI.Button SaveTextureButton;
    [SerializeField]
    private UnityEngine.UI.Button ClearTextureButton;
    [SerializeField]
    private GameObject SavedNewSkinMsg;

    private SkinMakerManager SkinMakerManagerScript;

    /// <summary>
    /// Set before UnlockCamRotation in OnEnable and OnDisable so it knows whether to allow pinch
    /// zoom.
    /// </summary>
    private bool ClosingThismenu;

    #endregion

    #region Actual game code

    #region Local-Methods

    #region Default Unity Methods

    private void Awake()
    {

    }

    #endregion
    #region OnEnabled/OnDisable.

    private void OnEnable()
    {
        ClosingThismenu = false;

        // Selecting a tab here does not reset brushes; the next line clears them through
        // UnlockCamRotation.
        SelectPaintWorksType(0);
        UnlockCamRotation();
        MoneyTextObj.SetActive(false);
    }

    private void OnDisable()
    {
        ClosingThismenu = true;

        /// UnlockCamRotation() is also called on deactivation: it resets the brushes, allows rotation
        /// and, since this menu is closing, turns the pinch zoom off.
        UnlockCamRotation();
        MoneyTextObj.SetActive(true);

        SavedNewSkinMsg.SetActive(false);
    }

    #endregion
    #region Start()

    private void Start()
    {
        /// Mirrors button

        MirrorButton.onClick.AddListener(ToggleMirrorEffect);

        /// My cam rotation

        MyCamRotationButt.onClick.AddListener(UnlockCamRotation);

        /// Save button

        SaveTextureButton.onClick.AddListener(SaveNewlyMadeSkin);
        ClearTextureButton.onClick.AddListener(DeleteTexture);

        /// Paint Work Menu: Upper 5 buttons

        int MyButtsLength = PaintWorksMenuButtons.Length;

        for (int i = 0; i < MyButtsLength; i++)
        {
            int NewIndex = i;
            PaintWorksMenuButtons[i].onClick.AddListener(() => SelectPaintWorksType(NewIndex));
        }
    }

    #endregion
    #region Buttons-Methods: Upper 5.

    /// <summary>
    /// The tab menus handle their own brushes; this only swaps highlight colour and which menu is
    /// shown, and index 0 must exist for the first call.
    /// </summary>
    private void SelectPaintWorksType(int NewPaintWorkstype)
    {
        PaintWorksMenuButtons[ActivePaintWorksMenuType].targetGraphic.color = DisabledColour;
        PaintWorksMenus[ActivePaintWorksMenuType].SetActive(false);

        ActivePaintWorksMenuType = NewPaintWorkstype;

        PaintWorksMenuButtons[ActivePaintWorksMenuType].targetGraphic.color = EnabledColour;
        PaintWorksMenus[ActivePaintWorksMenuType].SetActive(true);
    }

    #endregion
    #region Buttons-Methods: Normal Colours.

    /// Sometimes you want to prevent the player from rotating the camera while they are in a specific menu. 
    /// To do this you need to deactivate the allowRotation in the PinchZoom script using the Unity Events. 
    /// Here are the functions to call to change the value on the Button Events inspector :

    public void UnlockCamRotation()
    {
        MyCamRotationButt.targetGraphic.color = EnabledColour;
        ResetAll();

        /// Allow camera rotation
        MyPinchZoomCamScript.allowRotation = true;

        // When the menu closes, zoom stays off while rotation is turned back on.
        if(ClosingThismenu)
        {
            MyPinchZoomCamScript.allowPinchZoom = false;
        }
        else
        {
            MyPinchZoomCamScript.allowPinchZoom = true;
        }
    }

    public void LockCamRotation()
    {
        MyCamRotationButt.targetGraphic.color = DisabledColour;

        /// Lock the camera rotation by:
        MyPinchZoomCamScript.allowRotation = false;

        /// Lock the zoom rotation by:
        MyPinchZoomCamScript.allowPinchZoom = false;
    }

    #endregion
    #region Buttons-Methods: Mirror thingn.

    private void ToggleMirrorEffect()
    {
        /// if its ON, then turn OFF
        if (MirrorEffectObject.activeSelf)
        {
            MirrorButton.targetGraphic.color = DisabledColour;
            MirrorEffectObject.SetActive(false);
        }
        /// if its OFF, then turn ON
        else if (!MirrorEffectObject.activeSelf)
        {
            MirrorButton.targetGraphic.color = EnabledColour;
            MirrorEffectObject.SetActive(true);
        }
    }

    #endregion
    #region Buttons-Methods: Mix menu buttons.

    private void SaveNewlyMadeSkin()
    {
        byte[] MyNewBeSkinBytes = SkinMakerManagerScript.SaveCurrSkin();

        /// assign this new skin into our save file ...
        CustomizationManagerScript.SelectedVehicleFile.PlayerMadeTexture = MyNewBeSkinBytes;
        // Material index 1 marks the vehicle as using the player-made texture just stored above.
        CustomizationManagerScript.SelectedVehicleFile.ActiveVehicleMaterial = (int)CarMaterials.PaintWorksMat;

        /// Turn our saved message ON
        SavedNewSkinMsg.SetActive(true);
    }

    private void DeleteTexture()
    {
        SkinMakerManagerScript.DeleteCurrSkin();

        /// Turn our saved message OFF
        SavedNewSkinMsg.SetActive(false);
    }

    #endregion

    #endregion

    /// This is the method that will reset everything whenever the user selects a new brush
    private void ResetAll()
    {
        // Only the current tab's brush is reset; the tab at index n must carry the matching
        // component, and any index above 4 resets nothing.
        if(ActivePaintWorksMenuType == 0)
        {
            PaintWorksMenus[ActivePaintWorksMenuType].GetComponent<NormColPaintWorks>().ResetBrush();
        }
        else if(ActivePaintWorksMenuType == 1)
        {
            PaintWorksMenus[ActivePaintWorksMenuType].GetComponent<PatternPaintworks>().ResetBrush();
        }

        if(ActivePaintWorksMenuType == 2)
        {
            PaintWorksMenus[ActivePaintWorksMenuType].GetComponent<DecalPaintWorks>().ResetBrush();
        }
        if(ActivePaintWorksMenuType == 3)
        {
            PaintWorksMenus[ActivePaintWorksMenuType].GetComponent<GalImgPaintWorks>().ResetBrush();
        }

        if(ActivePaintWorksMenuType == 4)
        {
            PaintWorksMenus[ActivePaintWorksMenuType].GetComponent<TextPaintWorks>().ResetBrush();
        }
    }

    public void AssignValues(SkinMakerManager skinMakerManagerScript)
    {
        SkinMakerManagerScript = skinMakerManagerScript;
    }

    #endregion
}

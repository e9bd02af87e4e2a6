/*
 * Drives a painting menu in which top buttons switch between sub-menus, each with its own brush
 * object, and item buttons configure a PaintIn3D brush for that mode: a solid colour, a pattern
 * tile texture, a decal texture and its colour, or an image picked from the device gallery through
 * NativeGallery. Start wires every button and slider to its handler, and the sliders write radius,
 * opacity or angle straight into the brushes. Choosing an item locks camera rotation and shows the
 * active brush. UnlockCamRotation also runs on every mode switch; through ResetAll it hides that
 * brush and clears all selection outlines, so turning rotation back on always hides the brush.
 * OnEnable selects mode 0 and activates the paintable texture, and OnDisable deactivates it and
 * destroys any gallery textures loaded while the menu was open.
 */
using PaintIn3D;
using UnityEngine;
using UnityEngine.UI;

using TMPro;

public class PaintWorksBKUP : MonoBehaviour
{
    /// <summary>
    /// NativeGallery image and texture decaling in Unity
    /// </summary>
    #region Private variables

    [SerializeField]
    private UnityEngine.UI.Button[] PaintWorksMenuButtons;
    /// <summary>
    /// PaintWorksMenuButtons, PaintWorksMenus and PaintWorksBrushes are parallel arrays indexed by
    /// ActivePaintWorksMenuType, so entry i of each belongs to the same mode and all three need the
    /// same length.
    /// </summary>
    [SerializeField]
    private GameObject[] PaintWorksMenus;
    [SerializeField]
    private GameObject[] PaintWorksBrushes;
    /// <summary>
    /// Starts at 0. SelectPaintWorksType first switches off the entries at this index, so the first
    /// call from OnEnable turns off mode 0 before turning on the requested one.
    /// </summary>
    private int ActivePaintWorksMenuType;
    /// <summary>
    /// A green tint on a button's target graphic marks it as active; DisabledColour, plain white,
    /// marks it as inactive.
    /// </summary>
    private Color32 EnabledColour = new Color32(30, 200, 0, 255);
    private Color32 DisabledColour = new Color32(255, 255, 255, 255);

    [Header("Normal Colours Items :")]

    private Color32[] NormalColours;

    [SerializeField]
    private UnityEngine.UI.Button[] NormColButtons;
    [SerializeField]
    private UnityEngine.UI.Outline[] NormColButtsOutlines;
    [SerializeField]
    private P3dPaintSphere MyNormalPaintBrush;

    [SerializeField]
    private Slider NormPaintBrushRadiusSlider;
    [SerializeField]
    private Slider NormPaintBrushOpaccSlider;

    /// <summary>
    /// Each Curr...Index field remembers which outline in its array is lit, so the next selection
    /// or ResetAll can switch that outline off. ResetAll puts every one back to 0.
    /// </summary>
    private int CurrNormColourIndex;

    [Header("Paint Decals Items :")]

    [SerializeField]
    private Texture2D[] AllDecals;
    [SerializeField]
    private UnityEngine.UI.Button[] AllDecalsButtons;
    [SerializeField]
    private UnityEngine.UI.Outline[] AllDecalsButtsOutlines;
    [SerializeField]
    private P3dPaintDecal MyDecalBrush;

    [SerializeField]
    private Slider DecalsBrushRadiusSlider;
    [SerializeField]
    private Slider DecalsBrushAngleSlider;
    [SerializeField]
    private UnityEngine.UI.Button DecalsApplyButton;
    [SerializeField]
    private P3dHitScreen MyDecalBrushHitScript;

    private int CurrDecalIndex;

    [SerializeField]
    private UnityEngine.UI.Button[] DecalColoursButtons;
    [SerializeField]
    private UnityEngine.UI.Outline[] DecalColButtsOutlines;

    private int CurrDecalColourIndex;

    [Header("Paint Patterns Items :")]

    [SerializeField]
    private Texture2D[] AllPatterns;
    [SerializeField]
    private UnityEngine.UI.Button[] AllPatternsButtons;
    [SerializeField]
    private UnityEngine.UI.Outline[] AllPatternsButtsOutlines;
    [SerializeField]
    private P3dPaintSphere MyPatternPaintBrush;

    [SerializeField]
    private Slider PatternBrushRadiusSlider;
    [SerializeField]
    private Slider PatternBrushOpacSlider;

    private int CurrPatternIndex;

    [Header("Gallery Images Items :")]

    [SerializeField]
    private Texture2D DefaultGalImgButtsTexture;
    /// <summary>
    /// Allocated in Start with one slot per gallery button. A null slot means no image has been
    /// loaded for that button yet.
    /// </summary>
    private Texture2D[] AllGalleryImages;
    [SerializeField]
    private P3dPaintDecal MyGalImgBrush;

    [SerializeField]
    private Slider GalImgBrushRadiusSlider;
    [SerializeField]
    private Slider GalImgBrushAngleSlider;
    [SerializeField]
    private P3dHitScreen MyGalImgBrushHitScript;
    [SerializeField]
    private UnityEngine.UI.Button GalImgApplyButton;

    [SerializeField]
    private UnityEngine.UI.Button[] GalImgsButtons;
    [SerializeField]
    private UnityEngine.UI.Outline[] GalImgsButtsOutlines;
    [SerializeField]
    private UnityEngine.UI.Image[] GalImgButtsImages;
    /// <summary>
    /// Parallel to AllGalleryImages. FillOrApplyGalImg reads this flag to decide whether a tap
    /// opens the gallery or uses the stored image as the brush.
    /// </summary>
    private bool[] GalImgsButtonFilled;

    private int CurrGalImgIndex;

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

    /// <summary>
    /// The brush object last shown by a Set...Brush method; ResetAll hides it. It stays null until
    /// the first item is picked, which is why ResetAll tests it first.
    /// </summary>
    private GameObject SelectedPaintBrush;

    [Header("Mix Menu Items :")]

    [SerializeField]
    private UnityEngine.UI.Button SaveTextureButton;
    [SerializeField]
    private UnityEngine.UI.Button ClearTextureButton;

    [SerializeField]
    private SkinMakerMenu ParentSkinMakerMenuScript;

    [SerializeField]
    private P3dPaintableTexture VehiclePaintableScript;

    #endregion

    #region Actual game code

    #region Local-Methods

    private void Update()
    {
    }

    #region Default Unity Methods

    private void Awake()
    {

    }

    #endregion
    #region OnEnabled/OnDisable.

    /// <summary>
    /// On the first enable this runs before Start. That is workable because the reset path touches
    /// only the outline arrays and index fields, not NormalColours, which Start loads.
    /// </summary>
    private void OnEnable()
    {
        SelectPaintWorksType(0);
        VehiclePaintableScript.Activate();
    }

    private void OnDisable()
    {
        VehiclePaintableScript.Deactivate();                /// Deactivate the painting script as soon as the user quits this menu

        DestroyProceduralTextures();                        /// Destroy all textures that could hav ebeen created/loaded at this point
    }

    #endregion
    #region Start()

    private void Start()
    {
        // Button i gets colour i, both here and for the decal colour buttons, so the shared colour
        // array needs at least as many entries as there are buttons.
        NormalColours = VariablesHolder.instance.NormalColours;

        /// Normal colours buttons-things
        
        int MyButtsLength = NormColButtons.Length;

        for (int i = 0; i < MyButtsLength; i++)
        {
            // The loop variable is copied so that each lambda captures its own index; otherwise
            // every button would see the loop's final value.
            int NewIndex = i;
            NormColButtons[i].onClick.AddListener(() => SetNormPaintBrush(NewIndex));
            NormColButtons[i].image.color = NormalColours[i];
        }

        /// Patterns buttons-thingns

        MyButtsLength = AllPatternsButtons.Length;
        
        for (int i = 0; i < MyButtsLength; i++)
        {
            int NewIndex = i;
            AllPatternsButtons[i].onClick.AddListener(() => SetPatternBrush(NewIndex));
        }

        /// All Decals buttons-thingns

        MyButtsLength = AllDecalsButtons.Length;

        for (int i = 0; i < MyButtsLength; i++)
        {
            int NewIndex = i;
            AllDecalsButtons[i].onClick.AddListener(() => SetDecalBrush(NewIndex));
        }

        /// Decals Colour buttons thingns

        MyButtsLength = NormColButtons.Length;

        for (int i = 0; i < MyButtsLength; i++)
        {
            int NewIndex = i;
            DecalColoursButtons[i].onClick.AddListener(() => SetDecalBrushColour(NewIndex));
            DecalColoursButtons[i].image.color = NormalColours[i];
        }

        /// All gallery images
        
        MyButtsLength = GalImgsButtons.Length;

        for (int i = 0; i < MyButtsLength; i++)
        {
            int NewIndex = i;
            GalImgsButtons[i].onClick.AddListener(() => FillOrApplyGalImg(NewIndex));
        }

        foreach (UnityEngine.UI.Image MyImg in GalImgButtsImages)
        {
            // Every gallery button starts out showing the default texture until PickImage puts a
            // loaded image on it.
            MyImg.material.mainTexture = DefaultGalImgButtsTexture;
        }

        // MyButtsLength still holds GalImgsButtons.Length here, so both arrays line up with the
        // gallery buttons.
        AllGalleryImages = new Texture2D[MyButtsLength];
        GalImgsButtonFilled = new bool[MyButtsLength];

        /// Mirrors button

        MirrorButton.onClick.AddListener(ToggleMirrorEffect);

        /// My cam rotation

        MyCamRotationButt.onClick.AddListener(UnlockCamRotation);

        /// Save button

        SaveTextureButton.onClick.AddListener(SaveNewTexture);
        ClearTextureButton.onClick.AddListener(DeleteTexture);

        /// Upper 5 buttons

        MyButtsLength = PaintWorksMenuButtons.Length;

        for (int i = 0; i < MyButtsLength; i++)
        {
            int NewIndex = i;
            PaintWorksMenuButtons[i].onClick.AddListener(() => SelectPaintWorksType(NewIndex));
        }

        /// Normal brush Sliders

        NormPaintBrushRadiusSlider.onValueChanged.AddListener((x) => NormPaintBrushRadius());
        NormPaintBrushOpaccSlider.onValueChanged.AddListener((x) => NormPaintBrushOpacity());

        /// Pattern brush Sliders

        PatternBrushRadiusSlider.onValueChanged.AddListener((x) => PatternBrushRadius());
        PatternBrushOpacSlider.onValueChanged.AddListener((x) => PatternBrushOpacity());

        /// Decals brush Sliders

        DecalsBrushRadiusSlider.onValueChanged.AddListener((x) => ResizeMyDecal());
        DecalsBrushAngleSlider.onValueChanged.AddListener((x) => RotateMyDecal());

        DecalsApplyButton.onClick.AddListener(ApplyMyDecal);

        /// Gallery img brush Sliders

        GalImgBrushRadiusSlider.onValueChanged.AddListener((x) => ResizeMyGalImg());
        GalImgBrushAngleSlider.onValueChanged.AddListener((x) => RotateMyGalImg());

        GalImgApplyButton.onClick.AddListener(ApplyMyGalImg);
    }

    #endregion

    /// <summary>
    /// Each slider handler ignores the event argument, reads the slider's current value and writes
    /// it straight to the brush, so the brush setting always matches the slider position.
    /// </summary>
    private void NormPaintBrushRadius()
    {
        MyNormalPaintBrush.Radius = NormPaintBrushRadiusSlider.value;
    }

    private void NormPaintBrushOpacity()
    {
        MyNormalPaintBrush.Opacity = NormPaintBrushOpaccSlider.value;
    }

    private void PatternBrushRadius()
    {
        MyPatternPaintBrush.Radius = PatternBrushRadiusSlider.value;
    }

    private void PatternBrushOpacity()
    {
        MyPatternPaintBrush.Opacity = PatternBrushOpacSlider.value;
    }

    private void ResizeMyDecal()
    {
        MyDecalBrush.Radius = DecalsBrushRadiusSlider.value;
    }

    private void RotateMyDecal()
    {
        MyDecalBrush.Angle = DecalsBrushAngleSlider.value;
    }

    /// <summary>
    /// Both Apply buttons hand off to their brush's P3dHitScreen to stamp the decal that is
    /// currently set up.
    /// </summary>
    private void ApplyMyDecal()
    {
        MyDecalBrushHitScript.ApplyMyDecal();
    }

    private void ResizeMyGalImg()
    {
        MyGalImgBrush.Radius = GalImgBrushRadiusSlider.value;
    }

    private void RotateMyGalImg()
    {
        MyGalImgBrush.Angle = GalImgBrushAngleSlider.value;
    }

    private void ApplyMyGalImg()
    {
        MyGalImgBrushHitScript.ApplyMyDecal();
    }

    #endregion
    #region Buttons-Methods

    #region Buttons-Methods: Upper 5.

    /// <summary>
    /// The order matters: the old mode's button, menu and brush are switched off while the index
    /// still points at them, and only then is the new index stored.
    /// </summary>
    private void SelectPaintWorksType(int NewPaintWorkstype)
    {
        PaintWorksMenuButtons[ActivePaintWorksMenuType].targetGraphic.color = DisabledColour;
        PaintWorksMenus[ActivePaintWorksMenuType].SetActive(false);
        PaintWorksBrushes[ActivePaintWorksMenuType].SetActive(false);

        ActivePaintWorksMenuType = NewPaintWorkstype;
        // This calls ResetAll, which hides any brush still shown from the previous mode and clears
        // its outlines before the new menu appears.
        UnlockCamRotation();

        PaintWorksMenuButtons[ActivePaintWorksMenuType].targetGraphic.color = EnabledColour;
        // The new mode's brush is not activated here; it appears only once an item in that menu is
        // chosen.
        PaintWorksMenus[ActivePaintWorksMenuType].SetActive(true);
    }

    #endregion

    #region Buttons-Methods: Normal Colours.

    /// <summary>
    /// For example, with colour 0 selected and button 2 tapped, outline 0 goes off, the brush takes
    /// NormalColours[2], the brush object is shown, and outline 2 goes on.
    /// </summary>
    private void SetNormPaintBrush(int NewColourIndex)
    {
        NormColButtsOutlines[CurrNormColourIndex].enabled = false;
        CurrNormColourIndex = NewColourIndex;
        // The brush object comes from the active mode, so it is the same object that
        // SelectPaintWorksType would switch off.
        SelectedPaintBrush = PaintWorksBrushes[ActivePaintWorksMenuType];

        // Rotation is locked so that touch drags paint onto the vehicle instead of turning the
        // camera.
        LockCamRotation();
        MyNormalPaintBrush.Color = NormalColours[CurrNormColourIndex];
        SelectedPaintBrush.SetActive(true);

        NormColButtsOutlines[CurrNormColourIndex].enabled = true;
    }

    #endregion
    #region Buttons-Methods: Decal textures.

    private void SetDecalBrush(int NewDecalIndex)
    {
        AllDecalsButtsOutlines[CurrDecalIndex].enabled = false;
        CurrDecalIndex = NewDecalIndex;
        SelectedPaintBrush = PaintWorksBrushes[ActivePaintWorksMenuType];

        LockCamRotation();
        MyDecalBrush.Texture = AllDecals[CurrDecalIndex];
        SelectedPaintBrush.SetActive(true);

        AllDecalsButtsOutlines[CurrDecalIndex].enabled = true;
    }

    /// <summary>
    /// Unlike the other selectors, this one only tints the decal brush. It does not show the brush
    /// or lock the camera, so a colour can be chosen before or after the decal.
    /// </summary>
    private void SetDecalBrushColour(int NewColourIndex)
    {
        DecalColButtsOutlines[CurrDecalColourIndex].enabled = false;
        CurrDecalColourIndex = NewColourIndex;
        MyDecalBrush.Color = NormalColours[CurrDecalColourIndex];
        DecalColButtsOutlines[CurrDecalColourIndex].enabled = true;
    }

    #endregion
    #region Buttons-Methods: Pattern textures.

    /// <summary>
    /// Patterns go into TileTexture rather than Texture, so the sphere brush paints them as a tiled
    /// fill.
    /// </summary>
    private void SetPatternBrush(int NewPatternIndex)
    {
        AllPatternsButtsOutlines[CurrPatternIndex].enabled = false;
        CurrPatternIndex = NewPatternIndex;
        SelectedPaintBrush = PaintWorksBrushes[ActivePaintWorksMenuType];

        LockCamRotation();
        MyPatternPaintBrush.TileTexture = AllPatterns[CurrPatternIndex];
        SelectedPaintBrush.SetActive(true);

        AllPatternsButtsOutlines[CurrPatternIndex].enabled = true;
    }

    #endregion
    #region Buttons-Methods: Camera rotation.

    /// <summary>
    /// Wired to the camera button and called on every mode switch. The reset runs before rotation
    /// is allowed again, so the brush and outlines are cleared first.
    /// </summary>
    public void UnlockCamRotation()
    {
        MyCamRotationButt.targetGraphic.color = EnabledColour;
        ResetAll();
        MyPinchZoomCamScript.allowRotation = true;
    }

    /// <summary>
    /// Only changes the button tint and the rotation flag. It does not reset anything, because the
    /// Set...Brush methods call it while making a selection.
    /// </summary>
    public void LockCamRotation()
    {
        MyCamRotationButt.targetGraphic.color = DisabledColour;
        MyPinchZoomCamScript.allowRotation = false;
    }

    #endregion
    #region Buttons-Methods: Mirror thingn.

    /// <summary>
    /// The button tint follows the mirror object's own active state, so the two cannot drift apart.
    /// </summary>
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
    #region Buttons-Methods: Gallery Images.

    /// <summary>
    /// Reached only through FillOrApplyGalImg for a slot that is already filled, so the texture it
    /// assigns is not null.
    /// </summary>
    private void SetGalImgBrush(int NewGalImgIndex)
    {
        GalImgsButtsOutlines[CurrGalImgIndex].enabled = false;
        CurrGalImgIndex = NewGalImgIndex;
        SelectedPaintBrush = PaintWorksBrushes[ActivePaintWorksMenuType];

        LockCamRotation();
        MyGalImgBrush.Texture = AllGalleryImages[CurrGalImgIndex];
        SelectedPaintBrush.SetActive(true);

        GalImgsButtsOutlines[CurrGalImgIndex].enabled = true;
    }

    private void PickImage(int NewButtonIndex)
    {
        int maxSize = 1024;
        // The callback runs when the picker closes. A null path, as when the user cancels, leaves
        // the slot empty, so the next tap opens the picker again.
        NativeGallery.GetImageFromGallery((path) =>
        {
            if (path != null)
            {
                /// Decodes an image from the specified path while resizing it and changing its aspect ratio with respect to the parameters.
                Texture2D MyLoadedImageText = NativeGallery.LoadImageAtPath(path, maxSize, true, true, false);
                if (MyLoadedImageText == null)
                {
                    Debug.Log("Couldn't load texture from " + path);
                    return;
                }

                // The image is stored both as the slot's brush texture and on the button's
                // material, so the button previews what it will paint.
                AllGalleryImages[NewButtonIndex] = MyLoadedImageText;
                GalImgButtsImages[NewButtonIndex].material.mainTexture = MyLoadedImageText;

                /// Refresh the button thingn for a smooth effect
                GalImgsButtons[NewButtonIndex].gameObject.SetActive(false);
                GalImgsButtons[NewButtonIndex].gameObject.SetActive(true);

                /// Tells the sysem that this button is filled now
                GalImgsButtonFilled[NewButtonIndex] = true;
            }
        }, "Select a PNG image", "image/*");
    }

    /// <summary>
    /// For example, the first tap on empty button 1 opens the picker; after a successful load sets
    /// GalImgsButtonFilled[1], the next tap makes that image the brush instead.
    /// </summary>
    private void FillOrApplyGalImg(int NewButtIndex)
    {
        /// If we already have an image in this Button, the go and apply it on my renderer-brush
        if (GalImgsButtonFilled[NewButtIndex])
        {
            SetGalImgBrush(NewButtIndex);
        }
        /// else ... fill this image with an image
        else if (!GalImgsButtonFilled[NewButtIndex])
        {
            PickImage(NewButtIndex);
        }
    }

    private void PickMultipleImages()
    {
        int maxSize = 1024;
        if (NativeGallery.CanSelectMultipleFilesFromGallery())
        {
            NativeGallery.GetImagesFromGallery((paths) =>
            {
                if (paths != null)
                {
                    for (int i = 0; i < paths.Length; i++)
                    {
                        if (paths[i] != null)
                        {
                            /// creates a Texture out of it.

                            Texture2D loadedTexture = NativeGallery.LoadImageAtPath(paths[i], maxSize, true, true, false);

                            if (loadedTexture == null)
                            {
                                Debug.Log("Couldn't load texture from " + paths[i]);
                                return;
                            }

                            Debug.Log("Path multiple Images: " + paths[i]);
                        }
                    }
                }
            }, "Select multiple images", "image/*");
        }
    }

    #endregion
    #region Buttons-Methods: Mix menu buttons.

    private void SaveNewTexture()
    {
    }

    /// <summary>
    /// Clears the paintable texture through PaintIn3D and removes everything painted so far.
    /// </summary>
    private void DeleteTexture()
    {
        VehiclePaintableScript.Clear();
    }

    #endregion

    #endregion

    /// <summary>
    /// Hides the current brush, turns off every selection outline and sets every index to 0.
    /// Outline 0 is not lit afterwards, so nothing looks selected until the user picks again.
    /// </summary>
    private void ResetAll()
    {
        if (SelectedPaintBrush) SelectedPaintBrush.SetActive(false);

        NormColButtsOutlines[CurrNormColourIndex].enabled = false;
        CurrNormColourIndex = 0;

        AllDecalsButtsOutlines[CurrDecalIndex].enabled = false;
        CurrDecalIndex = 0;

        DecalColButtsOutlines[CurrDecalColourIndex].enabled = false;
        CurrDecalColourIndex = 0;

        AllPatternsButtsOutlines[CurrPatternIndex].enabled = false;
        CurrPatternIndex = 0;

        GalImgsButtsOutlines[CurrGalImgIndex].enabled = false;
        CurrGalImgIndex = 0;
    }

    /// <summary>
    /// Runs from OnDisable, so gallery images live only while this menu is open and the buttons
    /// must be filled again next time.
    /// </summary>
    private void DestroyProceduralTextures()
    {
        int MyImageCount = AllGalleryImages.Length;

        for (int i = 0; i < MyImageCount; i++)
        {
            // Empty slots are null and skipped; each filled slot returns to empty with the default
            // texture, so it can be filled again.
            if (AllGalleryImages[i])
            {
                // Textures created at runtime are not freed when references are dropped, so each
                // loaded one is destroyed explicitly here.
                Destroy(AllGalleryImages[i]);
                AllGalleryImages[i] = null;
                GalImgsButtonFilled[i] = false;
                GalImgButtsImages[i].material.mainTexture = DefaultGalImgButtsTexture;
            }
        }
    }

    #endregion
}

/*
 * Drives a decal brush from the UI. Decal buttons pick the brush texture, colour buttons pick its
 * tint, two sliders set its radius and angle, and an apply button calls the hit script's
 * ApplyMyDecal. Choosing a decal locks the skin maker camera and shows the brush object. Each
 * button group keeps a current index that tracks which outline is lit. Disabling the component
 * resets both groups and hides the brush and the adjustments menu.
 */
using UnityEngine;
using UnityEngine.UI;
using PaintIn3D;

public class DecalPaintWorks : MonoBehaviour
{
    [Header("Paint Decals Items :")]

    [SerializeField]
    Texture2D[] AllDecals;
    [SerializeField]
    Button[] DecalsButtons;
    [SerializeField]
    Outline[] DecalsButtonsOutlines;

    [SerializeField]
    GameObject ThisBrush;
    [SerializeField]
    P3dPaintDecal ThisBrushDecalScript;
    [SerializeField]
    P3dHitScreen ThisBrushHitScript;
    [SerializeField]
    Slider RadiusSlider;
    [SerializeField]
    Slider AngleSlider;
    [SerializeField]
    Button DecalsApplyButton;

    int CurrDecalIndex;

    //Colours vars
    Color32[] DecalColours;

    [SerializeField]
    Button[] DecalColoursButtons;
    [SerializeField]
    Outline[] DecalColButtsOutlines;

    int CurrDecalColourIndex;

    //ui
    [SerializeField]
    GameObject AdjustmentsMenuObj;
    [SerializeField]
    SkinMakerMenu MainSkinMakerMenuScript;


    void OnEnable()
    {

    }

    void OnDisable()
    {
        ResetBrush();
    }

    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < DecalsButtons.Length; i++)
        {
            // Each listener gets its own copy of the index; capturing i directly would make every
            // listener see the loop's final value.
            int NewIndex = i;
            DecalsButtons[i].onClick.AddListener(() => SetDecalBrush(NewIndex));
        }

        DecalColours = VariablesHolder.instance.NormalColours;

        for (int i = 0; i < DecalColoursButtons.Length; i++)
        {
            int NewIndex = i;
            DecalColoursButtons[i].onClick.AddListener(() => SetDecalBrushColour(NewIndex));


            // Button i shows palette colour i, the same colour SetDecalBrushColour later gives the
            // brush, so the palette must hold at least as many colours as there are colour
            // buttons, or this throws.
            DecalColoursButtons[i].image.color = DecalColours[i];
        }
        RadiusSlider.onValueChanged.AddListener((value) => ResizeMyDecal());
        AngleSlider.onValueChanged.AddListener((value) => RotateMyDecal());


        DecalsApplyButton.onClick.AddListener(() => ApplyMyDecal());
    }

    void ResizeMyDecal()
    {
        ThisBrushDecalScript.Radius = RadiusSlider.value;
    }
    void RotateMyDecal()
    {
        ThisBrushDecalScript.Angle = AngleSlider.value;
    }
    void ApplyMyDecal()
    {
        ThisBrushHitScript.ApplyMyDecal();
    }


    void SetDecalBrush(int NewDecalIndex)
    {
        // The old outline is turned off before the index changes, so only the chosen decal's
        // outline stays lit; for example, picking 3 after 1 dims outline 1 and lights outline 3.
        DecalsButtonsOutlines[CurrDecalIndex].enabled = false;

        CurrDecalIndex = NewDecalIndex;

        ThisBrushDecalScript.Texture = AllDecals[CurrDecalIndex];
        MainSkinMakerMenuScript.LockCamRotation();

        ThisBrush.SetActive(true);


        DecalsButtonsOutlines[CurrDecalIndex].enabled = true;


    }


    void SetDecalBrushColour(int NewColourIndex)
    {
        DecalColButtsOutlines[CurrDecalColourIndex].enabled = false;

        CurrDecalColourIndex = NewColourIndex;

        ThisBrushDecalScript.Color = DecalColours[CurrDecalColourIndex];


        DecalColButtsOutlines[CurrDecalColourIndex].enabled = true;

    }




    public void ResetBrush()
    {
        DecalsButtonsOutlines[CurrDecalIndex].enabled = false;
        // Returning to index 0 means the next selection dims a known, valid outline rather than a
        // stale one.
        CurrDecalIndex = 0;

        DecalColButtsOutlines[CurrDecalColourIndex].enabled = false;
        CurrDecalColourIndex = 0;

        AdjustmentsMenuObj.SetActive(false);
        ThisBrush.SetActive(false);
    }


}

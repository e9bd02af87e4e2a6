/*
 * Drives a solid-colour sphere brush. Colour buttons take their tints from the shared palette;
 * pressing one sets the brush colour, locks the skin maker camera, and shows both the brush and
 * its adjustments menu. The radius and opacity sliders write straight into the brush. Disabling
 * the component resets the selection and hides both the brush and the menu.
 */
using UnityEngine;
using UnityEngine.UI;
using PaintIn3D;

public class NormColPaintWorks : MonoBehaviour
{
    [Header("Normal Colours Items :")]
    Color32[] NormalColours;
    [SerializeField]
    Button[] ColourButtons;
    [SerializeField]
    Outline[] ButtonsOutlines;
    [SerializeField]
    GameObject ThisBrush;
    [SerializeField]
    P3dPaintSphere ThisBrushScript;

    [SerializeField]
    Slider RadiusSlider;
    [SerializeField]
    Slider OpacitySlider;

    int CurrColourIndex;



    [SerializeField]
    GameObject AdjustmentsMenuObj;
    [SerializeField]
    SkinMakerMenu ParentSkinMakerMenuScript;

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
        NormalColours = VariablesHolder.instance.NormalColours;

        for (int i = 0; i < ColourButtons.Length; i++)
        {
            int NewIndex = i;
            ColourButtons[i].onClick.AddListener(() => SetUpBrush(NewIndex));
            // Button i shows palette colour i, the same colour SetUpBrush later gives the brush,
            // so the palette must be at least as long as ColourButtons.
            ColourButtons[i].image.color = NormalColours[i];
        }

        RadiusSlider.onValueChanged.AddListener((value) => SetBrushRadius());
        OpacitySlider.onValueChanged.AddListener((value) => SetBrushOpacity());
    }


    void SetBrushRadius()
    {
        ThisBrushScript.Radius = RadiusSlider.value;
    }
    void SetBrushOpacity()
    {
        ThisBrushScript.Opacity = OpacitySlider.value;
    }


    void SetUpBrush(int NewColourIndex)
    {
        // Dimming the previous outline before the index moves keeps only the selected colour's
        // outline lit.
        ButtonsOutlines[CurrColourIndex].enabled = false;

        CurrColourIndex = NewColourIndex;

        ThisBrushScript.Color = NormalColours[CurrColourIndex];
        ParentSkinMakerMenuScript.LockCamRotation();

        ThisBrush.SetActive(true);

        AdjustmentsMenuObj.SetActive(true);
        ButtonsOutlines[CurrColourIndex].enabled = true;
    }


    public void ResetBrush()
    {
        ButtonsOutlines[CurrColourIndex].enabled = false;
        CurrColourIndex = 0;

        AdjustmentsMenuObj.SetActive(false);
        ThisBrush.SetActive(false);
    }

}

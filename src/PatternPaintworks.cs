/*
 * Runs the pattern painting sub-menu. Each pattern button sets its texture as the sphere brush's
 * tile texture, locks the parent menu's camera rotation, and shows the brush and its adjustments
 * panel, while the two sliders feed radius and opacity straight into the brush. ResetBrush, called
 * on disable and by SkinMakerMenu.ResetAll when mode 1 is active, hides both objects and clears
 * the selection.
 */
using PaintIn3D;
using UnityEngine;
using UnityEngine.UI;

public class PatternPaintworks : MonoBehaviour
{
    #region Private variables

    [Header("Paint Patterns Items :")]

    [SerializeField]
    private Texture2D[] AllPatterns;
    [SerializeField]
    private Button[] PatternsButtons;
    [SerializeField]
    private Outline[] ButtonsOutlines;
    [SerializeField]
    private GameObject ThisBrush;
    [SerializeField]
    private P3dPaintSphere ThisBrushScript;

    [SerializeField]
    private Slider RadiusSlider;
    [SerializeField]
    private Slider OpacitySlider;

    /// <summary>
    /// Tells which outline is lit, so the next selection or ResetBrush can switch it off.
    /// </summary>
    private int CurrPatternIndex;

    [SerializeField]
    private GameObject AdjustmentsMenuObj;

    [SerializeField]
    private SkinMakerMenu ParentSkinMakerMenuScript;

    #endregion

    #region Actual game code

    #region Default Unity Methods

    #endregion
    #region OnEnabled/OnDisable.

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
        ResetBrush();
    }

    #endregion
    #region Start()

    private void Start()
    {
        int MyButtsLength = PatternsButtons.Length;

        for (int i = 0; i < MyButtsLength; i++)
        {
            int NewIndex = i;
            // The copied index gives each lambda its own value instead of the loop's final one.
            PatternsButtons[i].onClick.AddListener(() => SetPatternBrush(NewIndex));
        }

        RadiusSlider.onValueChanged.AddListener((x) => PatternBrushRadius());
        OpacitySlider.onValueChanged.AddListener((x) => PatternBrushOpacity());
    }

    #endregion

    private void PatternBrushRadius()
    {
        ThisBrushScript.Radius = RadiusSlider.value;
    }

    private void PatternBrushOpacity()
    {
        ThisBrushScript.Opacity = OpacitySlider.value;
    }

    #endregion
    #region Buttons-Methods.

    #endregion

    private void SetPatternBrush(int NewPatternIndex)
    {
        // For example, going from pattern 0 to pattern 3 turns outline 0 off, assigns
        // AllPatterns[3] and lights outline 3.
        ButtonsOutlines[CurrPatternIndex].enabled = false;
        CurrPatternIndex = NewPatternIndex;
        ThisBrushScript.TileTexture = AllPatterns[CurrPatternIndex];

        // Locking happens before the brush is shown, so a drag paints rather than turning the
        // camera.
        ParentSkinMakerMenuScript.LockCamRotation();
        ThisBrush.SetActive(true);
        AdjustmentsMenuObj.SetActive(true);
        ButtonsOutlines[CurrPatternIndex].enabled = true;
    }

    /// <summary>
    /// Sets the index to 0 without lighting outline 0, so no pattern looks selected afterwards.
    /// </summary>
    public void ResetBrush()
    {
        ButtonsOutlines[CurrPatternIndex].enabled = false;
        CurrPatternIndex = 0;
        AdjustmentsMenuObj.SetActive(false);
        ThisBrush.SetActive(false);
    }
}

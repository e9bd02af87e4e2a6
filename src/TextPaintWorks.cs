/*
 * Drives a text decal brush built on Paint in 3D components. The player types text, picks font,
 * style and colour, sizes and rotates the decal with sliders, and applies it through the hit
 * component. Start wires every button, both sliders and the input field, and tints the colour
 * buttons from the shared colour list. Choosing a font type locks the parent menu's camera
 * rotation and shows the brush and text preview; disabling the object calls ResetBrush, which
 * hides them again and clears the outlines.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PaintIn3D;

public class TextPaintWorks : MonoBehaviour
{
	[Header("Paint Text Items :")]
	[SerializeField] private Font[] FontTypes;
	[SerializeField] private Button[] FontTypeButtons;
	[SerializeField] private Outline[] FontTypeButtonsOutlines;
	private int CurrFontTypeIndex;

	[SerializeField] private Button[] FontStyleButtons;
	[SerializeField] private Outline[] FontStyleButtonsOutlines;
	private int CurrFontStyleIndex;

	[SerializeField] private GameObject DisplayTextGO;
	[SerializeField] private Text DisplayText;
	[SerializeField] private InputField DisplayTextInpField;

	[SerializeField] private GameObject ThisBrush;
	[SerializeField] private P3dPaintDecal ThisBrushDecalScript;
	[SerializeField] private P3dHitScreen ThisBrushHitScript;
	[SerializeField] private Slider RadiusSlider, AngleSlider;
	[SerializeField] private Button TextApplyButton;

	private Color32[] TextColours;
	[SerializeField] private Button[] TextColoursButtons;
	[SerializeField] private Outline[] TextColButtsOutlines;
	private int CurrTextColourIndex;

	[SerializeField] private GameObject AdjustmentsMenuObj;

	[SerializeField] private SkinMakerMenu ParentSkinMakerMenuScript;

    private void OnEnable()
    {
		
    }

    private void OnDisable()
    {
		ResetBrush();
    }

    // Start is called before the first frame update
    void Start()
    {
		int TotalFontTypeButtons = FontTypeButtons.Length;
		for (int i = 0; i < TotalFontTypeButtons; i++)
		{
			int NewIndex = i;
			FontTypeButtons[i].onClick.AddListener(delegate { SetTextBrushFontType(NewIndex); });
		}

		int TotalFontStyleButtons = FontStyleButtons.Length;
		for (int i = 0; i < TotalFontStyleButtons; i++)
		{
			int NewIndex = i;
			FontStyleButtons[i].onClick.AddListener(delegate { SetTextBrushFontStyle(NewIndex); });
		}

		TextColours = VariablesHolder.instance.NormalColours;
		int TotalTextColoursButtons = TextColoursButtons.Length;
		for (int i = 0; i < TotalTextColoursButtons; i++)
		{
			int NewIndex = i;
			TextColoursButtons[i].onClick.AddListener(delegate { SetTextBrushColour(NewIndex); });

			// Colour button i shows TextColours[i], and SetTextBrushColour later paints the decal
			// with that same entry.
			TextColoursButtons[i].image.color = TextColours[i];
		}

		RadiusSlider.onValueChanged.AddListener(delegate { ResizeMyText(); });
		AngleSlider.onValueChanged.AddListener(delegate { RotateMyText(); });
		TextApplyButton.onClick.AddListener(ApplyMyText);
		DisplayTextInpField.onValueChanged.AddListener(delegate { ChangeDisplayText(); });
	}
	public void ChangeDisplayText()
	{
		// Copies the typed text into the preview Text on every edit.
		DisplayText.text = DisplayTextInpField.text;
	}
	private void ResizeMyText()
	{
		// Slider values go straight to the decal, so the slider ranges set the limits for radius
		// and angle.
		ThisBrushDecalScript.Radius = RadiusSlider.value;
	}
	private void RotateMyText()
	{
		ThisBrushDecalScript.Angle = AngleSlider.value;
	}
	private void ApplyMyText()
	{
		ThisBrushHitScript.ApplyMyDecal();
	}
	private void SetTextBrushFontType(int NewFontTypeIndex)
	{
		FontTypeButtonsOutlines[CurrFontTypeIndex].enabled = false;

		CurrFontTypeIndex = NewFontTypeIndex;
		DisplayText.font = FontTypes[CurrFontTypeIndex];

		// Only choosing a font type locks the camera and shows the text preview; changing the
		// style just shows the brush.
		ParentSkinMakerMenuScript.LockCamRotation();
		ThisBrush.SetActive(true);
		DisplayTextGO.SetActive(true);

		FontTypeButtonsOutlines[CurrFontTypeIndex].enabled = true;
	}
	private void SetTextBrushFontStyle(int NewFontStyleIndex)
	{
		FontStyleButtonsOutlines[CurrFontStyleIndex].enabled = false;

		CurrFontStyleIndex = NewFontStyleIndex;

		// Indices 0, 1 and 2 map to Normal, Bold and Italic; any other index keeps the previous
		// style but still moves the outline.
		if(CurrFontStyleIndex == 0)
		{
			DisplayText.fontStyle = FontStyle.Normal;
		}
		else if (CurrFontStyleIndex == 1)
		{
			DisplayText.fontStyle = FontStyle.Bold;
		}
		else if (CurrFontStyleIndex == 2)
		{
			DisplayText.fontStyle = FontStyle.Italic;
		}

		ThisBrush.SetActive(true);
		FontStyleButtonsOutlines[CurrFontStyleIndex].enabled = true;
	}
	private void SetTextBrushColour(int NewColourIndex)
	{
		TextColButtsOutlines[CurrTextColourIndex].enabled = false;

		CurrTextColourIndex = NewColourIndex;
		// Sets the decal colour, not the colour of the preview Text.
		ThisBrushDecalScript.Color = TextColours[CurrTextColourIndex];

		TextColButtsOutlines[CurrTextColourIndex].enabled = true;
	}
	public void ResetBrush()
    {
		// Indices return to 0 without enabling outline 0, so after a reset no button appears
		// selected; the font, style and decal colour already applied are left unchanged.
		FontTypeButtonsOutlines[CurrFontTypeIndex].enabled = false;
		CurrFontTypeIndex = 0;

		FontStyleButtonsOutlines[CurrFontStyleIndex].enabled = false;
		CurrFontStyleIndex = 0;

		TextColButtsOutlines[CurrTextColourIndex].enabled = false;
		CurrTextColourIndex = 0;

		ThisBrush.SetActive(false);
		AdjustmentsMenuObj.SetActive(false);

		DisplayTextGO.SetActive(false);
	}
}

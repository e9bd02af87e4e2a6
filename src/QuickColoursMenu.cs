/*
 * Previews and sells quick body colours across three finish menus, applying the chosen colour to a
 * material supplied through AssignValues and handing installation to the QColourManager. Awake
 * wires the menu and colour buttons, tints each colour button from the shared colour list and
 * reads the ownership table indexed [menu][colour]. Picking a colour sets the material's colour,
 * smoothness and specular, then CheckColourOwnerShip shows either Buy with the menu's price or
 * Install. AssignValues has to run before any colour is shown, because the material and manager
 * are set only there.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class QuickColoursMenu : MonoBehaviour
{
	[SerializeField] private CustomizationSceneManager CustomizationManagerScript;

    private Color32 EnabledMenuButtonColour = new Color32(30, 200, 00, 255);
    private Color32 DisabledMenuButtonColour = new Color32(255, 255, 255, 255);

    /// <summary>
    /// -1 means no colour is chosen; it protects the outline array and stops menu changes from
    /// previewing a colour.
    /// </summary>
    private int SelectedColourIndex = -1;

    private Color32 GreySpecularColour = new Color32(100, 100, 100, 255);

    /// <summary>
    /// Indexed by menu: menus 0 and 2 are glossy at 0.8, and menu 1 is 0.2.
    /// </summary>
    private float[] ColoursSmoothness = new float[]
    {
        0.8f, 0.2f, 0.8f
    };

    private Color32[] NormalColours;
    private int TotalNormalColourButtons;

    [ColorHtmlProperty]
    [SerializeField] private Color[] SpecularColours;

    /// <summary>
    /// Price per menu, so any colour in menu 1 costs 500 regardless of its index.
    /// </summary>
    private int[] ColoursPrices = new int[]
    {
        250, 500, 700
    };
	[SerializeField] private Text ColoursPriceText;

    [SerializeField] private Button[] ColourMenuButtons;
    private int SelectedMenuIndex;

    [SerializeField] private Button[] AllColourButtons;
    [SerializeField] private Outline[] AllColourButtsOutLines;

    [SerializeField] private GameObject BuyColourButtonGO;
    [SerializeField] private Button BuyColourButton;
	[SerializeField] private GameObject InstallColourButtonGO;
	[SerializeField] private Button InstallColourButton;

    private Material QColourMaterial;
	private QColourManager QColManagerScript;
	private int CurrVehicleDefaultColIndex;

	private bool[][] AllQColoursStatus;
    [SerializeField] private Text PlayerCashText;
    [SerializeField] private GameObject RejectPurchaseMenu;

    private void Awake()
    {
        int ColourMenuButs = ColourMenuButtons.Length;
        for (int i = 0; i < ColourMenuButs; i++)
        {
            int index = i;
			ColourMenuButtons[i].onClick.AddListener(delegate { SelectNewMenu(index); });
        }

        NormalColours = VariablesHolder.instance.NormalColours;

        TotalNormalColourButtons = AllColourButtons.Length;
        for (int i = 0; i < TotalNormalColourButtons; i++)
        {
            int index = i;
            AllColourButtons[i].onClick.AddListener(delegate { ShowNewColour(index); });

            // Colour button i shows NormalColours[i], so the list needs at least as many entries
            // as there are buttons.
            AllColourButtons[i].image.color = NormalColours[i];
        }
        BuyColourButton.onClick.AddListener(BuyChosenColour);
		InstallColourButton.onClick.AddListener(SaveChosenColour);

        AllQColoursStatus = CustomizationManagerScript.PlayerStatusFile.AllQColoursStatus;
    }

    private void OnEnable()
    {
        // Each opening starts on menu 0 and previews no colour, because OnDisable resets the
        // selection to -1.
        SelectNewMenu(0);
    }

    private void OnDisable()
    {
        if(SelectedColourIndex != -1)
        {
            AllColourButtsOutLines[SelectedColourIndex].enabled = false;
        }

		SelectedColourIndex = -1;
		BuyColourButtonGO.SetActive(false);
		InstallColourButtonGO.SetActive(false);
    }
	private void SelectNewMenu(int NewMenuIndex)
	{
		ColourMenuButtons[SelectedMenuIndex].targetGraphic.color = DisabledMenuButtonColour;
		
		SelectedMenuIndex = NewMenuIndex;
		ColourMenuButtons[NewMenuIndex].targetGraphic.color = EnabledMenuButtonColour;

		// Switching menus reapplies the chosen colour so its smoothness, specular and price follow
		// the new menu.
		if(SelectedColourIndex != -1)
        {
            ShowNewColour(SelectedColourIndex);
        }
	}
	private void ShowNewColour(int NewColourIndex)
    {
        if(SelectedColourIndex != -1)
        {
			AllColourButtsOutLines[SelectedColourIndex].enabled = false;
        }

        SelectedColourIndex = NewColourIndex;
		AllColourButtsOutLines[SelectedColourIndex].enabled = true;

        SetNormalColourAndSmoothness();
        SetSpecularColour();

        CheckColourOwnerShip();
    }
    private void CheckColourOwnerShip()
    {
        if (AllQColoursStatus[SelectedMenuIndex][SelectedColourIndex] == true)
        {
            BuyColourButtonGO.SetActive(false);
			InstallColourButtonGO.SetActive(true);
        }
        else if(SelectedMenuIndex == 0 && SelectedColourIndex == CurrVehicleDefaultColIndex)
        {
			BuyColourButtonGO.SetActive(false);
			InstallColourButtonGO.SetActive(true);
		}
        else
        {
            BuyColourButtonGO.SetActive(true);
            // Plain ToString adds no separators, so the price shows as $700.
            ColoursPriceText.text = "$" + ColoursPrices[SelectedMenuIndex].ToString();
			InstallColourButtonGO.SetActive(false);
		}
    }
    private void SetNormalColourAndSmoothness()
    {
        QColourMaterial.color = NormalColours[SelectedColourIndex];
		QColourMaterial.SetFloat("_Smoothness", ColoursSmoothness[SelectedMenuIndex]);
    }
    private void SetSpecularColour()
    {
        // Only menu 2 takes a per-colour specular from SpecularColours; the other menus use the
        // fixed grey.
        if(SelectedMenuIndex == 2)
        {
            QColourMaterial.SetColor("_SpecColor", SpecularColours[SelectedColourIndex]);
        }
        else
        {
            QColourMaterial.SetColor("_SpecColor", GreySpecularColour);
        }
    }
    private void SaveChosenColour()
    {
        QColManagerScript.SaveChosenColour();
		// Both buttons are hidden after handing off to the manager, until another colour is
		// picked.
		BuyColourButtonGO.SetActive(false);
		InstallColourButtonGO.SetActive(false);
	}

    private void BuyChosenColour()
    {
        int ColourPrice = ColoursPrices[SelectedMenuIndex];
        int PlayerCash = CustomizationManagerScript.PlayerStatusFile.playerCash;
		// Equal cash is enough: 500 cash buying a 500 colour leaves 0.
		if (PlayerCash >= ColourPrice)
        {
			PlayerCash -= ColourPrice;
			CustomizationManagerScript.PlayerStatusFile.playerCash = PlayerCash;
			PlayerCashText.text = "$" + PlayerCash.ToString("n0");
			BuyColourButtonGO.SetActive(false);
			InstallColourButtonGO.SetActive(true);

			// Marking it owned makes CheckColourOwnerShip show Install for this menu and colour
			// from now on.
			AllQColoursStatus[SelectedMenuIndex][SelectedColourIndex] = true;
        }
        else
        {
            RejectPurchase();
        }
    }
    private void RejectPurchase()
    {
		RejectPurchaseMenu.SetActive(true);
	}

    public void AssignValues(Material qColourMaterial, QColourManager QColMangScript, int currVehicleDefaultColIndex)
    {
        QColourMaterial = qColourMaterial;
        QColManagerScript = QColMangScript;
		CurrVehicleDefaultColIndex = currVehicleDefaultColIndex;
	}
}

/*
 * Switches between groups of vehicle part buttons and between parts submenus, keeping one submenu
 * visible at a time and tinting its button green while the others stay translucent white. Start
 * binds each truck part button to OpenPartsMenu with its own index and binds the trailer tyres
 * button to OpenTrailersTyresMenu. Both methods share the ActivePartsMenu reference, so opening
 * either kind of submenu hides the one shown before it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BuyPartsMenu : MonoBehaviour
{
    private Color disabledColor = new Color32(255, 255, 255, 112);
    private Color enabledColor = new Color32(76, 175, 80, 112);

    [SerializeField] private GameObject[] VehiclesPartsButtonsObjs;
    /// <summary>
    /// Starts at 0, so the first SelectNewMenu call hides group 0 before showing the new group.
    /// </summary>
    private int ActiveVehicleMenuIndex;

    [SerializeField] private Button[] TruckPartsMenuButts;
    [SerializeField] private GameObject[] TruckPartsMenus;
    private int ActiveTruckPartsMenuIndex;

    [SerializeField] private Button TrailersTyresMenuButton;
    [SerializeField] private GameObject TrailersTyresMenu;

    private GameObject ActivePartsMenu;

    private void Awake()
    {

    }
	private void OnEnable()
    {
    
    
    
    }
	private void OnDisable()
    {

    }
	void Start()
    {
        int TotalTruckPartsMenuButts = TruckPartsMenuButts.Length;
        for(int i = 0; i < TotalTruckPartsMenuButts; i++)
        {
            // Copied on each pass so every listener keeps its own index instead of sharing the
            // loop variable.
            int NewIndex = i;
            TruckPartsMenuButts[i].onClick.AddListener(delegate { OpenPartsMenu(NewIndex); });
        }

        TrailersTyresMenuButton.onClick.AddListener(delegate { OpenTrailersTyresMenu(); });
    }
    public void SelectNewMenu(int NewMenuIndex)
    {
        VehiclesPartsButtonsObjs[ActiveVehicleMenuIndex].SetActive(false);
        ActiveVehicleMenuIndex = NewMenuIndex;
        VehiclesPartsButtonsObjs[NewMenuIndex].SetActive(true);
    }

    private void OpenPartsMenu(int NewMenuIndex)
    {
        // UnityEngine.Object converts to bool, so this is true only when a submenu has been opened
        // and still exists; on the first click nothing is hidden.
        if(ActivePartsMenu != false)
        {
            ActivePartsMenu.SetActive(false);
        }

        // Both highlights are cleared because either kind of submenu may be the one currently
        // open.
        TruckPartsMenuButts[ActiveTruckPartsMenuIndex].targetGraphic.color = disabledColor;
        TrailersTyresMenuButton.targetGraphic.color = disabledColor;

        ActiveTruckPartsMenuIndex = NewMenuIndex;
        ActivePartsMenu = TruckPartsMenus[NewMenuIndex];
        ActivePartsMenu.SetActive(true);
        TruckPartsMenuButts[ActiveTruckPartsMenuIndex].targetGraphic.color = enabledColor;
    }

    private void OpenTrailersTyresMenu()
    {
        if (ActivePartsMenu != false)
        {
            ActivePartsMenu.SetActive(false);
        }

        // ActiveTruckPartsMenuIndex is left unchanged here, so a later OpenPartsMenu call clears
        // that same button again, though it is already white.
        TruckPartsMenuButts[ActiveTruckPartsMenuIndex].targetGraphic.color = disabledColor;
        ActivePartsMenu = TrailersTyresMenu;
        ActivePartsMenu.SetActive(true);
        TrailersTyresMenuButton.targetGraphic.color = enabledColor;
    }
}

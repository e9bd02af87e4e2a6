using UnityEngine;
using UnityEngine.UI;

public class BuySitesMenu : MonoBehaviour
{
    [SerializeField] private CustomizationSceneManager CustomizationManagerScript; // For modifications of the truck, like the wheels

    private GameObject SitesHolderObj; // The object that all of the site lists are populated
    private GameObject[][] SitesLists; // An array for all of the list types, wheels, engines, etc
    private int ActiveMenuIndex; // The menu that is active
    [SerializeField] private Button[] SitesMenuButtons; // Open Wheel and Engine Sites

    // ~-~-~-~- Buy Confirmation ~-~-~-~- //
    [SerializeField] private Button BuySiteButton;

    private void Awake()
    {
        // Only the outer array is created here; both inner lists start null.
        SitesLists = new GameObject[2][];
    }

    // Start is called before the first frame update
    void Start()
    {
        //Were going to go through each buy site button
        for(int i=0; i < 2; i++)
        {
            // Copied per pass so each listener keeps its own index and not the loop's final value.
            // SitesMenuButtons needs at least two entries.
            int NewIndex = i;
            SitesMenuButtons[i].onClick.AddListener(() =>{
                OpenNewMenu(NewIndex);
            });
        }

        // ~-~-~-~- Buy Confirmation ~-~-~-~- //
        BuySiteButton.onClick.AddListener(BuySite);
    }

    private void OnEnable()
    {
        // Reopens the page that was active when the menu was last shown, index 0 the first time.
        OpenNewMenu(ActiveMenuIndex);
    }

    private void BuySite()
    {
    }

    private void OpenNewMenu(int NewIndex)
    {
        ActiveMenuIndex = NewIndex;
    }

}

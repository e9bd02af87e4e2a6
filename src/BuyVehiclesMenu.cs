using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Menu for buying trucks or trailers. Index 0 of the top-level menu is trucks and index 1 is
/// trailers, and every array indexed by ActiveVehicleMenuIndex follows that order.
/// </summary>
public class BuyVehiclesMenu : MonoBehaviour
{
    [SerializeField]
    CustomizationSceneManager CustomizationManagerScript;

    [SerializeField]
    Button[] VehiclesMenuButtons;
    int ActiveVehicleMenuIndex;

    /// <summary>
    /// One camera distance per top-level menu: 12 for trucks, 20 for trailers. SelectVehicleMenu
    /// indexes this with the menu index, so it needs at least as many entries as
    /// VehiclesMenuButtons.
    /// </summary>
    float[] CamDistance = new float[] { 12f, 20f };

    //these must match the CamDistances array size
    [SerializeField]
    MyPinchZoom SceneCamScript;
    [SerializeField]
    Button BuyVehicleButton;
    [SerializeField]
    GameObject[] vehiclesMenusButtonsObj;


    //the NewTrucks Objects an Gameobjetcs
    [SerializeField]
    GameObject NewTrucksMenuObj;
    [SerializeField]
    Button NewTrucksMenuButton;
    //each one is equal to axle types #,#,# then used trucks
    GameObject[][] NewTrucksAxleTypes;

    [SerializeField]
    Button[] NewTrucksAxleTypesButtons;
    int ActiveNewTrucksSubMenuIndex;

    GameObject[][] UsedTrucksAxleTypes;
    [SerializeField]
    Button UsedTrucksMenuButton;

    [SerializeField]
    Button[] TrailerTypeButtons;
    int ActiveTrailersMenuIndex;
    GameObject[][] TrailersTypeLists;






    /// <summary>
    /// The lists are built in Awake because OnEnable calls SelectVehicleMenu right after, and that
    /// reads NewTrucksAxleTypes and TrailersTypeLists.
    /// </summary>
    private void Awake()
    {
        OrganizeTrucksLists();
        OrganizeTrailersLists();
    }


    Color disabledColor = new Color32(255, 255, 255, 112);
    Color enabledColor = new Color32(76, 175, 80, 112);
    private void OnEnable()
    {
        // Every time the menu is shown it reopens on trucks with the first axle type selected.
        SelectVehicleMenu(0);
    }
    private void OnDisable()
    {
       
    }
    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < VehiclesMenuButtons.Length; i++)
        {
            int NewIndex = i;
            VehiclesMenuButtons[i].onClick.AddListener(() => SelectVehicleMenu(NewIndex));
        }
        NewTrucksMenuButton.onClick.AddListener(() => OpenNewTrucksSubMenu(0));
        UsedTrucksMenuButton.onClick.AddListener(() => OpenUsedTrucksMenu());


        // Exactly three axle buttons are wired, matching the three new-truck lists.
        // NewTrucksAxleTypesButtons must hold at least three buttons.
        for (int i = 0; i < 3; i++) {
            int NewIndex = i;
            NewTrucksAxleTypesButtons[i].onClick.AddListener(() => OpenNewTrucksSubMenu(NewIndex));
        
        }
        // Two trailer buttons: index 0 is EU, index 1 is US, as in TrailersTypeLists.
        for (int i = 0; i < 2; i++)
        {
            int NewIndex = i;
            TrailerTypeButtons[i].onClick.AddListener(() => OpenTrailersMenu(NewIndex));
        }

        BuyVehicleButton.onClick.AddListener(() => BuyVehicle());
    }


    private void BuyVehicle()
    {
        // Any other menu index buys nothing.
        if (ActiveVehicleMenuIndex == 0)
        {
            CustomizationManagerScript.BuySelectedTruck();
        }
        else if (ActiveVehicleMenuIndex == 1) {
            CustomizationManagerScript.BuySelectedTrailer();
        }
    }
    /// <summary>
    /// Recolours the old button before ActiveVehicleMenuIndex is overwritten, so only one top-level
    /// button shows the enabled colour.
    /// </summary>
    void SelectVehicleMenu(int NewMenuIndex)
    {
        //disable the current menu button
        VehiclesMenuButtons[ActiveVehicleMenuIndex].targetGraphic.color = disabledColor;

        ActiveVehicleMenuIndex = NewMenuIndex;


        if (ActiveVehicleMenuIndex == 0) {

            //open the new truck menu
            vehiclesMenusButtonsObj[0].SetActive(true);
            vehiclesMenusButtonsObj[1].SetActive(false);

            OpenNewTrucksSubMenu(0);
            NewTrucksMenuButton.targetGraphic.color = enabledColor;
        }
        else if (ActiveVehicleMenuIndex == 1) {
            //open the trailers menu

            vehiclesMenusButtonsObj[0].SetActive(false);
            vehiclesMenusButtonsObj[1].SetActive(true);

            OpenTrailersMenu(0);
        }

        //enabled the current menu button
        VehiclesMenuButtons[ActiveVehicleMenuIndex].targetGraphic.color = enabledColor;


        // Reads CamDistance with the same index, so an index of 2 or more throws here.
        SceneCamScript.distance = CamDistance[ActiveVehicleMenuIndex];
    }


    /// <summary>
    /// Also used by the "new trucks" button with index 0, which makes it reset to the first axle
    /// type.
    /// </summary>
    void OpenNewTrucksSubMenu(int NewSubMenuIndex)
    {
        //open the new trucks menu and close the used trucks menu
        NewTrucksMenuObj.SetActive(true);

        //disable the current menu button in both new/used
        NewTrucksAxleTypesButtons[ActiveNewTrucksSubMenuIndex].targetGraphic.color = disabledColor;
        UsedTrucksMenuButton.targetGraphic.color = disabledColor;

        //assign the new submenu index
        ActiveNewTrucksSubMenuIndex = NewSubMenuIndex;

        //enabled the current menu button
        NewTrucksAxleTypesButtons[ActiveNewTrucksSubMenuIndex].targetGraphic.color = enabledColor;
        NewTrucksMenuButton.targetGraphic.color = enabledColor;

        // Hands the selector the prebuilt array for this axle type. That array can be empty if no
        // truck name matched.
        CustomizationManagerScript.AssignNewListToSelector(NewTrucksAxleTypes[ActiveNewTrucksSubMenuIndex]);
    }
    void OpenUsedTrucksMenu()
    {
        //close the new trucks menu and open the used trucks menu
        NewTrucksMenuObj.SetActive(false);

        //disable the current menu button in both new/used
        NewTrucksAxleTypesButtons[ActiveNewTrucksSubMenuIndex].targetGraphic.color = disabledColor;
        NewTrucksMenuButton.targetGraphic.color = disabledColor;

        UsedTrucksMenuButton.targetGraphic.color = enabledColor;

        //this gets a random list of trucks from the used trucks lists
        CustomizationManagerScript.AssignNewListToSelector(GetRandomUsedTrucks());
    }


    /// <summary>
    /// Clears every truck button highlight, so switching back to trucks starts from a clean state.
    /// </summary>
    void OpenTrailersMenu(int NewMenuIndex)
    {
        //disable the trucks menu buttons
        NewTrucksAxleTypesButtons[ActiveNewTrucksSubMenuIndex].targetGraphic.color = disabledColor;
        NewTrucksMenuButton.targetGraphic.color = disabledColor;

        UsedTrucksMenuButton.targetGraphic.color = disabledColor;

        //disable the trailer type button on this menu and truck
        TrailerTypeButtons[ActiveTrailersMenuIndex].targetGraphic.color = disabledColor;

        ActiveTrailersMenuIndex = NewMenuIndex;

        CustomizationManagerScript.AssignNewListToSelector(TrailersTypeLists[ActiveTrailersMenuIndex]);

        //enable the trailer type button on this menu and truck
        TrailerTypeButtons[ActiveTrailersMenuIndex].targetGraphic.color = enabledColor;

    }




    /// <summary>
    /// Sorts AllTrucks by name. A name starting with "NN" goes to a new-truck list and one starting
    /// with "UU" goes to a used-truck list. The list is picked by the name ending, for example
    /// "NN...6X4" goes to new list 1. Any other name is ignored.
    /// </summary>
    void OrganizeTrucksLists()
    {
        GameObject[] Originalarray = CustomizationManagerScript.AllTrucks;


        List<List<GameObject>> AxleTypeList = new List<List<GameObject>>();
        // create lists for each axel type NN where the first digit is axle type from 1 to 3
        for (int i = 0; i < 3; i++)
        {
            AxleTypeList.Add(new List<GameObject>());
        }

        List<List<GameObject>> UsedTrucksList = new List<List<GameObject>>();
        for (int i = 0; i < 2; i++)
        {
            UsedTrucksList.Add(new List<GameObject>());
        }

        //these all have number not the letter u or n
        string[] AxleTypes = new string[] { "4X2" ,"6X4" , "8X4"};


        foreach (GameObject Originalitem in Originalarray) {
            string ObjNme = Originalitem.name;

            if (ObjNme.StartsWith("NN"))
            {
                for (int index = 0; index < 3; index++)
                {
                    if (ObjNme.EndsWith(AxleTypes[index]))
                    {
                        AxleTypeList[index].Add(Originalitem);
                        break;
                    }
                }
            }
            else if (ObjNme.StartsWith("UU"))
            {
                // Used trucks only check the first two endings, so a used "8X4" truck is dropped.
                for (int index = 0; index < 2; index++)
                {
                    if (ObjNme.EndsWith(AxleTypes[index]))
                    {
                        UsedTrucksList[index].Add(Originalitem);
                        break;
                    }
                }
            }
        }
        //put them in a game object array 
        NewTrucksAxleTypes = new GameObject[3][];

        UsedTrucksAxleTypes = new GameObject[2][];
        // One loop fills both arrays. The used array has only two slots, hence the index < 2
        // guard.
        for (int index = 0; index < 3; index++)
        {
            NewTrucksAxleTypes[index] = AxleTypeList[index].ToArray();
            if (index < 2)
            {
                UsedTrucksAxleTypes[index] = UsedTrucksList[index].ToArray();
            }
        }
    }

    /// <summary>
    /// Takes the first 5 trucks from each of the two shuffled used lists, giving 10 in total. Each
    /// used list must hold at least 5 trucks, or the inner loop indexes out of range.
    /// </summary>
    private GameObject[] GetRandomUsedTrucks()
    {
        GameObject[] RandomUsedList = new GameObject[10];

        //reshuffle the arrays to get a random list of trucks
        for (int i = 0; i < 2; i++)
        {
            // The shuffle reorders the stored arrays in place, so each call leaves them in a new
            // order.
            ReShuffleArray(UsedTrucksAxleTypes[i]);
        }

        int AllID = -1;
        for (int i = 0; i < UsedTrucksAxleTypes.Length; i++)
        {
            for(int j = 0; j < 5; j++)
            {
                AllID += 1;
                RandomUsedList[AllID] = UsedTrucksAxleTypes[i][j];
            }
        }




        return RandomUsedList;
    }
    /// <summary>
    /// Fisher-Yates style shuffle. Random.Range with ints excludes the upper bound, so
    /// randomPairIndex stays in [index, Size-1], and the element may stay where it is.
    /// </summary>
    void ReShuffleArray(GameObject[] UsedTruckList)
    {

        int Size = UsedTruckList.Length;
        for (int index = 0; index < Size; index++)
        {
            GameObject T1 = UsedTruckList[index];

            int randomPairIndex = Random.Range(index, Size);
            UsedTruckList[index] = UsedTruckList[randomPairIndex];
            UsedTruckList[randomPairIndex] = T1;
        }
    }


    /// <summary>
    /// Splits AllTrailers by name suffix: "EU" goes to list 0 and "US" to list 1. Any other suffix
    /// is left out.
    /// </summary>
    void OrganizeTrailersLists() {
        GameObject[] Originalarray = CustomizationManagerScript.AllTrailers;

        List<GameObject> EuLi = new List<GameObject>();
        List<GameObject> USLi = new List<GameObject>();

        foreach (GameObject Originalitem in Originalarray)
        {
            if (Originalitem.name.EndsWith("EU"))
            {
                EuLi.Add(Originalitem);
            }
            else if (Originalitem.name.EndsWith("US"))
            {
                USLi.Add(Originalitem);
            }
        }


        TrailersTypeLists = new GameObject[2][];

        TrailersTypeLists[0] = EuLi.ToArray();
        TrailersTypeLists[1] = USLi.ToArray();
    }


}

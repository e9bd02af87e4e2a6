using PELLANOR.Common.Input;
using UnityEngine;
using UnityEngine.UI;

/* This menu operates the vehicle headlights and spotlights
 */
public class MyVehicleLightsMenu : MonoBehaviour
{
    [SerializeField] private MyOnScreenGUIs MyOnScreenGUIScript;

    [SerializeField] private Button ThisMenuCloseButton;


    [SerializeField] private Button[] FBCLightsButtons;
 

    [HideInInspector] public MyVehicleFunctions VehicleFunctionsScript;

    private Color disabledColor = new Color32(255, 255, 255, 255);
    private Color enabledColor = new Color32(76, 175, 80, 255); // Green Colour

    // Start is called before the first frame update
    void Start()
    {
        // Assumes three light buttons; the index is copied so each lambda keeps its own value.
        for (int LC = 0; LC < 3; LC++)
        {
            int NewIndex = LC;
            FBCLightsButtons[LC].onClick.AddListener(() => { OperateLights(NewIndex); });
        }

        ThisMenuCloseButton.onClick.AddListener(CloseThisMenu);
    }




    // Update is called once per frame
    void Update()
    {
        if (VehicleFunctionsScript == null)
        {
            return;
        }
    }



    private void OperateLights(int LightSeq)
    {      
        if (VehicleFunctionsScript == null)
        {
            return;
        }

        FBCLightsButtons[LightSeq].targetGraphic.color = (VehicleFunctionsScript.ToggleMyLights(LightSeq)) ? enabledColor : disabledColor;
    }

    /// <summary>
    /// Paints the three buttons from the assigned vehicle's own light states.
    /// </summary>
    public void UpdateLightsButtons()
    {
        for (int LC = 0; LC < 3; LC++)
        {
            FBCLightsButtons[LC].targetGraphic.color = (VehicleFunctionsScript.MyFBCLightsStatus[LC]) ? enabledColor : disabledColor;
        }
    }




    private void CloseThisMenu()
    {
        MyOnScreenGUIScript.CloseActiveMenu();
    }
}

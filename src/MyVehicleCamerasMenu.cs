/*
 * A submenu of camera buttons for the current vehicle, where button i selects camera i on the
 * CameraChanger that MyOnScreenGUIs assigns, with the chosen button tinted green. Its close button
 * goes back through MyOnScreenGUIs.CloseActiveMenu.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyVehicleCamerasMenu : MonoBehaviour
{
    [SerializeField] MyOnScreenGUIs MyOnScreenGUIScript;
    [SerializeField] Button ThisMenuCloseButton;
    Color disabledColor = new Color32(255, 255, 255, 255);
    Color enabledColor = new Color32(76, 175, 80, 255);
    [SerializeField] Button[] AllCameraButtons;
    /// <summary>
    /// Index of the highlighted button, matching the camera index last sent to the CameraChanger.
    /// </summary>
    int CurrActiveButtonIndex;
    [HideInInspector] public PELLANOR.Common.Cameras.CameraChanger VehicleCamChangerScript;
    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0, iMax = AllCameraButtons.Length; i < iMax; i++)
        {
            // Each lambda must capture its own copy; capturing the loop variable i would hand
            // every button the value after the loop ends.
            int NewIndex = i;
            AllCameraButtons[i].onClick.AddListener(() => { ActivateNewCamera(NewIndex); });
        }
        // The highlight is synced here only if a changer is already assigned when Start runs.
        if (VehicleCamChangerScript)
        {
            CurrActiveButtonIndex = VehicleCamChangerScript.currentCameraIndex;

            if(CurrActiveButtonIndex != -1)
            AllCameraButtons[CurrActiveButtonIndex].targetGraphic.color = enabledColor;
        }
        ThisMenuCloseButton.onClick.AddListener(() => { CloseThisMenu(); });
    }

    void ActivateNewCamera(int NewCamIndex)
    {
        if (!VehicleCamChangerScript)
            return;

        // Clears the old highlight before moving it; CurrActiveButtonIndex begins at 0, or -1 when
        // no camera was active, which has no highlight to clear.
        if (CurrActiveButtonIndex != -1)
        AllCameraButtons[CurrActiveButtonIndex].targetGraphic.color = disabledColor;

        CurrActiveButtonIndex = NewCamIndex;

        // Button index doubles as camera index, so button order must match the CameraChanger's
        // camera list.
        AllCameraButtons[CurrActiveButtonIndex].targetGraphic.color = enabledColor;
        VehicleCamChangerScript.EnableSelectedCamera(CurrActiveButtonIndex);
    }
    void CloseThisMenu()
    {
        MyOnScreenGUIScript.CloseActiveMenu();
    }
}

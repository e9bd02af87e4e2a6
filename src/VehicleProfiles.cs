/*
 * Holds a vehicle's profile as set in the inspector: save name, price, default colour, origin and
 * truck specs. In scenes whose name starts with "Custom", Awake builds VehicleInfoText from these
 * fields, with a different text for trucks and for other vehicles.
 */
using UnityEngine.SceneManagement;

using UnityEngine;

public class VehicleProfiles : MonoBehaviour
{
    [HideInInspector] //just to make things easier in unity editor
    public int ThisVehicleOrigArrayIndex; //mainly to get skin textures from the variables holder for saving and loading coustom truck skin

    public string SaveLoadName;
    public int DefaultColourIndex;
    public int VehiclePrice = 0;

    [Space(10)]
    [Header("Assign Below 3x Only if Its a Truck")]
    public string EnginePower = "";
    [HideInInspector]
    public string VehicleInfoText;
    public GearBox GearBoxType = GearBox.GearBox1;
    public Turbo TurboType = Turbo.Turbo1;
    /// <summary>
    /// Its enum name, "EU" or "USA", picks the body attachment material list in VehicleAttachments.
    /// </summary>
    public OriginTypes VehicleOrigin;
    public enum GearBox
    {
        GearBox1,
        GearBox2
    }
    public enum Turbo
    {
        Turbo1,
        Turbo2
    }
    public enum OriginTypes
    {
        EU,
        USA,
    }

    public string DisplayInfoName = "";

    public int VehicleMilage = 0;

    //******************************************************************************************************
    private void Awake()
    {
        if (SceneManager.GetActiveScene().name.StartsWith("Custom"))
        {
            // A truck is a vehicle whose own tag ends in "Truck".
            if (gameObject.tag.EndsWith("Truck"))
            {
                // The display name, engine power and enum names are joined by newlines, for
                // example four lines ending in "GearBox1" and "Turbo2".
                VehicleInfoText = DisplayInfoName + "\n" + EnginePower + "\n" + GearBoxType.ToString() + "\n" + TurboType.ToString();
            }
            else
            {
                // Trailers and other non-truck vehicles show only their display name.
                VehicleInfoText = DisplayInfoName;
            }
        }
    }
    //******************************************************************************************************

}



[System.Serializable]
public class VehicleStatusBKUP
{
}

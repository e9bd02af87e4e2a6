using UnityEngine;

/// <summary>
/// Scene singleton holding the colour palettes and material lists shared by the menus and the
/// vehicles. Its Awake must run before CustomizationSceneManager.Awake and MyVehicleOrganizer.Awake,
/// which read instance, so its object comes first in the scene.
/// </summary>
public class VariablesHolder : MonoBehaviour
{
    public static VariablesHolder instance;

    [Header("Colours")]
    public Color32[] NormalColours;//Indexed by colour index (quick colours, rims, paint works)
    public Color32[] VehicleLightsColours;//Index 0 is the free colour

    [Header("Body Attachments")]
    public BodyAttachmentsMats[] EUBodyAttachmentsMatsList;//One per body section
    public BodyAttachmentsMats[] USABodyAttachmentsMatsList;

    [Header("Interior Attachments")]
    public SteeringWheelMats[] SteeringWheelMaterials;//One per steering wheel

    /// <summary>
    /// Decoded skins of the owned vehicles, indexed by ThisVehicleOrigArrayIndex; sized in Awake for
    /// the most trucks and trailers PlayerStatus keeps.
    /// </summary>
    [HideInInspector]
    public Texture2D[] OwnedTrucksSkinMakerTexture;
    [HideInInspector]
    public Texture2D[] OwnedTrailersSkinMakerTexture;

    public CustomizationSceneManager CustomizationManagerScript;

    void Awake()
    {
        int MaxNumTrucks = 100;
        int MaxNumTrailers = 50;

        instance = this;

        OwnedTrucksSkinMakerTexture = new Texture2D[MaxNumTrucks];
        OwnedTrailersSkinMakerTexture = new Texture2D[MaxNumTrailers];
    }
}

[System.Serializable]
public class BodyAttachmentsMats
{
    // Both indexed by the part index within the body section.
    public Material[] ChromeMaterials;
    public Material[] BlackMaterials;
}

[System.Serializable]
public class SteeringWheelMats
{
    public Material[] EachWheelsColMats;//Indexed by colour index
}

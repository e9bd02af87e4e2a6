/*
 * Puts a saved paint on the vehicle body renderer, either a tinted quick-colour material in slot 0
 * or a skin material in slot 1 textured from saved image bytes. The skin texture is kept in a
 * shared array on VariablesHolder, one array for trucks and one for trailers, indexed by the
 * parent's ThisVehicleOrigArrayIndex.
 */
using UnityEngine;

public class VehiclePaints : MonoBehaviour
{
    public Renderer VehicleRenderer;
    public Material[] ColoursMenuMaterials;
    private int ThisVehicleOrigArrayIndex;
    private Texture2D[] SelectedSkinTextureArray;
    //*****************************************************************************************
    private void Awake()
    {
        // Each vehicle keeps its own skin material, so a skin texture applied to it is not shown on
        // other vehicles that were given the same material.
        ColoursMenuMaterials[1] = new Material(ColoursMenuMaterials[1]);
    }

    //*****************************************************************************************

    public void ApplyQuickColourMat(Color32 NormalColour, float ColourSmoothness, Color32 SpecularColour)
    {

        ColoursMenuMaterials[0].color = NormalColour;
        // Material 0 is edited in place, so the new colour, smoothness and specular colour show on
        // every renderer that uses that material.
        ColoursMenuMaterials[0].SetFloat("_Smoothness", ColourSmoothness);
        ColoursMenuMaterials[0].SetColor("_SpecColor", SpecularColour);
        VehicleRenderer.material = ColoursMenuMaterials[0];
    }
    //*****************************************************************************************
    public void ApplyPaintWorksMatAndTex(byte[] NewTexture)
    {
        Transform ParentVehicle = transform.parent;
        ThisVehicleOrigArrayIndex = ParentVehicle.GetComponent<VehicleProfiles>().ThisVehicleOrigArrayIndex;
        if (ParentVehicle.tag.EndsWith("Truck"))
        {
            SelectedSkinTextureArray = VariablesHolder.instance.OwnedTrucksSkinMakerTexture;
        }
        else
        {
            SelectedSkinTextureArray = VariablesHolder.instance.OwnedTrailersSkinMakerTexture;
        }

        if (SelectedSkinTextureArray[ThisVehicleOrigArrayIndex] != null)
        {
            // The old texture in this slot is destroyed before it is replaced, so repeated loads
            // do not leave earlier textures behind.
            Destroy(SelectedSkinTextureArray[ThisVehicleOrigArrayIndex]);
        }
        SelectedSkinTextureArray[ThisVehicleOrigArrayIndex] = new Texture2D(1024, 1024, TextureFormat.ARGB32, false); //(1024, 1024)
        // LoadImage decodes PNG or JPEG bytes and resizes the texture to the image, so 1024 by
        // 1024 is only the starting size.
        SelectedSkinTextureArray[ThisVehicleOrigArrayIndex].LoadImage(NewTexture);
        ColoursMenuMaterials[1].mainTexture = SelectedSkinTextureArray[ThisVehicleOrigArrayIndex];
        VehicleRenderer.material = ColoursMenuMaterials[1];
    }
}

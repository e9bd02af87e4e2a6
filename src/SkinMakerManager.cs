using PaintIn3D;
using UnityEngine;

/// <summary>
/// Skin-painting session. It switches to the skin material and, optionally, a separate mesh. On
/// close it applies the saved skin or restores what was on before.
/// </summary>
public class SkinMakerManager : MonoBehaviour
{
    [SerializeField] SkinMakerMenu SkinMakerMenuScript;
    [SerializeField] VehiclePaints VehiclePaintsScript;
    [SerializeField] P3dPaintableTexture VehiclePaintableScript;//Attach it to the object whose skin we need to change

    Renderer vehicleRenderer;
    Material SkinMakerMaterial, QColourMaterial;//cars body materials refernce ... body mat is first indexed in array and rrims mat is 2nd.. for skin maker we have 2-3(body,rims,kit)

    //Bools and Values to save last mats and skin and apply if we decide not to save new colour and skin
    byte[] SavedSkin;
    Texture SavedSkinTexture;//we dont save colour because we have outside script which saves it when skin is not saved
    bool SavedANewSkin;//This is to check, if we need to save coolour if we applied skin to teh car or not
    bool SkinMakerMatWasAlreadyOn;//if skin mat was already there we apply skin back, ... we open skin first time so it was not already there so we return to Q colour material 


    #region "Mesh Changing variables"

    [Header("Tick If using Below and then assign as well, otherwise leave empty")]
    [SerializeField]bool UsingDiffSkinMakMesh;
    [SerializeField] Mesh SkinMakerMeshFilter;//In skin Maker We are using a Different Mesh according to new design so assiigning it
    [SerializeField] GameObject BodyMeshObj;
    /// <summary>
    /// Read in Awake only when UsingDiffSkinMakMesh is ticked; the flag must not change afterwards,
    /// or OnDisable would assign a null mesh.
    /// </summary>
    Mesh DefaultMeshFilter;//we are saving default mesh to assign back after closing skin maker

    #endregion

    #region "UnityFun"
    private void Awake()
    {
        if (UsingDiffSkinMakMesh)
            DefaultMeshFilter = BodyMeshObj.GetComponent<MeshFilter>().sharedMesh;//we are saving default mesh and will re assign it when skin maker is closed

        vehicleRenderer = VehiclePaintsScript.VehicleRenderer;
        SkinMakerMaterial = VehiclePaintsScript.ColoursMenuMaterials[1];
        QColourMaterial = VehiclePaintsScript.ColoursMenuMaterials[0];
    }//awake
    private void OnEnable()
    {
        if(UsingDiffSkinMakMesh)
            BodyMeshObj.GetComponent<MeshFilter>().sharedMesh = SkinMakerMeshFilter;//assigning new skin mesh

        SavedANewSkin = false;//not saved any new skin yet
        SkinMakerMatWasAlreadyOn = false;//We dont know Skin was alreadyon...we need to apply that again
        // The name prefix "Skin" tells whether the skin material was on before; the old texture is
        // kept before the canvas is cleared.
        if (vehicleRenderer.material.name.StartsWith("Skin"))//if thisss was aleady SkinMaker material onto the car...cuz if it was not already.. it means this is for qcoulour
        {
            SavedSkinTexture = SkinMakerMaterial.mainTexture;//saving skin
            SkinMakerMatWasAlreadyOn = true;
        }
        // The canvas is cleared after the old texture is kept, so cancelling can restore it.
        SkinMakerMaterial.mainTexture = null;//back to white canvas original
        vehicleRenderer.material = SkinMakerMaterial;//assign mat
        VehiclePaintableScript.Activate();
        SkinMakerMenuScript.AssignValues(this);

    }//Enable
    private void OnDisable()
    {
        // Painting is turned off before the mesh swap back and the skin restore.
        VehiclePaintableScript.Deactivate();


        if (UsingDiffSkinMakMesh)
            BodyMeshObj.GetComponent<MeshFilter>().sharedMesh = DefaultMeshFilter;//we are re assigning saved defult mesh

        ApplySavedSkin();

    }//OnDisable

    #endregion

    #region "Fun Working"

    //This is called by Button when user click a Save Draw Button
    public byte[] SaveCurrSkin()
    {
        SavedSkin = VehiclePaintableScript.GetPngData();//as we clearteh memory and canvas after user has remoevd mouse button so we need to save the skin when mouse button is released and draw something onto it
        SavedANewSkin = true; //we saved a new skin.. as youknow when saved this become texture of body.... anyway but body can have qcolourr quick mat as well... if thisss is not bool will be true thne 
        return SavedSkin;
    }

    //this gets called by buton
    public void DeleteCurrSkin()
    {
        VehiclePaintableScript.Clear();
    }

    //we apply saved skin subh as. if we cancel skin maker or we are again reopening skin maker
    //this cooming from qcolour scrip coz we getting returned qcolour script first and skin part is being overwrittern :< yessss :')
    void ApplySavedSkin()
    {
        if (SavedANewSkin)//If user saved it skin and then employ it
            VehiclePaintsScript.ApplyPaintWorksMatAndTex(SavedSkin);
        else //if user dont save skin after drawing on it... so we dont keep new skin as saved and return again what it was
        {
            if (SkinMakerMatWasAlreadyOn)//if skin was already on the blank we show if else quick colour was on so we return q colour
                SkinMakerMaterial.mainTexture = SavedSkinTexture;
            else
                vehicleRenderer.material = QColourMaterial;
        }
    }
    #endregion
}//ENDCLASS

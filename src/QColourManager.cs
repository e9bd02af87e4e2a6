using PaintIn3D;
using UnityEngine;
using UnityEngine.UIElements;

/// <summary>
/// Quick-colour session for the vehicle body. On close it keeps the saved colour, or the colour
/// that was already on, or puts the skin material back.
/// </summary>
public class QColourManager : MonoBehaviour
{
    //This script works with scene veh cust menu manager to save and apply the changes
    CustomizationSceneManager CustomizationManagerScript;

    //"Script Refs"
    [SerializeField] QuickColoursMenu QColourMenuScript;


    #region  "Variables"


    //Vehicle Refs

    [SerializeField] VehiclePaints VehiclePaintsScript;
    Renderer VehicleRenderer;//cars body renderer...(main body & rims) 

    /// <summary>
    /// Index 0 of ColoursMenuMaterials is the quick-colour material and index 1 is the skin-maker
    /// material.
    /// </summary>
    Material SkinMakerMaterial, QColourMaterial;//cars body materials refernce ... body mat is first indexed in array and rrims mat is 2nd.. for skin maker we have 2-3(body,rims,kit)

    //Saved Values at Start
    int VehicleDefaultColIndex;
    bool SavedNewColour;//This is to check, if we need to save coolour if we applied SkinTexture to teh car or not
    bool QColourMatWasAlreadyOn;//We save colour only if q colour thing was on otherwise we apply skin back w/e it was

    Color32 ChosenNormColour;
    float ChosenColourSmoothness;
    Color32 ChosenSpecuColour;


    #endregion

    #region "Unity functions"

    void Awake()
    {
        VehicleRenderer = VehiclePaintsScript.VehicleRenderer;
        SkinMakerMaterial = VehiclePaintsScript.ColoursMenuMaterials[1];
        QColourMaterial = VehiclePaintsScript.ColoursMenuMaterials[0];
        VehicleDefaultColIndex = transform.root.GetComponent<VehicleProfiles>().DefaultColourIndex;
    }//awake
    private void Start()
    {
        CustomizationManagerScript = VariablesHolder.instance.CustomizationManagerScript;//Public static RefrenceToThisScript
    }
    private void OnEnable()
    {
       
        SavedNewColour = false;//not saved any new colour yet
        QColourMatWasAlreadyOn = false;//0 we dont know if we need to apply skin again
        // The kind of material in use is told from its name prefix, so the quick-colour material's
        // name must start with "QCol". The shared material is read, so no instance is made just
        // to read its name.
        if (VehicleRenderer.sharedMaterial.name.StartsWith("QCol"))//if thisss was aleady qColour material onto the car...cuz if it was not already.. it means this is for skin maker and we need to save new colour
        {
            QColourMatWasAlreadyOn = true;//yees we are saving colour value and will apply again if you didnt change the colour or material
            GetColourValues();//getting existing values of material
        }
        // The swap comes after the check above, which needs the material that was on before.
        VehicleRenderer.material = QColourMaterial; //Change Material                                                        
        QColourMenuScript.AssignValues(QColourMaterial, this, VehicleDefaultColIndex);//Assagning ColourMaterial to the script so this can get and change its colours
    }//Enable
    private void OnDisable()
    {
        // When nothing was saved and the skin was on before, the skin material comes back.
        // Otherwise the last chosen colour values are written back to the quick-colour material.
        if (SavedNewColour)//if new colour was saved we need to apply; if skin was just displaying we dont edit apply it back after closing the skin maker menu
            ApplyColour();
        else// if not saved and skin are we need to apply skin back
        {
            if (QColourMatWasAlreadyOn)//if we changed the colours and didnt save ... still we need to apply colour that we we changed
                ApplyColour();
            else//dont forgetto apply skin back ... skin was just desplaying
                VehicleRenderer.material = SkinMakerMaterial; //Change Material       
        }

    }

    #endregion

    #region "Colour Working Functions"

    void GetColourValues()
    {
        ChosenNormColour = QColourMaterial.color;
        // Property names follow the shader on QColourMaterial; they must exist there or the read
        // returns defaults.
        ChosenColourSmoothness = QColourMaterial.GetFloat("_Smoothness");
        ChosenSpecuColour = QColourMaterial.GetColor("_SpecColor");
    }

    //This function is called by ui.button to save the current chosen colour
    public void SaveChosenColour()
    {
        SavedNewColour = true;//we saved a new colour

        GetColourValues();

        if (CustomizationManagerScript.SelectedVehicleFile == null)
            Debug.Log("dhfsd");

        //Save it to the selected vehicle file
        CustomizationManagerScript.SelectedVehicleFile.ActiveVehicleMaterial = (int)CarMaterials.QuickColoursMat;
        CustomizationManagerScript.SelectedVehicleFile.CurrNormalColour = GetByteColourArray(ChosenNormColour);
        CustomizationManagerScript.SelectedVehicleFile.CurrColourSmoothness = ChosenColourSmoothness;
        CustomizationManagerScript.SelectedVehicleFile.CurrSpecularColour = GetByteColourArray(ChosenSpecuColour);
    }//FunH

    void ApplyColour()
    {
        QColourMaterial.color = ChosenNormColour;
        QColourMaterial.SetFloat("_Smoothness", ChosenColourSmoothness);
        QColourMaterial.SetColor("_SpecColor", ChosenSpecuColour);
    }

    /// <summary>
    /// Indexing a Color32 gives its r, g, b and a bytes in that order, so the array is {r, g, b,
    /// a}.
    /// </summary>
    byte[] GetByteColourArray(Color32 ColourToConvert)
    {
        byte[] ByteColour = new byte[4];
        for (int loop = 0; loop < 4; loop++)
        {
            ByteColour[loop] = ColourToConvert[loop];
        }
        return ByteColour;
    }

    #endregion

}//ClassEND

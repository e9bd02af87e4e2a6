using UnityEngine;

/// <summary>
/// Passes the tyre material to the tyres menu each time the parts menu is enabled.
/// </summary>
public class PartsManager : MonoBehaviour
{
    //Attached to: PartsManager -> PartsMenu in the SceneCustManager(EachVehicle)
    // ______________________________________________________________________________________
    #region "Variables"
    [SerializeField] TyresAttachmentsMenu TyresMenuScript;
    #region "VehicleMesh Parts"
    [SerializeField] Material TyresMainMaterial;//the reference of that part's mastrerial so that attachments menu can control mainTextures and Reset old material while closign the menu
    #endregion
    #endregion



    private void OnEnable()
    {
        // This must come before TyresAttachmentsMenu's own enable work uses the material.
        TyresMenuScript.VehicleTyreMaterial = TyresMainMaterial;
    }
}//CLASSEND

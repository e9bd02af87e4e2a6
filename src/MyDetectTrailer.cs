/*
 * Lets a truck hitch a trailer when its trigger meets a trailer point while the truck moves
 * slowly. Entering a collider tagged TrailerPoint below speed 3 remembers the point's parent as
 * the trailer and shows the attach button; leaving clears both. AttachTheTrailer joins that
 * trailer through the truck's hitch module and reports it to VehiclesManager under the truck's
 * original index. AssignValues must be called before attaching, because it supplies the button and
 * the manager.
 */
using UnityEngine;
using PELLANOR.VehiclePhysics2.Modules.Trailer;
using PELLANOR.VehiclePhysics2;

public class MyDetectTrailer : MonoBehaviour
{
    VehiclesManager VehiclesManagerScript;

    //Player Vehicle
    [SerializeField] VehicleController TruckVCScript;

    [SerializeField] VehicleProfiles ThisTruckProfileScript;

    int ThisTruckOrigIndex;

    TrailerHitchModule ConnectTrailerScript;

    //To enable and disable the TrailerAttackButton
    GameObject AttachTrailerButtonGO;

    Transform TrailerToConnect;

    TrailerModule TrailerToConnectModule;

    /// <summary>
    /// When true, the first qualifying trigger attaches at once; AttachTheTrailer then clears it,
    /// so later contacts only show the button.
    /// </summary>
    [HideInInspector]
    public bool ConnectToSavedTrailerInStart;

    private void Awake()
    {
        ConnectTrailerScript = TruckVCScript.GetComponent<TrailerHitchModuleWrapper>().module;
        ThisTruckOrigIndex = ThisTruckProfileScript.ThisVehicleOrigArrayIndex;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("TrailerPoint") && TruckVCScript.Speed < 3f )
        {
            if (AttachTrailerButtonGO)
            {
                AttachTrailerButtonGO.SetActive(true);
            }
            // The tagged point is a child of the trailer root, which carries TrailerModuleWrapper.
            TrailerToConnect = other.transform.parent;

            if(ConnectToSavedTrailerInStart)
            {
                AttachTheTrailer();
            }
        }
    }

    private void OnTriggerStay(Collider other)
    {
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("TrailerPoint"))
        {
            if (AttachTrailerButtonGO)
            {
                AttachTrailerButtonGO.SetActive(false);
            }
            TrailerToConnect = null;
        }
    }

    public void AttachTheTrailer()
    {
        if(TrailerToConnect != null)
        {
            TrailerToConnectModule = TrailerToConnect.GetComponent<TrailerModuleWrapper>().module;
            ConnectTrailerScript.AttachTrailer(TruckVCScript, TrailerToConnectModule);

            AttachTrailerButtonGO.SetActive(false);

            VehiclesManagerScript.ConnectingTrailer(ThisTruckOrigIndex, TrailerToConnect);

            ConnectToSavedTrailerInStart = false;
        }
    }


    public void AssignValues(GameObject AttachTrailerButt, VehiclesManager vehiclesManagerScript)
    {
        VehiclesManagerScript = vehiclesManagerScript;
        AttachTrailerButtonGO = AttachTrailerButt;
    }
}

// Stand-in for the vehicle-physics asset (PELLANOR Vehicle Physics 2): the vehicle modules (ABS, TCS,
// fuel, cruise control, trailer hitch) and their wrapper components. They keep the state the
// project sets and reads; the controller uses the fuel, the cruise control and the hitch.
// A plain vehicle, not a physics engine.
using PELLANOR.Common.Input;
using UnityEngine;

namespace PELLANOR.VehiclePhysics2.Modules
{
    /// <summary>What every module shares: on or off, and its level-of-detail setting.</summary>
    [System.Serializable]
    public abstract class VehicleModule
    {
        public bool active;
        public int LodIndex;

        public virtual void Enable()
        {
            active = true;
        }

        public virtual void Disable()
        {
            active = false;
        }
    }
}

namespace PELLANOR.VehiclePhysics2.Modules.ABS
{
    [System.Serializable]
    public class ABSModule : VehicleModule { }

    public class ABSModuleWrapper : MonoBehaviour
    {
        public ABSModule module = new ABSModule();
    }
}

namespace PELLANOR.VehiclePhysics2.Modules.TCS
{
    [System.Serializable]
    public class TCSModule : VehicleModule { }

    public class TCSModuleWrapper : MonoBehaviour
    {
        public TCSModule module = new TCSModule();
    }
}

namespace PELLANOR.VehiclePhysics2.Modules.Fuel
{
    [System.Serializable]
    public class FuelModule
    {
        public float capacity = 500f;
        public float amount = 500f;

        /// <summary>0..1 of the capacity.</summary>
        public float FuelPercentage => capacity > 0f ? Mathf.Clamp01(amount / capacity) : 0f;
    }

    public class FuelModuleWrapper : MonoBehaviour
    {
        public FuelModule module = new FuelModule();
    }
}

namespace PELLANOR.VehiclePhysics2.Modules.CruiseControl
{
    /// <summary>Holds the speed it was engaged at (the controller applies it).</summary>
    [System.Serializable]
    public class CruiseControlModule : VehicleModule
    {
        internal float targetSpeed;
        internal MobileInputButton button;
        private MyVehicleFunctions vehicleFunctions;

        // (custom) The on-screen cruise control button toggles it on the driven truck; engaging it
        // switches off the truck's engine brake.
        public void AssignButtons(MobileInputButton cruiseControlButton, MyVehicleFunctions vehicleFunctionsScript)
        {
            button = cruiseControlButton;
            vehicleFunctions = vehicleFunctionsScript;
        }

        public override void Enable()
        {
            base.Enable();
            if (vehicleFunctions != null) vehicleFunctions.SwitchOffEngineBreak();
        }
    }

    public class CruiseControlModuleWrapper : MonoBehaviour
    {
        public CruiseControlModule module = new CruiseControlModule();
    }
}

namespace PELLANOR.VehiclePhysics2.Modules.Trailer
{
    /// <summary>The truck's hitch. An attached trailer keeps its place behind the truck.</summary>
    [System.Serializable]
    public class TrailerHitchModule
    {
        public bool attached;

        private TrailerModule trailer;
        private Vector3 trailerLocalPosition;
        private Quaternion trailerLocalRotation;

        public void AttachTrailer(VehicleController vc, TrailerModule trailerModule)
        {
            if (trailerModule == null) return;
            trailer = trailerModule;
            attached = true;
            if (trailer.body != null)
            {
                Quaternion toTruck = Quaternion.Inverse(vc.transform.rotation);
                trailerLocalPosition = toTruck * (trailer.body.position - vc.transform.position);
                trailerLocalRotation = toTruck * trailer.body.rotation;
            }
        }

        public void DetachTrailer(VehicleController vc)
        {
            trailer = null;
            attached = false;
        }

        // Called by the controller after the truck moved.
        internal void Follow(Transform truck)
        {
            if (!attached || trailer == null || trailer.body == null) return;
            trailer.body.position = truck.position + truck.rotation * trailerLocalPosition;
            trailer.body.rotation = truck.rotation * trailerLocalRotation;
        }
    }

    [System.Serializable]
    public class TrailerModule
    {
        // The trailer's root, set by its wrapper.
        [System.NonSerialized] internal Transform body;
    }

    public class TrailerModuleWrapper : MonoBehaviour
    {
        public TrailerModule module = new TrailerModule();

        private void Awake()
        {
            module.body = transform;
        }
    }

    public class TrailerHitchModuleWrapper : MonoBehaviour
    {
        public TrailerHitchModule module = new TrailerHitchModule();
    }
}

// Stand-in for the vehicle-physics asset (PELLANOR Vehicle Physics 2): the dashboard lights and
// gauges. They hold the values the project writes into them each frame.
using UnityEngine;

namespace PELLANOR.VehiclePhysics2.VehicleGUI
{
    public class DashLight : MonoBehaviour
    {
        public bool Active;
    }

    public class AnalogGauge : MonoBehaviour
    {
        public float Value;
    }

    public class DigitalGauge : MonoBehaviour
    {
        public float numericalValue;
        public string stringValue;
    }
}

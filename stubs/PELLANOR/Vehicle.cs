// Stand-in for the vehicle-physics asset (PELLANOR Vehicle Physics 2): the Vehicle base class.
// A plain vehicle, not a physics engine.
using UnityEngine;

namespace PELLANOR
{
    /// <summary>
    /// Base of every vehicle. Holds the signed forward speed the controller moves the body by.
    /// </summary>
    public class Vehicle : MonoBehaviour
    {
        // Forward speed in m/s, negative when rolling backwards.
        protected float speedSigned;

        /// <summary>Forward speed in m/s, always positive.</summary>
        public float Speed => Mathf.Abs(speedSigned);
    }
}

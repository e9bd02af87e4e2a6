// Stand-in for the vehicle-physics asset (PELLANOR Vehicle Physics 2): the vehicle's input and the
// on-screen (mobile) input provider, plus the asset's MobileInputButton.
// A plain vehicle, not a physics engine.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace PELLANOR.Common.Input
{
    /// <summary>A button that also reports whether it is held down.</summary>
    public class MobileInputButton : Button
    {
        private bool pressed;

        public bool isPressed => pressed && IsActive();

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            pressed = true;
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            pressed = false;
        }
    }
}

namespace PELLANOR.VehiclePhysics2.Input
{
    /// <summary>What the driver asks of the vehicle this step, each 0..1 (steering -1..1).</summary>
    [System.Serializable]
    public class InputHandler
    {
        public float Throttle;
        public float Brakes;
        public float Steering;

        internal void Clear()
        {
            Throttle = 0f;
            Brakes = 0f;
            Steering = 0f;
        }
    }

    /// <summary>
    /// The on-screen pedals and steering. A held button gives full input; the vehicle the driver
    /// sits in reads every enabled provider each fixed step.
    /// </summary>
    public class MobileVehicleInputProvider : MonoBehaviour
    {
        public PELLANOR.Common.Input.MobileInputButton throttleButton;
        public PELLANOR.Common.Input.MobileInputButton brakeButton;
        public PELLANOR.Common.Input.MobileInputButton steerLeftButton;
        public PELLANOR.Common.Input.MobileInputButton steerRightButton;

        [SerializeField] private int steeringType;
        [SerializeField] private int pedalsType;

        private static readonly List<MobileVehicleInputProvider> enabledProviders = new List<MobileVehicleInputProvider>();

        // (custom) The player's choice of steering and pedal controls, kept as chosen.
        public void SelectSteeringType(int type)
        {
            steeringType = type;
        }

        public void SelectPedalsType(int type)
        {
            pedalsType = type;
        }

        private void OnEnable()
        {
            if (!enabledProviders.Contains(this)) enabledProviders.Add(this);
        }

        private void OnDisable()
        {
            enabledProviders.Remove(this);
        }

        internal static void ReadInto(InputHandler input)
        {
            input.Clear();
            enabledProviders.RemoveAll(p => p == null);
            foreach (MobileVehicleInputProvider p in enabledProviders)
            {
                if (!p.isActiveAndEnabled) continue;
                input.Throttle = Mathf.Max(input.Throttle, Held(p.throttleButton));
                input.Brakes = Mathf.Max(input.Brakes, Held(p.brakeButton));
                input.Steering = Mathf.Clamp(input.Steering + Held(p.steerRightButton) - Held(p.steerLeftButton), -1f, 1f);
            }
        }

        private static float Held(PELLANOR.Common.Input.MobileInputButton button)
        {
            return button != null && button.isPressed ? 1f : 0f;
        }
    }
}

// Stand-in for the vehicle-physics asset (PELLANOR Vehicle Physics 2): lights and exhaust smoke.
// A plain vehicle, not a physics engine.
using System.Collections.Generic;
using PELLANOR.Common.Input;
using UnityEngine;
using UnityEngine.Events;

namespace PELLANOR.VehiclePhysics2.Effects
{
    [System.Serializable]
    public class EffectsManager
    {
        public LightsMananger lightsManager = new LightsMananger();
        public ExhaustSmoke exhaustSmoke = new ExhaustSmoke();
    }

    [System.Serializable]
    public class VehicleLight
    {
        public bool On { get; internal set; }
    }

    // The asset's own spelling.
    [System.Serializable]
    public class LightsMananger
    {
        public VehicleLight leftBlinkers = new VehicleLight();
        public VehicleLight rightBlinkers = new VehicleLight();
        public VehicleLight lowBeamLights = new VehicleLight();
        public VehicleLight highBeamLights = new VehicleLight();

        // (custom) Toggle buttons for the driven truck's lights.
        public MobileInputButton lowBeamLightsButton;
        public MobileInputButton highBeamLightsButton;
        public MobileInputButton hazardLightsButton;

        // (custom) Fire when the indicators change state.
        public UnityEvent OnIndicatorsDisEngaged = new UnityEvent();
        public UnityEvent OnLeftIndicatorOn = new UnityEvent();
        public UnityEvent OnRightIndicatorOn = new UnityEvent();

        internal bool hazardsOn;

        // Hazards on: both blinkers on; off: the indicators disengage.
        internal void SetHazards(bool on)
        {
            hazardsOn = on;
            SetIndicators(on, on);
        }

        private void SetIndicators(bool left, bool right)
        {
            bool wasOn = leftBlinkers.On || rightBlinkers.On;
            bool leftChanged = left && !leftBlinkers.On;
            bool rightChanged = right && !rightBlinkers.On;
            leftBlinkers.On = left;
            rightBlinkers.On = right;
            if (leftChanged) OnLeftIndicatorOn.Invoke();
            if (rightChanged) OnRightIndicatorOn.Invoke();
            if (wasOn && !left && !right) OnIndicatorsDisEngaged.Invoke();
        }
    }

    [System.Serializable]
    public class ExhaustSmoke
    {
        public List<ParticleSystem> particleSystems = new List<ParticleSystem>();

        // (custom) Takes up the particle systems added to the list (drops missing ones).
        public void MYInitialize()
        {
            particleSystems.RemoveAll(p => p == null);
        }

        // Smoke comes out while the engine runs.
        internal void Update(bool engineRunning)
        {
            foreach (ParticleSystem p in particleSystems)
            {
                if (p == null) continue;
                if (engineRunning && !p.isPlaying) p.Play();
                else if (!engineRunning && p.isPlaying) p.Stop();
            }
        }
    }
}

// Stand-in for the vehicle-physics asset (PELLANOR Vehicle Physics 2): the powertrain parts.
// A plain vehicle, not a physics engine.
using System.Collections.Generic;
using PELLANOR.Common.Input;
using UnityEngine;
using UnityEngine.Events;

namespace PELLANOR.VehiclePhysics2.Powertrain
{
    [System.Serializable]
    public class Powertrain
    {
        public EngineComponent engine = new EngineComponent();
        public TransmissionComponent transmission = new TransmissionComponent();
        public List<DifferentialComponent> differentials = new List<DifferentialComponent>
        {
            new DifferentialComponent(), new DifferentialComponent()
        };
    }

    [System.Serializable]
    public class EngineComponent
    {
        // (custom) Starts and stops the engine.
        public MobileInputButton engineOnOffButton;

        public UnityEvent OnStart = new UnityEvent();
        public UnityEvent OnStop = new UnityEvent();

        public float maxPower = 300f;          // kW
        public float generatedPower;           // kW, follows the throttle while in gear
        public float RPM;
        public float ComponentDamage;          // 0..1

        private float idleRPM = 700f;
        private float revLimiterRPM = 2400f;
        private bool running;

        public bool IsRunning => running;

        public float RPMPercent => RPM / revLimiterRPM;

        internal void Start()
        {
            if (running) return;
            running = true;
            RPM = idleRPM;
            OnStart.Invoke();
        }

        internal void Stop()
        {
            if (!running) return;
            running = false;
            RPM = 0f;
            generatedPower = 0f;
            OnStop.Invoke();
        }

        // rpmFraction 0..1 spans idle to the rev limiter; load is the throttle that pulls the truck.
        internal void Run(float rpmFraction, float load)
        {
            if (!running) return;
            RPM = idleRPM + (revLimiterRPM - idleRPM) * Mathf.Clamp01(rpmFraction);
            generatedPower = maxPower * Mathf.Clamp01(load);
        }
    }

    [System.Serializable]
    public class TransmissionComponent
    {
        // Gear -1 is reverse, 0 neutral, 1..forwardGears the forward gears.
        private int gear;
        private int forwardGears = 6;
        // 0 automatic, 1 manual.
        internal int transmissionType;

        internal MobileInputButton shiftUpButton;
        internal MobileInputButton neutralButton;
        internal MobileInputButton shiftDownButton;

        public int Gear => gear;

        public string GearName => gear < 0 ? "R" : gear == 0 ? "N" : gear.ToString();

        // (custom) The on-screen gear buttons; the driven truck shifts when they are clicked.
        public void AssignGearButtons(MobileInputButton shiftUp, MobileInputButton neutral, MobileInputButton shiftDown)
        {
            shiftUpButton = shiftUp;
            neutralButton = neutral;
            shiftDownButton = shiftDown;
        }

        // (custom) 0 automatic, 1 manual.
        public void SelectTransmissionType(int type)
        {
            transmissionType = type;
        }

        public void ShiftInto(int targetGear, bool instant = true)
        {
            gear = Mathf.Clamp(targetGear, -1, forwardGears);
        }

        // Manual: one gear up. Automatic: from reverse or neutral towards drive (first gear).
        internal void ShiftUp()
        {
            if (transmissionType == 0 && gear > 0) return;
            ShiftInto(gear + 1);
        }

        // Manual: one gear down. Automatic: drive to neutral, neutral to reverse.
        internal void ShiftDown()
        {
            ShiftInto(transmissionType == 0 && gear > 0 ? 0 : gear - 1);
        }

        // Top speed of the current gear; reverse is as fast as first gear.
        internal float TopSpeed(float maxSpeed)
        {
            return maxSpeed * Mathf.Max(1, Mathf.Abs(gear)) / forwardGears;
        }

        // Automatic: shift up near the top of a gear, down near its bottom.
        internal void AutoShift(float rpmFraction)
        {
            if (gear <= 0) return;
            if (rpmFraction > 0.9f && gear < forwardGears) gear++;
            else if (rpmFraction < 0.3f && gear > 1) gear--;
        }
    }

    [System.Serializable]
    public class DifferentialComponent
    {
        public enum Type { Open, Locked }

        public Type differentialType = Type.Open;
    }
}

/*
 * Drives an exhaust sound each frame from engine state while the engine runs, and stops it when
 * the engine does not. Pitch follows the engine's RPM fraction. Volume blends between off- and
 * on-throttle coefficients by the share of maximum power being generated, optionally eased through
 * SmoothDamp.
 */
using UnityEngine;
using static UnityEngine.Mathf;

namespace PELLANOR.VehiclePhysics2.Sound.SoundComponents
{
    /// <summary>
    ///     Exhaust sound component that changes the pitch of the sound based on vehicle RPM and
    ///     volume based on the engine power.
    /// </summary>
    [System.Serializable]
    public class ExhaustComponent : SoundComponent
    {
        [Tooltip("Maximum speed value [m/s] of the vehicle at which the pitch will be at the top end of the pitchRange.")]
        public float maxSpeed = 80;
        [Range(0, 1), Tooltip("    Volume coefficient when transmission is not under load.")]
        public float offThrottleVolumeCoeff = 0.2f;
        [Range(0, 1), Tooltip("    Volume coefficient when transmission is under load.")]
        public float onThrottleVolumeCoeff = 1f;
        [Range(0, 5), Tooltip("    Pitch range that will be added to the base pitch depending on transmission state.")]
        public float pitchRange = 0.7f;
        [Range(0, 0.2f), Tooltip("    Smoothing of the transmission whine.")]
        public float smoothing = 0.05f;

        /// <summary>
        /// Last volume applied, used as the starting point for the next frame's smoothing.
        /// </summary>
        private float _volume;
        /// <summary>
        /// Velocity state that SmoothDamp reads and updates across frames.
        /// </summary>
        private float _whineVelocity;


        public override void FixedUpdate() { }


        /// <summary>
        ///     Updates the component on every update().
        /// </summary>
        public override void Update()
        {
            if (Active == false)
            {
                return;
            }

            if (vc.powertrain.engine.IsRunning == false)
            {
                Stop();
                return;
            }
            else if (Clip != null)
            {
                // Play is requested on every frame while the engine runs and a clip is assigned.
                Play();
            }

            float newPitch = basePitch;
            // pitchRange is reassigned on every frame, so the range steps from 0.5 to 0.8 once
            // RPMPercent reaches 0.7.
            if (vc.powertrain.engine.RPMPercent < 0.7f)
            {
                pitchRange = 0.5f;
            }
            else
            {
                pitchRange = 0.8f;
            }

            // With the default basePitch 0.16, RPMPercent 0.8 gives 0.16 + 0.8 * 0.8 = 0.8, and
            // 0.6 gives 0.16 + 0.6 * 0.5 = 0.46.
            newPitch += Clamp01(vc.powertrain.engine.RPMPercent) * pitchRange;
            SetPitch(newPitch);

            // SetVolume.
            float power = vc.powertrain.engine.generatedPower / vc.powertrain.engine.maxPower;
            // Clamps the power share to 0–1, so braking or overrun power below zero gives the
            // off-throttle volume.
            power = power < 0 ? 0 : power > 1 ? 1 : power;
            // For example, baseVolume 0.06 and power 0.5 give 0.06 * (0.5 * 0.2 + 0.5 * 1) =
            // 0.036.
            float newVol = baseVolume * ((1 - power) * offThrottleVolumeCoeff + power * onThrottleVolumeCoeff);

            // Smooth the volume if required.
            if (smoothing > 0)
            {
                // smoothing is used as the smooth time, so larger values make the volume follow
                // the target more slowly.
                _volume = SmoothDamp(_volume, newVol, ref _whineVelocity, smoothing);
                SetVolume(_volume);
            }
            else
            {
                _volume = newVol;
                SetVolume(_volume);
            }
        }


        public override void SetDefaults(VehicleController vc)
        {
            base.SetDefaults(vc);
            baseVolume = 0.06f;
            basePitch = 0.16f;
        }
    }
}

/*
 * Plays an engine-braking sound while the vehicle's signed speed is above 5 and throttle is below
 * 0.1, with pitch rising with engine RPM. Playback stops when that condition fails or CanPlaySound
 * is false.
 */
using UnityEngine;
using static UnityEngine.Mathf;

namespace PELLANOR.VehiclePhysics2.Sound.SoundComponents
{
    /// <summary>
    /// Single-clip continuous sound for engine braking.
    /// </summary>
    [System.Serializable]
    public class EngineBrakeComponent : SoundComponent
    {
        [Range(0, 4), Tooltip("    Pitch added to the base engine pitch depending on engine RPMPercent.")]
        public float pitchRange = 2.5f;

        public bool CanPlaySound;

        /// <summary>
        /// Updates the component on every update().
        /// </summary>
        public override void Update()
        {
            if (Active == false) return;
            
            if (CanPlaySound)
            {
                if (vc.SpeedSigned > 5 && vc.input.Throttle < 0.1f)
                {
                    // Volume is set only when playback starts, so later changes to the volume are
                    // not overridden each frame.
                    if (Source.isPlaying == false)
                    {
                        Play();
                        SetVolume(0.3f);
                    }

                    // The sum is halved, so with basePitch 1, RPMPercent 0.6 and pitchRange 2.5
                    // the pitch is (1 + 1.5) / 2 = 1.25.
                    float newPitch = (basePitch + vc.powertrain.engine.RPMPercent * pitchRange) / 2;
                    SetPitch(newPitch);
                }
                else
                {
                    if(Source.isPlaying)
                        Stop();
                }
            }
            else
            {
                // Stop is called on every frame while CanPlaySound is false, whether or not the
                // source is playing.
                Stop();
            }
        }


        public override void FixedUpdate()
        {

        }


        public override void SetDefaults(VehicleController vc)
        {
            base.SetDefaults(vc);
            baseVolume = 0.3f;
            basePitch = 1f;
        }
    }
}

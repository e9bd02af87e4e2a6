// Stand-in for the vehicle-physics asset (PELLANOR Vehicle Physics 2): the sound manager and the
// base of its sound components. The two components it drives, EngineBrakeComponent and
// ExhaustComponent, are the project's own (src/PELLANOR/VehiclePhysics2/Sound/SoundComponents).
using PELLANOR.VehiclePhysics2.Sound.SoundComponents;
using UnityEngine;

namespace PELLANOR.VehiclePhysics2.Sound
{
    [System.Serializable]
    public class SoundManager
    {
        // (custom)
        public EngineBrakeComponent engineBrakeComponent = new EngineBrakeComponent();
        public ExhaustComponent exhaustComponent = new ExhaustComponent();

        // Once, when the vehicle initializes.
        internal void SetDefaults(VehicleController vc)
        {
            engineBrakeComponent.SetDefaults(vc);
            exhaustComponent.SetDefaults(vc);
        }

        internal void Update()
        {
            engineBrakeComponent.Update();
            exhaustComponent.Update();
        }

        internal void FixedUpdate()
        {
            engineBrakeComponent.FixedUpdate();
            exhaustComponent.FixedUpdate();
        }
    }
}

namespace PELLANOR.VehiclePhysics2.Sound.SoundComponents
{
    /// <summary>
    /// One sound of the vehicle, played through its own AudioSource on the vehicle.
    /// </summary>
    [System.Serializable]
    public abstract class SoundComponent
    {
        public bool Active = true;
        public AudioClip Clip;
        public AudioSource Source;
        public float basePitch = 1f;
        public float baseVolume = 1f;

        protected VehicleController vc;

        public virtual void SetDefaults(VehicleController vc)
        {
            this.vc = vc;
            if (Source == null)
            {
                Source = vc.gameObject.AddComponent<AudioSource>();
                Source.loop = true;
                Source.playOnAwake = false;
            }
            Source.clip = Clip;
        }

        public virtual void Update() { }

        public virtual void FixedUpdate() { }

        /// <summary>Plays the clip; a clip that is already playing is not restarted.</summary>
        public void Play()
        {
            if (Source == null) return;
            if (Source.clip != Clip) Source.clip = Clip;
            if (!Source.isPlaying) Source.Play();
        }

        public void Stop()
        {
            if (Source != null && Source.isPlaying) Source.Stop();
        }

        public void SetVolume(float volume)
        {
            if (Source != null) Source.volume = volume;
        }

        public void SetPitch(float pitch)
        {
            if (Source != null) Source.pitch = pitch;
        }
    }
}

// Stand-in for the Unity engine (UnityEngine) rendering: a particle system is its playing state
// and module settings; the module structs write through to their system as Unity's do. No
// particles are made.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private MinMaxCurve _rateOverTime = 10f;
        private MinMaxCurve _rateOverDistance;
        private MinMaxCurve _velocityX;

        /// <summary>
        /// isPlaying never goes back to false in this stub, while in Unity it does once a
        /// non-looping system ends or is stopped.
        /// </summary>
        public bool isPlaying { get; private set; }

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        public VelocityOverLifetimeModule velocityOverLifetime
        {
            get { return new VelocityOverLifetimeModule(this); }
        }

        public void Play(bool withChildren = true)
        {
            if (!withChildren)
            {
                isPlaying = true;
                return;
            }
            foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>())
            {
                system.isPlaying = true;
            }
        }

        /// <summary>
        /// Only a constant is kept here, while Unity's MinMaxCurve also has curve and range modes.
        /// </summary>
        public struct MinMaxCurve
        {
            public float constant { get; set; }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve { constant = constant };
            }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem _system;

            internal EmissionModule(ParticleSystem system)
            {
                _system = system;
            }

            public MinMaxCurve rateOverTime
            {
                get { return _system._rateOverTime; }
                set { _system._rateOverTime = value; }
            }

            public MinMaxCurve rateOverDistance
            {
                get { return _system._rateOverDistance; }
                set { _system._rateOverDistance = value; }
            }
        }

        public struct VelocityOverLifetimeModule
        {
            private readonly ParticleSystem _system;

            internal VelocityOverLifetimeModule(ParticleSystem system)
            {
                _system = system;
            }

            public MinMaxCurve x
            {
                get { return _system._velocityX; }
                set { _system._velocityX = value; }
            }
        }
    }
}

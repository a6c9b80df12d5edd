// Stand-in for Unity's particle types: ParticleSystem (with its emission module), its renderer, the
// legacy ParticleEmitter / EllipsoidParticleEmitter / ParticleRenderer, ParticleCollisionEvent.
// No particles are made: the components keep the values set on them.
namespace UnityEngine
{
    public partial class ParticleSystem : Component
    {
        MinMaxCurve emissionRate = new MinMaxCurve(10f);

        public float startDelay { get; set; }

        // Writes through to this system, as Unity's module does.
        public EmissionModule emission => new EmissionModule(this);

        // Nothing to emit here.
        public void Play() { }
        public void Play(bool withChildren) { }

        public partial struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }

            public MinMaxCurve rate
            {
                get => system != null ? system.emissionRate : default;
                set { if (system != null) system.emissionRate = value; }
            }
        }

        public partial struct MinMaxCurve
        {
            public float constant { get; set; }
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }
    }

    public partial class ParticleSystemRenderer : Renderer { }

    public partial class ParticleRenderer : Renderer { }

    public partial class ParticleEmitter : Component
    {
        // Nothing to emit here.
        public void Emit() { }
    }

    public partial class EllipsoidParticleEmitter : ParticleEmitter
    {
        public float maxSize { get; set; }
    }

    public partial struct ParticleCollisionEvent { }
}

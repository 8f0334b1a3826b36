// Stand-in for Unity's engine: particle systems and legacy emitters (values kept, nothing emitted).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float emissionRate = 10f;
    }

    public class ParticleEmitter : Component
    {
        public float maxSize = 1f;
        public Vector3 worldVelocity;
        public Vector3 localVelocity;
        public Vector3 rndVelocity;
        public float angularVelocity;
        public float rndAngularVelocity;
    }
}

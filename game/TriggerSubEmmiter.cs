/// <summary>
/// Fires sub-emitter index 0 once on every ParticleSystem on this object whose sub-emitter module
/// is enabled.
/// </summary>
public class TriggerSubEmmiter : UnityEngine.MonoBehaviour
{
    public void Trigger()
    {
        var parentParticles = GetComponents<UnityEngine.ParticleSystem>();
        foreach (var parentParticle in parentParticles)
        {
            if (parentParticle.subEmitters.enabled)
            {
                parentParticle.TriggerSubEmitter(0);
            }
        }
    }
}

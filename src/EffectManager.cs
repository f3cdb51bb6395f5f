using UnityEngine;
using YCLib.Patterns;

/// <summary>
/// A pool of one particle effect, placed and played where it is asked for.
/// </summary>
public class EffectManager : MonoBehaviour
{
    public ParticleSystem effect;
    ObjectPool<ParticleSystem> effects;

    public void PreInit(string name, int count, int addCount)
    {
        effects = new ObjectPool<ParticleSystem>(effect, name, transform, count, addCount);
    }

    public ParticleSystem Pop(Vector3 position)
    {
        ParticleSystem particle = effects.Pop();
        particle.transform.position = position;
        particle.Play();
        return particle;
    }

    public void PushAll()
    {
        effects.PushAll();
    }
}

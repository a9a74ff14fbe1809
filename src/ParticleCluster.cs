/*
 * Calls Emit once on each emitter in the assigned array.
 */
using UnityEngine;

public class ParticleCluster : MonoBehaviour
{
    public ParticleEmitter[] emitters;

    public void EmitEmitters()
    {
        for (int i = 0; i < emitters.Length; i++)
        {
            emitters[i].Emit();
        }
    }
}

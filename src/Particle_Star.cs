/*
 * Destroys the particle object once its system's main duration has passed.
 */
using UnityEngine;

public class Particle_Star : MonoBehaviour
{
    void Awake()
    {
        Destroy(gameObject, gameObject.GetComponent<ParticleSystem>().main.duration);
    }
}

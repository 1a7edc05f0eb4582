/*
 * Small helpers that toggle a particle system's emission and restart its playback.
 */
using UnityEngine;

namespace elbeRo.Extensions
{
    public static class ParticleSystemExtensions
    {
        public static void EnableEmission(this ParticleSystem particleSystem, bool enabled)
        {
            // EmissionModule is a struct that acts as a view of the system, so setting enabled on
            // this local copy changes the system itself.
            ParticleSystem.EmissionModule emission = particleSystem.emission;
            emission.enabled = enabled;
        }

        /// <summary>
        /// Plays the system again from its start.
        /// </summary>
        public static void PlayOneShot(this ParticleSystem particleSystem, bool withChildren)
        {
            // Stopping first makes the following Play restart the system.
            particleSystem.Stop(withChildren);
            particleSystem.Play(withChildren);
        }
    }
}

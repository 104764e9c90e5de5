/*
 * Particle system helpers. The module structs are fetched as copies, but setting their properties
 * writes through to the system, so no reassignment is needed.
 */
using UnityEngine;

public static class Extensions
{
    public static void EnableEmission(this ParticleSystem particle, bool value)
    {
        ParticleSystem.EmissionModule em = particle.emission;
        em.enabled = value;
    }

    public static void SetStartColor(this ParticleSystem particle, Color color)
    {
        ParticleSystem.MainModule main = particle.main;
        main.startColor = color;
    }

    public static void SetOptimizedSprite(this Renderer renderer, Sprite s)
    {
    }
}

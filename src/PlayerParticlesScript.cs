using UnityEngine;

/// <summary>
/// The player's particle effects.
/// </summary>
public class PlayerParticlesScript : MonoBehaviour
{
    public ParticleSystem fireParticles;

    public void Fire()
    {
        fireParticles.Play();
    }
}

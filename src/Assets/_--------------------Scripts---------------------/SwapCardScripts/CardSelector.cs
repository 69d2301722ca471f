/*
 * Drives four particle systems around a card as one group: all are stopped on Awake, then
 * ActiveParticles starts or stops them together.
 */
using UnityEngine;

public class CardSelector : MonoBehaviour
{
    public ParticleSystem TopParticles;
    public ParticleSystem LeftParticles;
    public ParticleSystem RightParticles;
    public ParticleSystem BotParticles;


    private void Awake()
    {
        TopParticles.Stop();
        LeftParticles.Stop();
        RightParticles.Stop();
        BotParticles.Stop();
    }

    /// <summary>
    /// Calling without an argument stops the effects, since the default is false.
    /// </summary>
    public void ActiveParticles(bool active = false)
    {
        if (active)
        {
            TopParticles.Play();
            LeftParticles.Play();
            RightParticles.Play();
            BotParticles.Play();
        }
        else
        {
            TopParticles.Stop();
            LeftParticles.Stop();
            RightParticles.Stop();
            BotParticles.Stop();
        }
    }
}

/*
 * Replays the particle system, children included, every RepeatRate seconds after StartDelay while
 * enabled; the defaults give plays at 1, 5, 9 seconds and so on.
 */
using UnityEngine;

public class TournamentParticleLooping : MonoBehaviour
{
    public ParticleSystem thisParticle;
    public float RepeatRate=4;
    public float StartDelay=1;
    void OnEnable()
    {
        InvokeRepeating("AniminateParticle", StartDelay, RepeatRate);
       
    }
     void OnDisable()
    {
        CancelInvoke("AniminateParticle");
    }
    void AniminateParticle()
    {
        thisParticle.Play(true);
       
    }
}

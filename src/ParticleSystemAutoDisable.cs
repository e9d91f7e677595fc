/*
 * Each frame, deactivates its own GameObject once the particle system stops playing, or once its
 * playback time reaches the start lifetime multiplier.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleSystemAutoDisable : MonoBehaviour
{
    private ParticleSystem particle;

    // Use this for initialization
    void Start()
    {
        particle = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        if (particle == null)
            return;
        
        if (particle.isPlaying)
        {
            // For example, with a multiplier of 2, the object is hidden on the first frame where
            // time is 2 or more.
            float time = particle.main.startLifetimeMultiplier;
            float time_now = particle.time;

            if (time <= time_now)
            {
                particle.gameObject.SetActive(false);
            }

        }
        else
        {
            particle.gameObject.SetActive(false);
        }
    }

}

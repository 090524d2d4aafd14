/*
 * While time is almost stopped, steps the particle system by unscaled time so it keeps playing.
 */
using UnityEngine;

public class UnscaledTimeParticle : MonoBehaviour
{
	void Update ()
    {
        if (Time.timeScale < 0.01f)
        {
            GetComponent<ParticleSystem>().Simulate(Time.unscaledDeltaTime, true, false);
        }
    }   
}

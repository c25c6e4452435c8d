using UnityEngine;

/// <summary>
/// Pulls every live particle toward targetTransform each frame.
/// </summary>
public class ParticleTarget : MonoBehaviour
{
    public Transform targetTransform;

    public float speed; // The speed for the particle
    private Vector3 targetPosition;

    private ParticleSystem particleSys;
    private ParticleSystem.Particle[] particles;

    // find the particle system and record it's particles
    private void Awake()
    {
        particleSys = GetComponent<ParticleSystem>();

        if(particleSys)
        {
            // Buffer sized once to maxParticles, so raising that value later truncates the
            // particles read.
            particles = new ParticleSystem.Particle[particleSys.main.maxParticles];

            Vector3 worldTargetPos = targetTransform.TransformPoint(Vector3.zero);
            // Target is converted into this object's local space once, so a moving target is not
            // followed; this assumes local simulation space.
            targetPosition = transform.InverseTransformPoint(worldTargetPos);
        }
    }

    // get the particles
    // lerp between the current and target position
    // set them back
    private void Update()
    {
        if(!targetTransform)
        {
            return;
        }

        if(particleSys)
        {
            int count = particleSys.GetParticles(particles);

            for(int i = 0; i < count; i++)
            {
                // Speed is a per-frame lerp fraction from 0 to 1, not a distance, so motion
                // depends on frame rate.
                particles[i].position = Vector3.Lerp(particles[i].position, targetPosition, speed);
            }

            // Only count particles are written back, keeping the rest unchanged.
            particleSys.SetParticles(particles, count);
        }
    }
}

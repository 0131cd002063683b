/*
 * Plays each crate's own crash sound on collision, louder for harder hits and at full volume once
 * squared impulse reaches 40000, skipping hits while a crash is still playing.
 */
using UnityEngine;

public class Crates : MonoBehaviour
{
    private AudioSource crashSound;

    void Start()
    {
        crashSound = GetComponent<AudioSource>();
    }

    void OnCollisionEnter(Collision collision)
    {
        float volume = collision.impulse.sqrMagnitude / 40000f;
        if (volume > 1f)
        {
            volume = 1f;
        }
        if (!crashSound.isPlaying)
        {
            crashSound.volume = volume;
            crashSound.Play();
        }
    }
}

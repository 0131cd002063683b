/*
 * Tracks a fired ball's peak speed and its hardest impact, and writes both to UI text fields taken
 * from the scene object tagged "GameController". Update compares the squared speed each frame
 * until it first drops, then writes that peak once in km/h. OnCollisionEnter keeps the largest
 * squared relative velocity and shows a kinetic energy based on it. On hits with "MetalWall"
 * colliders it also plays the ball's own sound, scaled by impulse.
 */
using UnityEngine;
using UnityEngine.UI;

public class CannonBall : MonoBehaviour
{
    private Text maxSpeedText;
    private Text impactEnergyText;
    private GameController gameController;
    private AudioSource ballHitWallAudioSource;
    private float maxSpeedSqr = 0f;
    private float maxImpactSpeedSqr = 0f;
    private bool maxSpeedFound = false;
    private Rigidbody ownRigidbody;

    private void Start()
    {
        ownRigidbody = GetComponent<Rigidbody>();
        // The labels are fetched through the tagged controller, so a spawned prefab needs no
        // inspector links.
        gameController = GameObject.FindWithTag("GameController").GetComponent<GameController>();
        maxSpeedText = gameController.maxSpeedText;
        impactEnergyText = gameController.impactEnergyText;
        ballHitWallAudioSource = GetComponent<AudioSource>();
    }

    void Update()
    {
        if (!maxSpeedFound)
        {
            // Squared magnitudes avoid a square root each frame. The first frame slower than the
            // stored peak ends the search, so later bounces never change the text.
            if (ownRigidbody.velocity.sqrMagnitude >= maxSpeedSqr)
            {
                maxSpeedSqr = ownRigidbody.velocity.sqrMagnitude;
            }
            else
            {
                maxSpeedFound = true;
                // Example: a peak sqrMagnitude of 400 is 20 m/s, times 3.6 gives "72.00 km/h".
                maxSpeedText.text = string.Format("Max Speed:   {0:#.00} km/h", (Mathf.Sqrt(maxSpeedSqr) * 3.6f));
            }
        }
    }

    //Calculate and show max impact energy. Play crash sound if hitting a metal wall.
    void OnCollisionEnter(Collision collision)
    {
        // The text only changes when a harder hit than any earlier one occurs.
        if (collision.relativeVelocity.sqrMagnitude > maxImpactSpeedSqr)
        {
            maxImpactSpeedSqr = collision.relativeVelocity.sqrMagnitude;
            // Energy is 0.5 · mass · v², e.g. a 20 kg ball at relative speed 10 m/s gives 0.5 · 20
            // · 100 = 1000 J.
            impactEnergyText.text = "Impact Energy:   " + Mathf.RoundToInt(.5f * ownRigidbody.mass * maxImpactSpeedSqr) + " J";
        }
        if (collision.collider.CompareTag("MetalWall"))
        {
            // Volume grows with squared impulse and is clamped to 1, so a squared impulse of
            // 300000 plays at 0.5.
            float volume = collision.impulse.sqrMagnitude / 600000f;
            if (volume > 1f)
            {
                volume = 1f;
            }
            // A clip that is already playing is neither restarted nor re-leveled.
            if (!ballHitWallAudioSource.isPlaying)
            {
                ballHitWallAudioSource.volume = volume;
                ballHitWallAudioSource.Play();
            }
        }
    }
}

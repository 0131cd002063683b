/*
 * Holds the shot settings the UI writes (intense as impulse, currentWeight as mass) and fires on
 * Space or through shoot(). Each shot spawns a ball at the muzzle and pushes it along the
 * rear-to-front barrel axis. It plays sound, animation and timed explosion and steam effects, and
 * records the settings used in the last-shot labels. Start records the main camera's starting pose
 * and keeps the screen from sleeping.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    public GameObject cannonBallPrefab;
    public GameObject cannonRear, cannonFront;
    public GameObject steamPrefab, explosionPrefab;
    public AudioSource shootSound;
    public Animation cannonAnimation;
    public float intense;
    public Text maxSpeedText, impactEnergyText, gunpowderText, weightText;
    public float currentWeight = 20f;

    private Vector3 cameraStartPosition;
    private Quaternion cameraStartRotation;
    private GameObject cannonBall;

    void Start()
    {
        cameraStartPosition = Camera.main.transform.position;
        cameraStartRotation = Camera.main.transform.rotation;
        Screen.sleepTimeout = -1;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            shoot();
        }
    }

    public void shoot()
    {
        cannonBall = Instantiate(cannonBallPrefab);
        cannonBall.transform.position = cannonFront.transform.position;
        // Normalizing makes the impulse size equal intense whatever the barrel length. Mass is set
        // first, so the same impulse moves a heavier ball slower: 2000 on 20 kg gives 100 m/s.
        Vector3 dir = cannonFront.transform.position - cannonRear.transform.position;
        dir.Normalize();
        cannonBall.GetComponent<Rigidbody>().mass = currentWeight;
        cannonBall.GetComponent<Rigidbody>().AddForce(dir * intense, ForceMode.Impulse);
        shootSound.Play();
        // Only the newest ball is kept in the field; earlier balls stay until their own 12 s
        // timers end.
        Destroy(cannonBall, 12f);
        GameObject explosionObj = Instantiate(explosionPrefab);
        explosionObj.transform.position = cannonFront.transform.position;
        Destroy(explosionObj, 2f);
        GameObject steamObj = Instantiate(steamPrefab);
        steamObj.transform.position = cannonFront.transform.position;
        // Parenting makes the steam follow the muzzle if the cannon is re-aimed.
        steamObj.transform.SetParent(cannonFront.transform);
        Destroy(steamObj, 12f);
        cannonAnimation.Play();
        // These labels describe the shot just fired, not slider changes made afterwards.
        gunpowderText.text = string.Format("Gunpowder:   {0:#.0} g", (intense / 10f));
        weightText.text = string.Format("Weight:   {0:#.00} Kg", currentWeight);
    }
}

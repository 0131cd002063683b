/*
 * Slider callbacks push the gunpowder amount and ball weight into GameController, aim the cannon
 * by rotating its parent, and refresh the matching labels. The power slider's maximum depends on
 * weight (4000 plus 100 per unit), set at Start and again on every weight change.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanonUIController : MonoBehaviour
{
    public Slider powerSlider, verticalSlider, horizontalSlider, weightSlider;
    public Text powerText, verticalText, horizontalText, weightText;

    public GameController gameController;
    public GameObject cannonParent;

    void Start()
    {
        powerSlider.maxValue = 4000f + weightSlider.value * 100f;
    }

    public void onPowerSliderChange()
    {
        gameController.intense = powerSlider.value;
        // The raw value becomes the shot impulse, while the label shows a tenth of it as grams:
        // 2500 reads "250.0 g".
        powerText.text = string.Format("Gunpowder: {0:#.0} g", (powerSlider.value/10f));
    }

    public void onRotationChange()
    {
        cannonParent.transform.rotation = Quaternion.Euler(new Vector3(verticalSlider.value, horizontalSlider.value, 0));
        // The vertical label flips the sign of the Euler x angle, so a slider value of -15 shows
        // "15°".
        verticalText.text = "Vertical: " + Mathf.Round(verticalSlider.value) * -1f + "°";
        horizontalText.text = "Horizontal: " + Mathf.Round(horizontalSlider.value) + "°";
    }

    public void onWeightSliderChange()
    {
        gameController.currentWeight = weightSlider.value;
        weightText.text = string.Format("Weight: {0:#.00} Kg", weightSlider.value);
        // Example: weight 20 gives a power maximum of 6000.
        powerSlider.maxValue = 4000f + weightSlider.value * 100f;
    }
}

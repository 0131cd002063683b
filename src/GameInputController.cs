/*
 * Button handlers for the UI. Opening either of the two panels hides the other. Reset reloads the
 * first scene. Firing locks the button for two seconds. Other handlers resize a target-view image
 * and cycle through a list of cameras.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class GameInputController : MonoBehaviour {
    
    public GameObject canvasCannonOptions, canvasLastShotDetails;
    public GameController gameController;
    public GameObject[] cameras;

    private int currentCamera = 0;

    public void toggleCanvasCannonOptions()
    {
        canvasCannonOptions.SetActive(!canvasCannonOptions.activeSelf);
        canvasLastShotDetails.SetActive(false);
    }

    public void toggleCanvasLastShotDetails()
    {
        canvasLastShotDetails.SetActive(!canvasLastShotDetails.activeSelf);
        canvasCannonOptions.SetActive(false);
    }

    public void resetAll()
    {
        // Loading build index 0 discards the current scene state, including slider settings and
        // labels.
        SceneManager.LoadScene(0);
    }

    public void shootButtonPressed(Button shootButton)
    {
        // Disabling the Button component keeps it visible but ignores presses until the coroutine
        // restores it 2 s later; the Space key in GameController is not locked.
        shootButton.enabled = false;
        gameController.shoot();
        StartCoroutine(resetShootButton(shootButton));
    }

    IEnumerator resetShootButton(Button shootButton)
    {
        yield return new WaitForSeconds(2);
        shootButton.enabled = true;
    }

    public void setTargetviewSizeBig(RawImage image)
    {
        image.rectTransform.sizeDelta = new Vector2(500f, 500f);
    }

    public void setTargetviewSizeSmall(RawImage image)
    {
        image.rectTransform.sizeDelta = new Vector2(200f, 200f);
    }

    public void changeView()
    {
        // Wraps around: with 3 cameras, index 2 goes back to 0. Since the index starts at 0, the
        // first press shows cameras[1].
        currentCamera++;
        if (currentCamera >= cameras.Length)
        {
            currentCamera = 0;
        }
        // Every camera is switched off first, so only the chosen one stays active.
        for (int i = 0; i < cameras.Length; i++)
        {
            cameras[i].SetActive(false);
        }
        cameras[currentCamera].SetActive(true);
    }
}

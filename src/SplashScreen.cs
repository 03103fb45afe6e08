using UnityEngine;
using System.Collections;

public class SplashScreen : MonoBehaviour {
    private int secondsToLevelChange = 2;

    // Use this for initialization
    void Start() {
        StartCoroutine("LevelChangeTimer");
    }

    /// <summary>
    /// Fits a 0.75 aspect view: a 600x1000 window gives scaleheight 0.8, so bars of 10% top and
    /// bottom.
    /// </summary>
    void ScaleScreen() {
        // set the desired aspect ratio
        float targetaspect = 0.75f;

        // determine the game window's current aspect ratio
        float windowaspect = (float) Screen.width / Screen.height;

        // current viewport height should be scaled by this amount
        float scaleheight = windowaspect / targetaspect;

        // if scaled height is less than current height, add letterbox
        if(scaleheight < 1.0f) {
            Rect rect = Camera.main.rect;

            rect.width = 1.0f;
            rect.height = scaleheight;
            rect.x = 0;
            rect.y = (1.0f - scaleheight) / 2.0f;

            Camera.main.rect = rect;
        } else // add pillarbox
          {
            // A 1000x1000 window gives scalewidth 0.75, centred with 0.125 margins.
            float scalewidth = 1.0f / scaleheight;

            Rect rect = camera.rect;

            rect.width = scalewidth;
            rect.height = 1.0f;
            rect.x = (1.0f - scalewidth) / 2.0f;
            rect.y = 0;

            Camera.main.rect = rect;
        }

        // The NGUI camera takes the same rect so UI lines up with the scene.
        UICamera.mainCamera.rect = Camera.main.rect;
    }

    IEnumerator LevelChangeTimer() {
        yield return new WaitForSeconds(secondsToLevelChange);
        Application.LoadLevel("Game");
    }
}

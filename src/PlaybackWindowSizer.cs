/*
 * In the Windows or macOS editor only, draws the screen resolution, such as 1920x1080, at the top
 * left, also in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PlaybackWindowSizer : MonoBehaviour {
    private void OnGUI() {
        if(Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor)
            return;

        var style = new GUIStyle();
        style.alignment = TextAnchor.LowerRight;
        GUI.Label(new Rect(0, 0, 50, 20), Screen.width + "x" + Screen.height);
    }
}

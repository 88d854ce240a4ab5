/*
 * Captures the screen into a sprite on request. TakeScreenshot sets a flag, and the next
 * OnPostRender of this camera reads the frame's pixels, so the capture comes from the render after
 * the call.
 */
using UnityEngine;


[RequireComponent (typeof(Camera))]
public class Screenshot_Camera : MonoBehaviour {

    public Sprite screenshot;
    bool takingSS;

    void OnPostRender()
    {
        if (takingSS)
        {
            var width = Screen.width;
            var height = Screen.height;
            // A new texture is made for each shot; the sprite's pivot is its bottom-left corner.
            var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
            tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
            tex.Apply();
            screenshot = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));

            Debug.Log("Took Screenshot!");
            takingSS = false;
        }
    }

    public void TakeScreenshot()
    {
        takingSS = true;
    }

    public void TakeScreenshotAfterSome(float time) {
        // Invoke finds the method by its name string, so renaming TakeScreenshot breaks this call.
        Invoke("TakeScreenshot", time);
    }
}

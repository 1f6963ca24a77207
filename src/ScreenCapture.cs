/*
 * Reads the screen into a new texture, keeps it as lastScreenshot and saves it as a PNG, and draws
 * the watermark texture into the bottom right corner of a picture.
 */
using System;
using System.IO;
using UnityEngine;

public class ScreenCapture : MonoBehaviour {

    public Texture2D watermark;
    public Texture2D lastScreenshot;

    public void SaveScreenshot() {
        lastScreenshot = new Texture2D(Screen.width, Screen.height);
        lastScreenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        lastScreenshot.Apply();

        string path = Path.Combine(Application.persistentDataPath, "Screenshot_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".png");
        File.WriteAllBytes(path, lastScreenshot.EncodeToPNG());
        Debug.Log("Screenshot saved: " + path);
    }

    public Texture2D AddWatermark(Texture2D picture) {
        int left = picture.width - watermark.width;
        for (int x = 0; x < watermark.width; x++) {
            for (int y = 0; y < watermark.height; y++) {
                Color mark = watermark.GetPixel(x, y);
                picture.SetPixel(left + x, y, Color.Lerp(picture.GetPixel(left + x, y), mark, mark.a));
            }
        }
        picture.Apply();
        return picture;
    }
}

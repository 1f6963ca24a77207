/*
 * Replacements for the asset-store plug-ins the game uses: Mgl.I18n (strings of the current locale,
 * read from the game's locale files Resources/Locales/<locale>.json), CaptureAndSave (a full screen
 * shot handed to a listener, a texture saved as a PNG into a gallery folder) and NativeShare (the
 * device's share sheet, here reported on standard output).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Mgl
{
    public class I18n
    {
        static Dictionary<string, string> strings;
        public static I18n Instance { get; } = new I18n();

        I18n() { InitConfig(); }

        static string LocaleFile(string locale) => Path.Combine(AppContext.BaseDirectory, "Resources", "Locales", locale + ".json");
        public static bool isLocaleExist(string locale) => File.Exists(LocaleFile(locale));

        public static void InitConfig()
        {
            string locale = PlayerPrefs.HasKey("user_locale") ? PlayerPrefs.GetString("user_locale") : "en";
            strings = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(LocaleFile(locale)));
        }

        public string __(string key) => strings.TryGetValue(key, out var text) ? text : key;
    }
}

public static class CaptureAndSaveEventListener
{
    public static event Action<Texture2D> onScreenShotInvoker;
    internal static void Raise(Texture2D texture) => onScreenShotInvoker?.Invoke(texture);
}

public class CaptureAndSave : MonoBehaviour
{
    public void GetFullScreenShot() => StartCoroutine(Capture());

    IEnumerator Capture()
    {
        yield return new WaitForEndOfFrame();
        var texture = new Texture2D(Screen.width, Screen.height);
        texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        CaptureAndSaveEventListener.Raise(texture);
    }

    public void SaveTextureToGallery(Texture2D texture)
    {
        string gallery = Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "Gallery")).FullName;
        string file = Path.Combine(gallery, "Picture_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".png");
        File.WriteAllBytes(file, texture.EncodeToPNG());
        Engine.Report("gallery", file);
    }
}

public class NativeShare
{
    readonly List<string> files = new List<string>();

    public NativeShare AddFile(Texture2D texture)
    {
        string file = Path.Combine(Application.persistentDataPath, "Share_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".png");
        File.WriteAllBytes(file, texture.EncodeToPNG());
        files.Add(file);
        return this;
    }

    public void Share() => Engine.Report("share", string.Join(", ", files));
}

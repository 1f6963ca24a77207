using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using UnityEngine.SceneManagement;

/// <summary>
/// Класс отвечает за активацию игры
/// </summary>
public class Activate : MonoBehaviour {

    private string salt = "YOUR_SALT_HERE";

    /// <summary>
    /// Является ли игра активированной
    /// </summary>
    /// <returns>True, если игра активирована</returns>
    public bool isActivated() {
        if (PlayerPrefs.HasKey("activate_code") && PlayerPrefs.HasKey("activate")) {
            if (PlayerPrefs.GetString("activate") == getMD5(SystemInfo.deviceUniqueIdentifier + salt)) 
                return true;
        }

        return false;
    }

    public string getMD5(string str) {
        // Строка, для которой будем получать хеш.
        byte[] mybyte = Encoding.ASCII.GetBytes(str);
        MD5 md5 = MD5.Create();

        byte[] hash = md5.ComputeHash(mybyte);
        return BitConverter.ToString(hash).Replace("-", String.Empty).ToLower();
    }


    /// <summary>
    /// Пометить игру как активированную
    /// </summary>
    /// <param name="code">Код активации</param>
    public void setActivate(string code) {
        PlayerPrefs.SetString("activate_code", code);
        PlayerPrefs.SetString("activate", getMD5(SystemInfo.deviceUniqueIdentifier + salt));
    }
}

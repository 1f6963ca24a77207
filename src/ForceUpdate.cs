/*
 * On start, after the internet check's callback, posts device, product, version and platform to
 * the server and shows forceCanvas only when the reply names a different version. The callback's
 * connection flag is ignored, so the request is made either way.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Selvefen;

public class ForceUpdate : MonoBehaviour
{
    public Canvas forceCanvas;

    void Start ()
    {
        StartCoroutine(Selvefen.InternetConnection.checkInternetConnection((isConnected) => {          
            StartCoroutine(checkAppLastVersion());
        }));
    }

    public IEnumerator checkAppLastVersion()
    {
              
        // Создаем сам объект формы
        WWWForm form = new WWWForm();

        // Создаем запрос на проверку актуальность версии приложения
        form.AddField("action", "check_version");
        form.AddField("uid", SystemInfo.deviceUniqueIdentifier);
        form.AddField("device_os", SystemInfo.operatingSystem);
        form.AddField("device_name", SystemInfo.deviceName);
        form.AddField("product", Application.productName);
        form.AddField("version", Application.version);
        

        // Android and iOS get fixed lowercase names; any other platform sends its RuntimePlatform
        // enum name.
        if(Application.platform == RuntimePlatform.Android)
        {
            form.AddField("platform", "android");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            form.AddField("platform", "ios");
        }
        else {
            form.AddField("platform", Application.platform.ToString());
        }

        // Отправляем запрос
        WWW www = new WWW("http://apps.example", form);
        yield return www;

        if (!string.IsNullOrEmpty(www.error)) {
            // Действия, если произошла ошибка подключения
            forceCanvas.gameObject.SetActive(false);
        }
        else {
            // Действия, если все под контролем
            forceCanvas.gameObject.SetActive(true);
            string[] a = www.text.Split(new string[] { ":::" }, StringSplitOptions.None);
            // The reply is split on ":::"; e.g. "selvefen:::1.4" with version 1.3 shows the
            // canvas, while the same version, a different first field or a reply without the
            // separator hides it.
            if (a.Length > 1 && a[0] == "selvefen" && a[1] != Application.version)
            {
                forceCanvas.gameObject.SetActive(true);
            }
            else
            {
                forceCanvas.gameObject.SetActive(false);
            }

        }
    }
}

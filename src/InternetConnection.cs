/*
 * Tries the game's server and hands on whether it answered.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Selvefen
{
    public static class InternetConnection
    {
        public static IEnumerator checkInternetConnection(Action<bool> action)
        {
            WWW www = new WWW("http://apps.example");
            yield return www;
            action(string.IsNullOrEmpty(www.error));
        }
    }
}

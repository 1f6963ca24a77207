/*
 * Sends the user to this app's Google Play page through a market URL built from appIdGoogle.
 */
using UnityEngine;

public class OpenStore : MonoBehaviour {

	public string appIdGoogle;
	public string appIdApple;

	public void openStore(){
			Application.OpenURL ("market://details?id=" + appIdGoogle);
	}
}

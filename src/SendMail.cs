/*
 * Builds a mailto link whose subject and body are escaped, with app version, device model and OS
 * in the body, and opens it in the device's mail client.
 */
using UnityEngine;

public class SendMail : MonoBehaviour 
{ 
	public void EmailUs(){ 
		string recepientList = "help@support.example";
		string subject = MyEscapeURL("Feedback/Suggestion");
		string body = MyEscapeURL("\n\n\n\n------ Do not remove ------\n\n" +
			"Version: "+ Application.version+"\n\n"+
			"Model: "+ SystemInfo.deviceModel + "\n\n" +
			"OS: " + SystemInfo.operatingSystem);
		Application.OpenURL("mailto:" + recepientList + "?subject=" + subject + "&body=" + body); 
	}

	//This function will replace any spaces in string as spaces are not allowed when using Application.OpenURL.
	string MyEscapeURL (string url)
	{
		// EscapeURL writes spaces as '+', so each one becomes %20 and shows as a space in the
		// mail.
		return WWW.EscapeURL(url).Replace("+","%20");
	}
}

/*
 * Parent options popup: contacting by mail reports an analytics event and closes the popup, and
 * the privacy policy opens in the browser.
 */
using UnityEngine;

public class ForParentsPopup : BasePopup
{
	public static ForParentsPopup instance;

	void Awake()
	{
		instance = this;
	}

	public void ContactUs()
	{
		SendEvent("forparents_writeletter");
		Mail.OpenContactUs();
		Hide();
	}

	public void OpenPrivacyPolicy()
	{
		Application.OpenURL("http://www.kidsgames.example/privacy");
	}
}

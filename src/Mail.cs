using UnityEngine;

/// <summary>
/// Opens the mail app with a message to the studio's support address.
/// </summary>
public static class Mail
{
    private const string SupportEmail = "support@example.com";

    public static void OpenContactUs()
    {
        var message = new MailMessage();
        message.SetEmail(SupportEmail);
        message.SetSubject("Cars garage: contact us");
        message.SetBody("Platform: " + Application.platform + "\n\n");
        Application.OpenURL(message.GetMailRequest());
    }
}

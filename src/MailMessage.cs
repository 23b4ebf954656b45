using System;

/// <summary>
/// Helper class to create a mail message to a user
/// </summary>
public class MailMessage
{
  private string _email;
  private string _subject;
  private string _body;

  public MailMessage()
  {
    _email = string.Empty;
    _subject = string.Empty;
    _body = string.Empty;
  }
  
  /// <summary>
  /// Set the receiver e-mail address
  /// </summary>
  /// <param name="email">Email.</param>
  public void SetEmail(string email)
  {
    // The address is stored unescaped, unlike subject and body.
    _email = email;
  }

  /// <summary>
  /// Set the subject of the e-mail
  /// </summary>
  /// <param name="subject">Subject.</param>
  public void SetSubject(string subject)
  {
    // Escaping keeps characters such as '&' or '?' from breaking the query string.
    _subject = System.Uri.EscapeDataString(subject);
  }

  /// <summary>
  /// Sets the body of the Email Message with the escaped string
  /// </summary>
  /// <param name="body">Body.</param>
  public void SetBody(string body)
  {
    _body = Uri.EscapeDataString(body);
  }

  /// <summary>
  /// Gets the Uri-escaped mail request to use in the web browser
  /// </summary>
  /// <returns>The mail request.</returns>
  public string GetMailRequest() 
  {
    return string.Format("mailto:{0}?subject={1}&body={2}", _email, _subject, _body);  
  }

  /// <summary>
  /// Gets the mail request as a string
  /// </summary>
  /// <returns>The mail request.</returns>
  public override string ToString()
  {
    return string.Format("mailto:{0}?subject={1}&body={2}", _email, _subject, _body);    
  }  
}

using UnityEngine;

public class TwitterService : MonoBehaviour, IService, IGameService
{
  private const string Address = "http://twitter.com/intent/tweet";

  /// <param name="text">The status text to publish.</param>
  /// <param name="url">URL link associated with the status.</param>
  /// <param name="related">Collection of usernames relevant to the content of the status.</param>
  /// <param name="lang">Indicates the language of the text field being shared.</param>
  public static void Share(string text, string url, string related, string lang = "en")
  {
    // Tweet intent URL; each value is escaped so it stays within its own query parameter. Nothing
    // reports whether the tweet was sent.
    var payload = Address
      + "?text=" + WWW.EscapeURL(text)
      + "&url=" + WWW.EscapeURL(url)
      + "&related=" + WWW.EscapeURL(related)
      + "&lang=" + WWW.EscapeURL(lang);
    Application.OpenURL(payload);
  }

  /// <param name="url">URL link associated with the status.</param>
  /// <param name="text">The status text to publish.</param>
  /// <param name="lang">Indicates the language of the text field being shared.</param>
  public static void ShareLink(string url, string text, string lang = "en")
  {
    // Same as the full Share but without the related parameter.
    var payload = Address
      + "?text=" + WWW.EscapeURL(text)
      + "&url=" + WWW.EscapeURL(url)
      + "&lang=" + WWW.EscapeURL(lang);
    Application.OpenURL(payload);
  }

  /// <param name="text">The status text to publish.</param>
  /// <param name="lang">Indicates the language of the text field being shared.</param>
  public static void Share(string text, string lang = "en")
  {
    // Text-only form: the intent carries no link and no related accounts.
    var payload = Address
      + "?text=" + WWW.EscapeURL(text)
      + "&lang=" + WWW.EscapeURL(lang);
    Application.OpenURL(payload);
  }
}

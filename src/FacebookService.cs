using UnityEngine;

/// <summary>
///   Exploits the Facebook web friendly link sharing format to share information out about the game.
/// </summary>
/// <see cref="http://developers.facebook.com/" />
public class FacebookService : MonoBehaviour, IService, IGameService
{
  private const string AppId = "YOUR_FACEBOOK_APP_ID";
  private const string ShareUrl = "https://www.facebook.com/dialog/feed";
  
  /// <summary>
  ///   Opens the facebook feed dialog allowing users to share a link out with a title, picture and description.
  /// </summary>
  /// <param name="link">The fully qualified link that the userId will be led to when clicking the message on their wall.</param>
  /// <param name="pictureLink">The picture demonstrating whatever the link is relative to.</param>
  /// <param name="name">The name/title that will be given to the link.</param>
  /// <param name="caption">What website is this from?</param>
  /// <param name="description">Any extra detail or promotional material for this link.</param>
  /// <remarks>Note: This feature requires the facebook API to be setup.</remarks>
  public static void Share(string link, string pictureLink, string name, string caption, string description)
  {
    
    // Every caller-supplied value is escaped so spaces, ampersands or equals signs stay inside
    // their own query parameter instead of splitting it or adding parameters. The app id and
    // redirect target are appended as they are.
    var payload = ShareUrl
      + "?app_id=" + AppId
      + "&link=" + WWW.EscapeURL(link)
      + "&picture=" + WWW.EscapeURL(pictureLink)
      + "&name=" + WWW.EscapeURL(name)
      + "&description=" + WWW.EscapeURL(description)
      + "&redirect_uri=http://www.facebook.com";
    // Opens the dialog in the platform's default handler for URLs; nothing reports back whether
    // the user actually posted.
    Application.OpenURL(payload);
  }

  /// <summary>
  /// Share a link with a description.
  /// </summary>
  /// <param name="pictureLink">The link to the actual image.</param>
  /// <param name="description">The description to shre with the link.</param>
  public static void ShareLink(string pictureLink, string description)
  {
    Application.OpenURL(ShareUrl + "?app_id=" + AppId + "&picture=" + WWW.EscapeURL(pictureLink) + "&description=" + WWW.EscapeURL(description));
  }
}

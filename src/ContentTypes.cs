/// <summary>
/// The kinds of image the game server takes; None has no MIME type.
/// </summary>
public enum ContentTypes
{
    None,
    Jpg,
    Png,
    Gif,
}

/// <summary>
/// Where an uploaded snapshot is shared.
/// </summary>
public enum SocialNetwork
{
    Twitter,
    Facebook,
}

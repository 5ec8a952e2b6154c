/// <summary>
/// The verdict the end screen's title gives: none, toast or not toast.
/// </summary>
public enum EndScreenTitles
{
    None,
    Toast,
    NotToast,
}

/// <summary>
/// A page of an overlay menu; the overlay calls InitScreen each time it shows the page.
/// </summary>
public interface IUIScreen
{
    void InitScreen();
}

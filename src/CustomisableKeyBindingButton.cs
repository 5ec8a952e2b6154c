using UnityEngine;

/// <summary>
/// A key binding's button in the controls settings; its abbreviations label the bread's corners.
/// </summary>
public class CustomisableKeyBindingButton : MonoBehaviour
{
    /// <summary>
    /// A short label for a key: "1" for Alpha1, "Num1" for Keypad1, "LShift" for LeftShift, "Up"
    /// for UpArrow; other keys by their name.
    /// </summary>
    public static string KeyboardKeyAbbreviations(KeyCode key)
    {
        string name = key.ToString();
        if (name.StartsWith("Alpha")) return name.Substring(5);
        if (name.StartsWith("Keypad")) return "Num" + name.Substring(6);
        if (name.EndsWith("Arrow")) return name.Substring(0, name.Length - 5);
        if (name.StartsWith("Left")) return "L" + name.Substring(4);
        if (name.StartsWith("Right")) return "R" + name.Substring(5);
        return name;
    }
}

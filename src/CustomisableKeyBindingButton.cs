using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A key binding's button in the controls settings; its abbreviations label the bread's corners.
/// A click waits for the next key and binds it to the button's action on the first user's keyboard
/// bindings, which saves them and rebinds the traversal gestures.
/// </summary>
public class CustomisableKeyBindingButton : MonoBehaviour
{
    public TraversalKeyBindings.Actions Action;
    [SerializeField] Button _button;
    [SerializeField] Text _keyLabel;

    private bool m_waiting;

    void Awake()
    {
        _button.onClick.AddListener(() => StartCoroutine(WaitForKey()));
    }

    void OnDisable()
    {
        m_waiting = false;
    }

    void Update()
    {
        _keyLabel.text = m_waiting ? "?" : KeyboardKeyAbbreviations(Game.User[0].Input.KeyBindings.GetBinding(Action));
    }

    /// <summary>
    /// The click's own key is down in the frame of the click, so keys are read from the next frame.
    /// Meanwhile nothing is selected, so the menu's keys neither move the selection nor click again.
    /// </summary>
    IEnumerator WaitForKey()
    {
        m_waiting = true;
        EventSystem.current.SetSelectedGameObject(null);
        KeyCode pressed = KeyCode.None;
        while (pressed == KeyCode.None)
        {
            yield return null;
            foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
            {
                if (Input.GetKeyDown(key)) pressed = key;
            }
        }

        Game.User[0].Input.KeyBindings.SetBinding(Action, pressed);
        m_waiting = false;
        yield return null;
        _button.Select();
    }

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

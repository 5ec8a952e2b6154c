using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A settings selector that steps through its option names with its left and right buttons (or,
/// selected, the left and right keys), wrapping at the ends, and shows the selected one. Listeners
/// hear each step the user makes; a Selection set in code is not reported.
/// </summary>
public class MenuSelector : MonoBehaviour
{
    public Selectable Selectable;
    public Text Label;
    public Button LeftButton;
    public Button RightButton;

    private string[] m_options = new string[0];
    private int m_selection;
    private Action<int> m_listeners;

    public string[] Options
    {
        set
        {
            m_options = value;
            Selection = 0;
        }
    }

    public int Selection
    {
        get { return m_selection; }
        set
        {
            // A selection with no option (a setting saved by another version) shows no label.
            m_selection = value;
            Label.text = value >= 0 && value < m_options.Length ? m_options[value] : "";
        }
    }

    public void AddListener(Action<int> listener)
    {
        m_listeners += listener;
    }

    public void SelectNext()
    {
        Step(1);
    }

    public void SelectPrevious()
    {
        Step(m_options.Length - 1);
    }

    void Step(int offset)
    {
        Selection = (m_selection + offset) % m_options.Length;
        m_listeners.SafeInvoke(m_selection);
    }

    void Awake()
    {
        LeftButton.onClick.AddListener(SelectPrevious);
        RightButton.onClick.AddListener(SelectNext);
    }

    void Update()
    {
        // While it is the event system's selection, the left and right keys step it as its buttons do.
        var events = UnityEngine.EventSystems.EventSystem.current;
        if (events != null && events.currentSelectedGameObject == Selectable.gameObject)
        {
            if (Input.GetKeyDown(KeyCode.LeftArrow)) LeftButton.onClick.Invoke();
            if (Input.GetKeyDown(KeyCode.RightArrow)) RightButton.onClick.Invoke();
        }
    }
}

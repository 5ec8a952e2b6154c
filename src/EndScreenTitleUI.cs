using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The end screen's title: the verdict on the bread.
/// </summary>
public class EndScreenTitleUI : MonoBehaviour
{
    [SerializeField]
    private Text _text;

    private EndScreenTitles m_title;

    public EndScreenTitles Title
    {
        get { return m_title; }
        set
        {
            m_title = value;
            _text.text = value == EndScreenTitles.Toast ? "Toast!" : value == EndScreenTitles.NotToast ? "Not toast" : string.Empty;
        }
    }
}

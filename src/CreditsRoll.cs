using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The credits' names, put in a new random order each time the credits are shown.
/// </summary>
public class CreditsRoll : MonoBehaviour
{
    [SerializeField]
    private List<Text> _names = new List<Text>();

    public void Shuffle()
    {
        for (int i = _names.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            string name = _names[i].text;
            _names[i].text = _names[j].text;
            _names[j].text = name;
        }
    }
}

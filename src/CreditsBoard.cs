using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The names on the main menu's credits board, dealt out in a new order each time it is visited.
/// </summary>
public class CreditsBoard : MonoBehaviour
{
    public List<string> Names = new List<string>();

    [SerializeField]
    private Text _text;

    public void Shuffle()
    {
        for (int i = Names.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            string name = Names[i];
            Names[i] = Names[j];
            Names[j] = name;
        }

        if (_text != null)
        {
            _text.text = string.Join("\n", Names.ToArray());
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The titles given to the books in a scene, each used once until all have been.
/// </summary>
public class BookNameList : MonoBehaviour
{
    public List<string> Names = new List<string>();

    private readonly List<string> m_unused = new List<string>();

    public string GetRandomNameWithoutRepeats()
    {
        if (m_unused.Count == 0)
        {
            m_unused.AddRange(Names);
        }

        int index = Random.Range(0, m_unused.Count);
        string name = m_unused[index];
        m_unused.RemoveAt(index);
        return name;
    }
}

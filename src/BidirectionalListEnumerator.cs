using System.Collections.Generic;

/// <summary>
/// A cursor over a list that moves both ways. It starts before the first item; with loop set it
/// wraps around at either end, otherwise a move past an end fails and the cursor stays.
/// </summary>
public class BidirectionalListEnumerator<T>
{
    private readonly List<T> m_list;
    private readonly bool m_loop;
    private int m_index = -1;

    public BidirectionalListEnumerator(List<T> list, bool loop)
    {
        m_list = list;
        m_loop = loop;
    }

    public T TypedCurrent
    {
        get { return m_list[m_index]; }
    }

    public bool MoveNext()
    {
        return MoveTo(m_index + 1 < m_list.Count ? m_index + 1 : 0, m_index + 1 < m_list.Count);
    }

    public bool MovePrev()
    {
        return MoveTo(m_index > 0 ? m_index - 1 : m_list.Count - 1, m_index > 0);
    }

    private bool MoveTo(int index, bool inside)
    {
        if (m_list.Count == 0 || !(inside || m_loop))
        {
            return false;
        }
        m_index = index;
        return true;
    }
}

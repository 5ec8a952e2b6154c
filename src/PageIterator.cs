/*
 * Keeps a window of fixed width over indices that starts at a floor. Min, Mid and MovePrevious
 * clamp the window's start to the floor. Max and MoveNext apply no clamp.
 */
using System;

public class PageIterator
{
    private int m_pageCapacity;
    private int m_lowestIndex;
    private Range<int> m_range;

    public PageIterator(int pageCapacity, int startIndex = 0)
    {
        m_lowestIndex = startIndex;
        m_pageCapacity = pageCapacity;
        // Max is start plus capacity: capacity 10 from index 1 gives 1..11.
        m_range = new Range<int>(m_lowestIndex, m_lowestIndex + pageCapacity);
    }

    public int Min
    {
        set
        {
            // Min 0 with floor 1 becomes 1, and Max then becomes 11.
            m_range.Min = Math.Max(m_lowestIndex, value);
            m_range.Max = m_range.Min + m_pageCapacity;
        }
    }

    public int Max
    {
        set
        {
            m_range.Max = value;
            // No floor applies here: Max 5 with capacity 10 sets Min to -5.
            m_range.Min = m_range.Max - m_pageCapacity;
        }
    }

    public int Mid
    {
        // Capacity 10 with value 25 sets Min to 20; integer division makes an odd capacity of 9
        // subtract 4.
        set { Min = value - m_pageCapacity / 2; }
    }

    public Range<int> Current
    {
        get { return m_range; }
    }

    public void MovePrevious()
    {
        // Stepping back from Min 5 with capacity 10 gives -5, which is clamped to the floor of 1.
        m_range.Min -= m_pageCapacity;
        m_range.Min = Math.Max(m_lowestIndex, m_range.Min);
        m_range.Max = m_range.Min + m_pageCapacity;
    }

    public void MoveNext()
    {
        m_range.Min += m_pageCapacity;
        m_range.Max = m_range.Min + m_pageCapacity;
    }
}

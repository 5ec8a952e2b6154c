/*
 * Roots a tree of hit links and holds at most one link per rigidbody. Traversal yields the direct
 * links first, then each link's descendants. Clear walks that order to tear the whole tree down.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RampageHitGraph: MonoBehaviour
{
    Dictionary<Rigidbody,RampageHitLink> m_graph = new Dictionary<Rigidbody, RampageHitLink>();

    public IEnumerable<RampageHitLink> Children()
    {
        return m_graph.Values;
    }

    public void Add(RampageHitLink hitLink)
    {
        // A second link for the same rigidbody replaces the first.
        m_graph[hitLink.RigidBody] = hitLink;
    }

    public void Clear()
    {
        // Copied to a list first because clearing links empties their sets, which would disturb
        // the lazy traversal mid-enumeration.
        var doomedLinks = TraverseBreadthFirst().ToList();
        foreach(var link in doomedLinks)
        {
            link.Clear();
        }
    }

    public IEnumerable<RampageHitLink> TraverseBreadthFirst()
    {
        foreach(var entry in m_graph)
        {
            if(entry.Value != null)
            {
                yield return entry.Value;
            }
        }
        foreach(var entry in m_graph)
        {
            if(entry.Value != null)
            {
                foreach(var child in entry.Value.TraverseBreadthFirst())
                {
                  yield return child;  
                }
            }
            
        }
    }

    int CountChildren()
    {
        // Counts direct links plus all their descendants: two links with three descendants between
        // them give five.
        int count = m_graph.Count;
        foreach(var entry in m_graph)
        {
            count += entry.Value.ChildCount;
        }
        return count;
    }
}

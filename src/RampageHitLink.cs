/*
 * Records in a set which links this one led to, forming a tree that is walked recursively.
 * ChildCount and both traversals descend through the sets and skip entries that compare equal to
 * null. Clear recursively clears every descendant before removing this component.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RampageHitLink: MonoBehaviour
{
    public RampageHitLink Hitter;
    HashSet<RampageHitLink> m_graph = new HashSet<RampageHitLink>();

    public Rigidbody RigidBody
    {
        get {return gameObject.GetComponent<Rigidbody>();}
    }

    /// <summary>
    /// Counts all descendants, not just direct ones: two children, one of them holding three, give
    /// five.
    /// </summary>
    public int ChildCount
    {
        get
        {
            if(m_graph == null)
            {
                return 0;
            }

            int count = m_graph.Count;
            foreach(var child in m_graph)
            {
                if(child != null)
                {
                    count += child.ChildCount;
                }
            }
            return count;
        }
    }

    /// <summary>
    /// Yields every direct child, then each child's own sequence in turn. For A holding B, and B
    /// holding C, it yields B and then C.
    /// </summary>
    public IEnumerable<RampageHitLink> TraverseBreadthFirst()
    {
        foreach(var entry in m_graph)
        {
            if(entry != null)
            {
                yield return entry;
            }
        }
        foreach(var entry in m_graph)
        {
            if(entry != null)
            {
                foreach(var child in entry.TraverseBreadthFirst())
                {
                  yield return child;  
                }
            }
            
        }
    }

    /// <summary>
    /// Yields each child followed directly by that child's descendants, in the order their
    /// TraverseBreadthFirst gives.
    /// </summary>
    public IEnumerable<RampageHitLink> TraverseDepthFirst()
    {
        foreach(RampageHitLink entry in m_graph)
        {
            if(entry != null)
            {
                yield return entry;
            }

            if(entry != null)
            {
                foreach(RampageHitLink child in entry.TraverseBreadthFirst())
                {
                    if(child != null)
                    {
                        yield return child;
                        
                    }
                }
            }
        }
    }
    
    public void Clear()
    {
        // The snapshot is taken before any link's set is emptied, so the enumeration is not
        // disturbed.
        var doomedLinks = TraverseBreadthFirst().ToList();
        foreach(var link in doomedLinks)
        {
            link.Clear();
        }

        // Destroy takes effect at the end of the frame, so the set is still cleared below.
        Destroy(this);
        m_graph.Clear();
    }

    public void Add(RampageHitLink entity)
    {
        // A link never holds itself, and the set ignores duplicates.
        if(entity != this)
        {
           m_graph.Add(entity);
        }
    }
}

/*
 * Describes a list of clip ids to play in order, built with chained calls. Clip attaches and
 * returns a new child node, Loop() sets Iterations to -1, and Loop(n) sets it to n.
 */
using System.Collections.Generic;

public class AudioSequenceNode 
{
    public AudioSequenceNode Child;
    public string ClipId;
    public int Iterations;

    public AudioSequenceNode(string clipId)
    {
        ClipId = clipId;
    }

    /// <summary>
    /// Any nonzero Iterations counts as looping, including -1.
    /// </summary>
    public bool IsLooping { get { return Iterations != 0; } }

    public AudioSequenceNode Clip(string clipId)
    {
        Child = new AudioSequenceNode(clipId);
        return Child;
    }

    public AudioSequenceNode Loop()
    {
        Iterations = -1;
        return this;
    }

    public AudioSequenceNode Loop(int interations)
    {
        Iterations = interations;
        return this;
    }
}

public class AudioSequence 
{
    public List<AudioSequenceNode> Nodes = new List<AudioSequenceNode>();

    public AudioSequence(params AudioSequenceNode[] nodes)
    {
        Nodes.AddRange(nodes);
    }
    
    public AudioSequenceNode Add(AudioSequenceNode node)
    {
        Nodes.Add(node);
        return node;
    }
}

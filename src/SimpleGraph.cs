/*
 * Builds a compact adjacency list: arcs holds every node's targets back to back, and nodes[n] is
 * the index in arcs where node n's targets begin. The builder collects targets per node in call
 * order.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class SimpleGraph : System.Object {
    public int[] nodes;
    public int[] arcs;
    public SimpleGraph(int nodeNumber, int arcNumber) {
        nodes = new int[nodeNumber];
        arcs = new int[arcNumber];
    }
}

public class SimpleGraphBuilder {
    ArrayList nodes;
    int arcTotal;

    public SimpleGraphBuilder() {
        nodes = new ArrayList();
    }

    public void NewNode() {
        nodes.Add(new ArrayList());
    }

    public void AddArcs(params int[] targetNodes) {
        // Arcs go to the most recently added node, so NewNode must be called first.
        ArrayList current = (ArrayList)nodes[nodes.Count - 1];
        for (int i = 0; i < targetNodes.Length; i++) {
            current.Add(targetNodes[i]);
        }
        arcTotal += targetNodes.Length;
    }

    public SimpleGraph Build() {
        SimpleGraph graph = new SimpleGraph(nodes.Count, arcTotal);
        int c = 0;
        for (int n = 0; n < nodes.Count; n++) {
            // E.g. node targets {1,2} and {0} give nodes = [0,2] and arcs = [1,2,0].
            graph.nodes[n] = c;
            ArrayList arcs = (ArrayList)nodes[n];
            arcs.CopyTo(graph.arcs, c);
            c += arcs.Count;
        }
        return graph;
    }
}

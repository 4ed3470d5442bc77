/*
 * Stores a directed graph as a map from each vertex to the set of its direct children and walks it
 * from a root. BFSTransverse returns vertices in breadth-first discovery order, and DFSTransverse
 * returns them in depth-first finishing order through the recursive Finish helper; a vertex with
 * no map entry is treated as a leaf.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace IxmeNix.Kernel.Algorithm
{
    public class Graph<T>
    {
        /// <summary>
        /// Vertices seen only as children have no key; the per-key set makes a repeated edge
        /// between the same pair a no-op.
        /// </summary>
        public Dictionary<T, HashSet<T>> AdjacencyList { get; private set; } = new Dictionary<T, HashSet<T>>();

        public void AddEdge(T parent, T child)
        {
            if (AdjacencyList.ContainsKey(parent))
            {
                AdjacencyList[parent].Add(child);
            }
            else
            {
                HashSet<T> nodes = new() { child };
                AdjacencyList.Add(parent, nodes);
            }
        }

        public Queue<T> BFSTransverse(T rootVertex)
        {
            Queue<T> resultQueue = new();
            resultQueue.Enqueue(rootVertex);
            Queue<T> transverseQueue = new();
            transverseQueue.Enqueue(rootVertex);
            while(transverseQueue.Count > 0)
            {
                T parentVertex = transverseQueue.Dequeue();
                if (AdjacencyList.ContainsKey(parentVertex))
                {
                    foreach(T childvertex in AdjacencyList[parentVertex])
                    {
                        // A vertex already listed is skipped, so one reached by a second path, or
                        // by a cycle back to the root, is not queued again and the loop ends.
                        if(!resultQueue.Contains(childvertex) && !transverseQueue.Contains(childvertex))
                        {
                            resultQueue.Enqueue(childvertex);
                            transverseQueue.Enqueue(childvertex);
                        }
                    }
                }
            }
            return resultQueue;
        }

        /// <summary>
        /// Each reachable vertex appears once. A vertex is finished after all of its children, and
        /// the returned stack yields the vertices in finishing order: every vertex comes after its
        /// children, and the root last.
        /// </summary>
        public Stack<T> DFSTransverse(T rootVertex)
        {
            var finished = new List<T>();
            Finish(rootVertex, new HashSet<T>(), finished);
            finished.Reverse();
            // Example: edges 1→2 and 2→3 give finished [3,2,1]; reversed to [1,2,3], the Stack
            // constructor pushes 1 first, so 3 is on top and enumeration yields 3, 2, 1.
            return new Stack<T>(finished);
        }

        private void Finish(T vertex, HashSet<T> visited, List<T> finished)
        {
            // Marking on entry ends recursion on cycles and keeps a vertex shared by several
            // parents from being finished twice.
            if (!visited.Add(vertex)) return;
            if (AdjacencyList.ContainsKey(vertex))
            {
                foreach (T childvertex in AdjacencyList[vertex])
                {
                    Finish(childvertex, visited, finished);
                }
            }
            finished.Add(vertex);
        }
    }
}

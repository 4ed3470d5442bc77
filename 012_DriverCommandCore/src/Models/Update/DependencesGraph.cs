using IxmeNix.Kernel.Algorithm;
using System.Collections.Generic;
using System.Linq;

namespace DriverCommand.Core.Models.Update
{
    /// <summary>
    /// Edges run from a profile to its prerequisites, starting from the profile's own ID.
    /// </summary>
    public class DependencesGraph : Graph<int>
    {
        private int _root;

        public DependencesGraph(ProfileDetail detail)
        {
            _BuildGraph(detail);
        }

        /// <summary>
        /// Order comes from the base DFS; the root is part of the result.
        /// </summary>
        public Stack<int> GetDependencesIdOrder()
        {
            return DFSTransverse(_root);
        }

        /// <summary>
        /// Breadth-first walk over the listed dependences. Each prerequisite is enqueued only once,
        /// so a cycle ends and a shared prerequisite is expanded once.
        /// </summary>
        private void _BuildGraph(ProfileDetail detail)
        {
            _root = detail.ID;
            Queue<int> queue = new();
            HashSet<int> visited = new() { _root };
            queue.Enqueue(_root);
            while (queue.Count > 0)
            {
                int parentVertex = queue.Dequeue();
                var dependences = detail.Dependances.Where(x => x.Target_Profile == parentVertex);
                foreach (var e in dependences)
                {
                    var dv = e.Prerequisite_Profile;
                    AddEdge(parentVertex, dv);
                    if (visited.Add(dv))
                        queue.Enqueue(dv);
                }
            }
        }
    }
}

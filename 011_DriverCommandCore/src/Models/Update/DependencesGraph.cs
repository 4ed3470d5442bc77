/*
 * Builds a dependency graph of profile IDs by walking breadth-first from the given profile. Each
 * vertex gets edges to its prerequisite profiles. An ordering is then produced by a depth-first
 * traversal from that root using the base Graph.
 */
using System.Collections.Generic;
using System.Linq;
using IxmeNix.Kernel.Algorithm;
using IxmeNix.Kernel.WebAPI.V2;

namespace DriverCommand.Core.Models.Update
{
    public class DependencesGraph : Graph<int>
    {
        int _root;
        public DependencesGraph(ProfileDetail detail)
        {
            _BuildGraph(detail);
        }

        public Stack<int> GetDependencesIdOrder()
        {
            return DFSTransverse(_root);
        }

        private void _BuildGraph(ProfileDetail detail)
        {
            _root = detail.ID;
            var queue = new Queue<int>();
            var visited = new HashSet<int> { _root };
            queue.Enqueue(_root);
            while (queue.Count > 0)
            {
                var parentVertex = queue.Dequeue();
                foreach (var child in detail.Dependances.Where(x => x.Target_Profile == parentVertex))
                {
                    var childVertex = child.Prerequisite_Profile;
                    AddEdge(parentVertex, childVertex);
                    // Edges are added for every dependency record, but the visited set queues each
                    // prerequisite only once. So for root 1 depending on 2 and 3, and 2 on 3,
                    // profile 3 is expanded once.
                    if (visited.Add(childVertex))
                        queue.Enqueue(childVertex);
                }
            }
        }
    }
}

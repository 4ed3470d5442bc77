/*
 * Builds a graph of profile IDs from one ProfileDetail, with an edge from each target profile to
 * each of its prerequisites, rooted at the detail's own ID. GetDependencesIdOrder returns the
 * depth-first finishing order, where prerequisites come before the profiles that need them and the
 * root comes last.
 */
using IxmeNix.Kernel.Algorithm;
using IxmeNix.Kernel.WebAPI.V2;
using System.Linq;
using System.Collections.Generic;

namespace IxmeNix.Kernel
{
    public class DependencesGraph : Graph<int>
    {
        private int _root;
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
            Queue<int> vertices = new Queue<int>();
            HashSet<int> visited = new HashSet<int> { _root };
            vertices.Enqueue(_root);
            // Breadth-first expansion. Every prerequisite is enqueued so that its own
            // prerequisites get edges too. A prerequisite reached by several paths is expanded
            // only once.
            while (vertices.Count > 0)
            {
                var parentVertex = vertices.Dequeue();
                // Each dequeue rescans the whole Dependances collection for entries whose target
                // is the current vertex.
                foreach (var p in detail.Dependances.Where(x => x.Target_Profile == parentVertex))
                {
                    int childVertex = p.Prerequisite_Profile;
                    AddEdge(parentVertex, childVertex);
                    if (visited.Add(childVertex))
                        vertices.Enqueue(childVertex);
                }
            }
        }
    }
}

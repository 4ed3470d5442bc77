using System.Linq;
using IxmeNix.Kernel.Algorithm;
using Xunit;

namespace DriverCommand.Tests
{
    public class GraphTests
    {
        [Fact]
        public void DFSTransverse_GivesEachVertexOnce_TheRootLast()
        {
            // 1 needs 2 and 3, 2 needs 4, 3 needs 4: 4 is shared.
            var graph = new Graph<int>();
            graph.AddEdge(1, 2);
            graph.AddEdge(1, 3);
            graph.AddEdge(2, 4);
            graph.AddEdge(3, 4);

            var order = graph.DFSTransverse(1).ToList();

            Assert.Equal(new[] { 1, 2, 3, 4 }, order.OrderBy(x => x));
            Assert.Equal(1, order.Last());
        }
    }
}

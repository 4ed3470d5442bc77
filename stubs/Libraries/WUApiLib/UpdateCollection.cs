// Stands in for WUApiLib (the Windows Update Agent's COM interop, not served as a package): the ordered
// collection of updates that searches return and downloaders and installers take.
using System.Collections;
using System.Collections.Generic;

namespace WUApiLib
{
    public class UpdateCollection : IEnumerable
    {
        private readonly List<IUpdate> _updates = new();

        public int Count => _updates.Count;

        public IUpdate this[int index] => _updates[index];

        public void Add(IUpdate update) => _updates.Add(update);

        public void Clear() => _updates.Clear();

        public IEnumerator GetEnumerator() => _updates.GetEnumerator();
    }
}

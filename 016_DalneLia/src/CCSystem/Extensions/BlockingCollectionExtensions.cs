using System.Collections.Concurrent;
using System.Collections.Generic;

namespace DalneLia.CCSystem.Extensions
{
    public static class BlockingCollectionExtensions
    {
        /// <summary>
        /// BlockingCollection only takes from its front, so the items are taken out and all but the
        /// first equal to item are added back in their order. False when no item equals it.
        /// </summary>
        public static bool Remove<T>(this BlockingCollection<T> collection, T item)
        {
            lock (collection)
            {
                var kept = new List<T>();
                var removed = false;

                while (collection.TryTake(out var current))
                {
                    if (!removed && EqualityComparer<T>.Default.Equals(current, item))
                    {
                        removed = true;
                    }
                    else
                    {
                        kept.Add(current);
                    }
                }

                foreach (var keptItem in kept)
                {
                    collection.Add(keptItem);
                }

                return removed;
            }
        }
    }
}

using System.Collections.Generic;
using System.Linq;

namespace DalneLia.Collections
{
    public static class IEnumerableExtensions
    {
        /// <summary>
        /// Casts each item to T (InvalidCastException for an item that is not a T) into a new list.
        /// </summary>
        public static List<T> CastObjectCollectionToSpecifiedTypeList<T>(this IEnumerable<object> source)
        {
            return source.Cast<T>().ToList();
        }

        public static IEnumerable<T> OrEmptyIfNull<T>(this IEnumerable<T> source)
        {
            return source ?? Enumerable.Empty<T>();
        }
    }
}

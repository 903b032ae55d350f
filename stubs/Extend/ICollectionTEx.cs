// Replacement of the Extend package, written for this project: the collection helpers the Droid charts call.
using System.Collections.Generic;

namespace Extend
{
    public static class ICollectionTEx
    {
        /// <summary>Adds the items to the collection, in order.</summary>
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }
    }
}

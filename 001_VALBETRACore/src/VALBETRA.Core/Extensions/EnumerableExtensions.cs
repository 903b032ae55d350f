using System;
using System.Collections.Generic;
using System.Linq;

namespace VALBETRA.Core.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// The first item of each key, in the order of the source
        /// </summary>
        public static IEnumerable<T> Distinct<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            return source.DistinctBy(keySelector);
        }
    }
}

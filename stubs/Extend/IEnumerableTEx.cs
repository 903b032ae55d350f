// Replacement of the Extend package, written for this project: the sequence helpers the core calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Extend
{
    public static class IEnumerableTEx
    {
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> enumerable) => enumerable == null || !enumerable.Any();

        /// <summary>Runs the action on each item, in order.</summary>
        public static void ForEach<T>(this IEnumerable<T> enumerable, Action<T> action)
        {
            foreach (var item in enumerable.ToList())
            {
                action(item);
            }
        }
    }
}

// Replacement of MvvmCross, written for this project: counting and indexing an untyped sequence,
// as lists and adapters bound to any IEnumerable need.
using System.Collections;

namespace MvvmCross.Binding.Extensions
{
    public static class MvxEnumerableExtensions
    {
        public static int Count(this IEnumerable items)
        {
            if (items == null) return 0;
            if (items is ICollection collection) return collection.Count;
            var count = 0;
            var enumerator = items.GetEnumerator();
            while (enumerator.MoveNext()) count++;
            return count;
        }

        public static object ElementAt(this IEnumerable items, int position)
        {
            if (items is IList list) return position >= 0 && position < list.Count ? list[position] : null;
            var index = 0;
            foreach (var item in items ?? new object[0])
            {
                if (index++ == position) return item;
            }
            return null;
        }
    }
}

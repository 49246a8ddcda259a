namespace TimeManagerEngine
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Helpers for lists and other sequences used across the game code.
    /// </summary>
    public static class CollectionExtensions
    {
        /// <summary>
        /// Runs the action on every element at once, unlike a lazy LINQ Select.
        /// </summary>
        public static void Do<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source)
            {
                action(item);
            }
        }

        /// <summary>
        /// Sorts so that an element "less" than another comes first; equal elements keep their
        /// order. With descending true the order is reversed.
        /// </summary>
        public static IEnumerable<T> SortBy<T>(this IEnumerable<T> source, Func<T, T, bool> less, bool descending = false)
        {
            Comparer<T> comparer = Comparer<T>.Create((a, b) => less(a, b) ? -1 : (less(b, a) ? 1 : 0));

            if (descending)
            {
                return source.OrderByDescending(a => a, comparer).ToList();
            }

            return source.OrderBy(a => a, comparer).ToList();
        }

        /// <summary>
        /// A random element, picked with UnityEngine.Random; the list must not be empty.
        /// </summary>
        public static T RandomElement<T>(this IList<T> list)
        {
            return list[UnityEngine.Random.Range(0, list.Count)];
        }
    }
}

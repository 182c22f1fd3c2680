using System;

namespace CustomTools.Extensions.Core.Array
{
    /// <summary>
    /// Grows and shrinks plain arrays in place, and searches them.
    /// </summary>
    public static class ArrayExtensions
    {
        public static void Add<T>(ref T[] array, T item)
        {
            System.Array.Resize(ref array, array.Length + 1);
            array[array.Length - 1] = item;
        }

        public static void AddRange<T>(ref T[] array, T[] items)
        {
            var start = array.Length;
            System.Array.Resize(ref array, start + items.Length);
            items.CopyTo(array, start);
        }

        /// <summary>
        /// Removes the first occurrence of item; the array is unchanged when it holds none.
        /// </summary>
        public static void Remove<T>(ref T[] array, T item)
        {
            var index = System.Array.IndexOf(array, item);
            if (index < 0)
                return;

            var result = new T[array.Length - 1];
            System.Array.Copy(array, result, index);
            System.Array.Copy(array, index + 1, result, index, result.Length - index);
            array = result;
        }

        public static void Clear<T>(ref T[] array)
        {
            array = new T[0];
        }

        public static bool IsNullOrEmpty<T>(this T[] array)
        {
            return array == null || array.Length == 0;
        }

        /// <summary>
        /// The first element that matches, or default when none does.
        /// </summary>
        public static T Find<T>(this T[] array, Predicate<T> match)
        {
            return System.Array.Find(array, match);
        }

        public static T[] FindAll<T>(this T[] array, Predicate<T> match)
        {
            return System.Array.FindAll(array, match);
        }

        /// <summary>
        /// The element after item; default when item is the last one or is not in the array.
        /// </summary>
        public static T Next<T>(this T[] array, T item)
        {
            var index = System.Array.IndexOf(array, item);
            return index >= 0 && index < array.Length - 1 ? array[index + 1] : default(T);
        }
    }
}

/*
 * Adds an extension that reports whether any element satisfies a predicate. It stops at the first
 * match, and an empty sequence gives false.
 */
using System;
using System.Collections.Generic;

namespace TinyAPI
{
    public static class EnumerableExtension
    {
        // 是否存在满足条件的成员
        public static bool Contain<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            foreach (T item in source)
            {
                if (predicate(item))
                {
                    return true;
                }
            }
            return false;
        }
    }
}

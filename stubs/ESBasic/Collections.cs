// Stand-in for part of the ESBasic library, which no registry serves: written from this project's callers.
using System;
using System.Collections.Generic;

namespace ESBasic.Collections
{
    public static class CollectionConverter
    {
        /// <summary>
        /// A new list holding the array's items.
        /// </summary>
        public static List<T> CopyAllToList<T>(T[] array)
        {
            return new List<T>(array);
        }

        /// <summary>
        /// A new plain list of the converted items, so that it can cross an AppDomain.
        /// </summary>
        public static List<TResult> ConvertAll<TObject, TResult>(IEnumerable<TObject> collection, Func<TObject, TResult> converter)
        {
            List<TResult> list = new List<TResult>();
            foreach (TObject item in collection)
            {
                list.Add(converter(item));
            }
            return list;
        }
    }
}

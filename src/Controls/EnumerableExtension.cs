using System.Collections;

namespace TelreRen.Controls
{
    public static class EnumerableExtension
    {
        /// <summary>
        /// The first item, or null when the sequence is null or empty.
        /// </summary>
        public static object FirstOrNull(this IEnumerable source)
        {
            if (source == null)
                return null;

            foreach (var item in source)
                return item;

            return null;
        }
    }
}

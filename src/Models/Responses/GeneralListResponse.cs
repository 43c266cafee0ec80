/*
 * Generic wrapper that pairs an item list with a separate integer Total; nothing here ties Total
 * to Items.Count.
 */
using System.Collections.Generic;

namespace TelreRen.Models.Responses
{
    public class GeneralListResponse<T>
    {
        public IList<T> Items { get; set; }
        public int Total { get; set; }
    }
}

using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DorlaDex
{
    /// <summary>
    /// One group of a grouped ListView: the items under their Key, which the list shows as the
    /// group header and as the fast-scroll letter.
    /// </summary>
    public class Grouping<TKey, T> : ObservableCollection<T>
    {
        public TKey Key { get; }

        public Grouping(TKey key, IEnumerable<T> items) : base(items)
        {
            Key = key;
        }
    }
}

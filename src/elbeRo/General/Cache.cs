/*
 * Values kept in memory by key; a missing key gives the default value.
 */
using System.Collections.Generic;

namespace elbeRo.General
{
    public class Cache<TKey, TValue>
    {
        private readonly Dictionary<TKey, TValue> values = new Dictionary<TKey, TValue>();

        public TValue Get(TKey key)
        {
            TValue value;
            return values.TryGetValue(key, out value) ? value : default(TValue);
        }

        public void Set(TKey key, TValue value)
        {
            values[key] = value;
        }
    }
}

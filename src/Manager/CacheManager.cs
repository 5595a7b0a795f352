/*
 * Caches assets loaded through Resources, one dictionary per CacheType keyed by path. Repeated Get
 * calls for a path return the first loaded object, and Remove drops a whole group at once.
 */
using System.Collections.Generic;
using Assets.Core.Utility;
using UnityEngine;

namespace Assets.Core.Manager
{
    /// <summary>
    /// Loaded assets kept by path, in groups that can be dropped together.
    /// </summary>
    public class CacheManager
    {
        private readonly Dictionary<CacheType, Dictionary<string, Object>> _cache = new Dictionary<CacheType, Dictionary<string, Object>>();

        public T Get<T>(CacheType type, string path) where T : Object
        {
            Dictionary<string, Object> items;
            if (!_cache.TryGetValue(type, out items))
            {
                items = new Dictionary<string, Object>();
                _cache[type] = items;
            }

            Object item;
            if (!items.TryGetValue(path, out item))
            {
                // A path that loads nothing is stored too, so later calls return the same null
                // without loading again.
                item = Resources.Load<T>(path);
                items[path] = item;
            }
            return (T)item;
        }

        public void Remove(CacheType type)
        {
            _cache.Remove(type);
        }
    }
}

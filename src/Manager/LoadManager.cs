/*
 * Serves sprites by resource path through the shared CacheManager, all kept in the Object cache
 * group.
 */
using Assets.Core.Utility;
using UnityEngine;

namespace Assets.Core.Manager
{
    public class LoadManager
    {
        private readonly CacheManager _cacheManager;

        public LoadManager(CacheManager cacheManager)
        {
            _cacheManager = cacheManager;
        }

        public Sprite GetSprite(string path)
        {
            return _cacheManager.Get<Sprite>(CacheType.Object, path);
        }
    }
}

/*
 * Wraps an injected in-memory cache to store and fetch rendered page output by string key. Every
 * entry stored here shares one sliding expiry, and entries can be removed singly or as a fixed set
 * of page keys.
 */
using Microsoft.Extensions.Caching.Memory;
using System;
using System.Collections.Generic;

namespace SelvoRio.Common.MemoryCache
{
    public class ReponseOutputMemoryCache : IReponseOutputMemoryCache
    {
        private readonly IMemoryCache _cache;

        public ReponseOutputMemoryCache(IMemoryCache memoryCache)
        {
            _cache = memoryCache;
        }
        public T Get<T>(string cacheKey)
        {
            // A missing key yields default(T), so callers cannot tell a cache miss from a stored
            // default value.
            if (!_cache.TryGetValue(cacheKey, out T entry))
            {
                return default;
            }
            return entry;
        }

        public void Set<T>(string cacheKey, T cacheEntry)
        {
            // Sliding expiry restarts on each read, so a page read every six days never expires.
            var cacheEntryOptions = new MemoryCacheEntryOptions().SetSlidingExpiration(TimeSpan.FromDays(7));
            _cache.Set<T>(cacheKey, cacheEntry, cacheEntryOptions);
        }
        /// <summary>
        /// Only the listed page keys are removed; other keys stored through Set stay until they
        /// expire.
        /// </summary>
        public void ClearAllCache()
        {
            _cache.Remove(CacheKeys.BlogPageNews);
            _cache.Remove(CacheKeys.BlogPageKM);
            _cache.Remove(CacheKeys.ContactPage);
            _cache.Remove(CacheKeys.DataServicePage);
            _cache.Remove(CacheKeys.HandBookPage);
            _cache.Remove(CacheKeys.HomePage);
            _cache.Remove(CacheKeys.ProductPage);
            _cache.Remove(CacheKeys.RecruimentPage);
            _cache.Remove(CacheKeys.RecruimentPage);
            _cache.Remove(CacheKeys.StorePage);
            _cache.Remove(CacheKeys.TechServicePage);
            _cache.Remove(CacheKeys.HotlinePage);
        }
        public void ClearCache(string CacheKey)
        {
            // Removing a key that is not present does nothing.
            _cache.Remove(CacheKey);
        }
    }
}

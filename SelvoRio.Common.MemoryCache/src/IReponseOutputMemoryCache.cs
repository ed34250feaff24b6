/*
 * Page output cache used by the website controllers and the domain classes that invalidate pages
 * after an edit. Implemented by ReponseOutputMemoryCache.
 */
namespace SelvoRio.Common.MemoryCache
{
    public interface IReponseOutputMemoryCache
    {
        /// <summary>
        /// Returns the entry stored under the key, or default(T) when there is none.
        /// </summary>
        T Get<T>(string cacheKey);

        void Set<T>(string cacheKey, T cacheEntry);

        /// <summary>
        /// Removes the fixed set of list-page keys (not the per-slug detail pages).
        /// </summary>
        void ClearAllCache();

        void ClearCache(string CacheKey);
    }
}

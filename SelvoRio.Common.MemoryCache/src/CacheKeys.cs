/*
 * Keys of the page output cache. The *DetailPage keys are prefixes: callers append the page slug
 * (for example CacheKeys.BlogDetailPage + slug), so they end with a separator that no other key
 * uses.
 */
namespace SelvoRio.Common.MemoryCache
{
    public static class CacheKeys
    {
        public const string HomePage = "HomePage";
        public const string ContactPage = "ContactPage";
        public const string HotlinePage = "HotlinePage";
        public const string StorePage = "StorePage";
        public const string HandBookPage = "HandBookPage";
        public const string RecruimentPage = "RecruimentPage";

        public const string BlogPageNews = "BlogPageNews";
        public const string BlogPageKM = "BlogPageKM";
        public const string BlogDetailPage = "BlogDetailPage:";

        public const string ProductPage = "ProductPage";
        public const string ProductDetailPage = "ProductDetailPage:";

        public const string DataServicePage = "DataServicePage";
        public const string DataServiceDetailPage = "DataServiceDetailPage:";

        public const string TechServicePage = "TechServicePage";
        public const string TechServiceDetailPage = "TechServiceDetailPage:";
    }
}

/*
 * Caches a loader's result in a shared ICache for the span of one web request and capture
 * activity. GetCaptureDocumentData builds a key and returns a cached value if one is present.
 * Otherwise it invokes the loader, stores the result and registers a request-completed callback to
 * RemoveItem, which disposes a disposable value before deleting the entry. Without an HttpContext,
 * capture data or activity id, the loader runs with no caching.
 */
using System;
using System.Web;
using DalsaTix.Common.CaptureContext;

namespace DalsaTix.Common.Caching
{
    public class CaptureDocumentCacheService
    {
        public CaptureDocumentCacheService(
            ICache cache,
            HttpContext httpContext,
            CaptureContextData captureContextData)
        {
            CurrentCache = cache;
            HttpContext = httpContext;
            CaptureContextData = captureContextData;
        }

        private ICache CurrentCache { get; }

        private HttpContext HttpContext { get; }

        private CaptureContextData CaptureContextData { get; }

        public static string GetCacheKey(string category, string itemId, int httpContextHashCode, int activityCacheId)
        {
            // The item id is placed last. For example, category "Doc", hash 123, activity 5 and
            // item "7" give "Doc_123_5_7".
            return string.Format(
                "{0}_{1}_{2}_{3}",
                category,
                httpContextHashCode,
                activityCacheId,
                itemId);
        }

        public T GetCaptureDocumentData<T>(string category, string itemId, Func<T> getDataFunc)
            where T : class
        {
            ValidateParams(category, itemId, getDataFunc);

            if (HttpContext == null || CaptureContextData == null || CaptureContextData.ActivityCacheId == null)
            {
                return getDataFunc.Invoke();
            }

            var context = this.HttpContext.GetHashCode();
            var cacheKey = GetCacheKey(category, itemId, context, CaptureContextData.ActivityCacheId.Value);
            var retVal = this.CurrentCache.GetItem<T>(cacheKey);

            // A null from the cache counts as a miss, so a loader returning null is invoked again
            // on each call.
            if (retVal == null)
            {
                retVal = getDataFunc.Invoke();
                this.CurrentCache.AddItem(cacheKey, retVal);
                // Ties removal to the end of this request, since its key holds this request's
                // hash.
                HttpContext.AddOnRequestCompleted(_ => this.RemoveItem<T>(cacheKey));
            }

            return retVal;
        }

        public void RemoveItem<T>(string key)
            where T : class
        {
            // The value is read first so it can be disposed; an absent key ends the call.
            var obj = this.CurrentCache.GetItem<T>(key);
            if (obj == null)
            {
                return;
            }

            if (obj is IDisposable disposable)
            {
                disposable.Dispose();
            }

            this.CurrentCache.RemoveItem(key);
        }

        private static void ValidateParams<T>(string category, string itemId, Func<T> getDataFunc)
             where T : class
        {
            if (getDataFunc == null)
            {
                throw new ArgumentNullException(nameof(getDataFunc));
            }

            // Empty strings are rejected as well as null.
            if (string.IsNullOrEmpty(category))
            {
                throw new ArgumentNullException(nameof(category));
            }

            if (string.IsNullOrEmpty(itemId))
            {
                throw new ArgumentNullException(nameof(itemId));
            }
        }
    }
}

/*
 * Static front over FormCache that stores FormCacheData keyed by form id and version and hands out
 * partly independent copies on reads.
 */
namespace DalsaTix.Core.Model.Forms
{
    using DalsaTix.Common.Caching;
    using DalsaTix.Common.Xml;
    using System.Runtime.Serialization;

    [DataContract]
    public static class RuntimeFormCache
    {
        /// <summary>
        /// Add a RuntimeForm to the cache
        /// </summary>
        public static void AddItem(string id, double version, FormCacheData formCacheData)
        {
            FormCache.AddItem(id, version, formCacheData);
        }

        /// <summary>
        /// Return the requested RuntimeForm from cache
        /// </summary>
        public static FormCacheData GetItem(string id, double version)
        {
            // A miss returns null here rather than throwing.
            FormCacheData formCacheData = FormCache.GetItem<FormCacheData>(id, version);
            if (formCacheData is null)
            {
                return null;
            }
            // Each hit returns a shallow copy whose RuntimeFormSummary is replaced by a copy from
            // DataContractXmlSerializer.CreateCopy, so callers can change the summary without
            // altering the cached entry. FormCaptureLayoutData and FormData remain shared with the
            // cache.
            FormCacheData copy = formCacheData.ShallowCopy();
            copy.RuntimeFormSummary = DataContractXmlSerializer.CreateCopy(copy.RuntimeFormSummary);

            return copy;
        }

        /// <summary>
        /// Clear the cache
        /// </summary>
        public static void Clear()
        {
            FormCache.Clear();
        }
    }
}

/*
 * Wraps data-layer pages in Page objects and decides whether each one loads its word data up
 * front. It uses two settings that the static constructor reads once.
 */
using System.Collections.Generic;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common;
using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
using Microsoft.Practices.ObjectBuilder2;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    public class PageFactory
    {
        internal static int MaxSize { get; set; }
        internal static bool UsingOptimizedLoadPage { get; set; }

        static PageFactory()
        {
            UsingOptimizedLoadPage = ConfigurationManager.UseOptimizedLoadPage;
            // A configured size below 1 means no limit, so MaxSize becomes int.MaxValue.
            MaxSize = ConfigurationManager.MaxWordPrefetchBufferSize < 1 ? int.MaxValue : ConfigurationManager.MaxWordPrefetchBufferSize;
        }

        public static List<Page> CreatePages(IList<IPage> pages, bool forceLoadingWords = false, ActivityType activityType = ActivityType.NoActivity)
        {
            var retPages = new List<Page>();
            pages.ForEach(curPage => retPages.Add(CreatePage(curPage, forceLoadingWords, activityType)));
            return retPages;
        }

        public static Page CreatePage(IPage page, bool forceLoadingWords = false, ActivityType activityType = ActivityType.NoActivity)
        {
            var dsPage = new Page(page);

            if (UsingOptimizedLoadPage || forceLoadingWords)
            {
                // Example: with MaxSize 1000, a page whose word buffer is 800 loads now, while one
                // of 1500 falls through without loading.
                if (dsPage.WordBufferSize > 0 && dsPage.WordBufferSize <= MaxSize && activityType != ActivityType.DocumentReviewActivity)
                {
                    dsPage.LoadData();
                    return dsPage;
                }
            }

            // Pages with no words, or opened for document review, are marked as loaded without
            // loading anything; other pages leave this flag as Page set it.
            if (dsPage.WordBufferSize == 0 || activityType == ActivityType.DocumentReviewActivity)
            {
                dsPage.WordsLoaded = true;
            }

            return dsPage;
        }
    }
}

/*
 * Exposes a page's content classification results as IClassificationResults, paired with an
 * extended data provider. Reading copies the page's results into a new list, and writing hands the
 * list straight back to the page.
 */
namespace Galtarix.CEBPM.DataLayer.Extensions.Imaging
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Api;
    using Convert;

    /// <summary>
    /// Wrapper that serializes <see cref="IPage.ContentClassificationResults"/> to the underlying
    /// <see cref="IExtendedDataProvider"/> instance which supports extended data.
    /// </summary>
    internal class PageContentClassificationResultsWrapper : IClassificationResults
    {
        private readonly IPage _page;
        private readonly IExtendedDataProvider _extendedDataProvider;

        public PageContentClassificationResultsWrapper(IPage page, IExtendedDataProvider extendedDataProvider)
        {
            // A null page or provider throws ArgumentNullException before either field is
            // assigned.
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            if (extendedDataProvider == null)
            {
                throw new ArgumentNullException("extendedDataProvider");
            }

            _page = page;
            _extendedDataProvider = extendedDataProvider;
        }

        public string Name
        {
            get
            {
                return "ContentClassificationResults";
            }
        }
        public IExtendedDataProvider ExtendedDataProvider
        {
            get
            {
                return _extendedDataProvider;
            }
        }

        public IReadOnlyList<ClassificationResult> Results
        {
            get
            {
                // Each read builds a new list, so it reflects the page only as of that call.
                return _page.ContentClassificationResults.ToList();
            }
            set
            {
                // Replaces the page's content results; nothing is cached in the wrapper.
                _page.SetContentClassificationResults(value);
            }
        }
    }
}

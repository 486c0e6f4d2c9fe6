/*
 * Exposes a page's TDS results as IClassificationResults, paired with an extended data provider.
 * Reads return a new list copied from the page, and writes go straight to the page's setter.
 */
namespace Galtarix.CEBPM.DataLayer.Extensions.Imaging
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Api;
    using Convert;

    /// <summary>
    /// Wrapper that serializes <see cref="IPage.TdsResults"/> to the underlying
    /// <see cref="IExtendedDataProvider"/> instance which supports extended data.
    /// </summary>
    internal class PageTdsResultsWrapper : IClassificationResults
    {
        private readonly IPage _page;
        private readonly IExtendedDataProvider _extendedDataProvider;

        public PageTdsResultsWrapper(IPage page, IExtendedDataProvider extendedDataProvider)
        {
            // Both arguments must be non-null; otherwise ArgumentNullException is thrown before
            // any assignment.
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
                return "TdsResults"; 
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
                // ToList copies the results, so the returned list does not follow later page
                // changes.
                return _page.TdsResults.ToList();
            }
            set
            {
                // Hands the list to the page; the wrapper keeps no state of its own.
                _page.SetTdsResults(value);
            }
        }
    }
}

/*
 * Exposes a document's classification results as IClassificationResults, paired with an extended
 * data provider. Reads copy the document's results into a new list, and writes pass the given list
 * straight to the document.
 */
namespace Galtarix.CEBPM.DataLayer.Extensions.Imaging
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Api;
    using Convert;

    /// <summary>
    /// Wrapper that serializes <see cref="IDocument.ClassificationResults"/> to the underlying
    /// <see cref="IExtendedDataProvider"/> instance which supports extended data.
    /// </summary>
    internal class DocumentClassificationResultsWrapper : IClassificationResults
    {
        private readonly IDocument _document;
        private readonly IExtendedDataProvider _extendedDataProvider;

        public DocumentClassificationResultsWrapper(IDocument document, IExtendedDataProvider extendedDataProvider)
        {
            // Both arguments are required; a null one throws ArgumentNullException before any
            // field is set.
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            if (extendedDataProvider == null)
            {
                throw new ArgumentNullException("extendedDataProvider");
            }

            _document = document;
            _extendedDataProvider = extendedDataProvider;
        }

        public string Name
        {
            get
            {
                return "ClassificationResults";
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
                // ToList takes a snapshot, so later changes on the document do not show in a list
                // already returned.
                return _document.ClassificationResults.ToList();
            }
            set
            {
                // Replaces the document's results with the given list; the wrapper itself keeps no
                // copy.
                _document.SetClassificationResults(value);
            }
        }
    }
}

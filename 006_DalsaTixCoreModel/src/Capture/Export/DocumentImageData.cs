/*
 * Plain serializable holder for the options used when fetching a document's page images for a
 * connector; it only stores values and has no behaviour.
 */
using System;

namespace DalsaTix.Core.Model.Capture.Export
{
    [Serializable]
    public class DocumentImageData
    {
        /// <summary>
        /// Setting IncludeAnnotations to 0 matches the default for short, so a new instance has
        /// every number at 0 and every flag false.
        /// </summary>
        public DocumentImageData()
        {
            IncludeAnnotations = 0;
        }

        /// <summary>
        /// Defines the unique Id of the document to be processed by the connector.
        /// </summary>
        public string DocumentId { get; set; } 

        public bool TakePageImageFromRendition { get; set; }
        public short PageRenditionNumber { get; set; }
        public bool SkipFirstPage { get; set; }

       /// <summary>
       /// Assigns every property except SourceDocFileName, which stays null until it is set
       /// separately.
       /// </summary>
       public DocumentImageData(string documentId, bool takePageImageFromRendition, 
           short pageRenditionNumber, bool skipFirstPage, short includeAnnotations)
       {
           DocumentId = documentId;
           TakePageImageFromRendition = takePageImageFromRendition;
           PageRenditionNumber = pageRenditionNumber;
           SkipFirstPage = skipFirstPage;
           IncludeAnnotations = includeAnnotations;
       }

       public string SourceDocFileName { get; set; }
       public short IncludeAnnotations { get; set; }

   }
}

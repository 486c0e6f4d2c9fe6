using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// The PDF settings used to create a PDF from a document type
    /// </summary>
    [DataContract]
    public class DocumentTypePdfSettings
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DocumentTypePdfSettings()
        {
            // This type has no OnDeserializing callback, and the data contract serializer does not
            // call the constructor. On a deserialized instance, any text missing from the payload
            // is therefore null rather than empty.
            Initialize();
        }

        /// <summary>
        /// The Title of PDF
        /// </summary>
        [DataMember]
        public String Title { get; set; }

        /// <summary>
        /// If true then the first page of the PDF will not be printed
        /// </summary>
        [DataMember]
        public Boolean SkipFirstPage { get; set; }

        /// <summary>
        /// The title of the subject of the PDF
        /// </summary>
        [DataMember]
        public String Subject { get; set; }

        /// <summary>
        /// The Author of the PDF
        /// </summary>
        [DataMember]
        public String Author { get; set; }

        /// <summary>
        /// The Keywords of the PDF
        /// </summary>
        [DataMember]
        public String Keywords { get; set; }

        /// <summary>
        /// The title of the application that creates the PDF
        /// </summary>
        [DataMember]
        public String Application { get; set; }

        /// <summary>
        /// The title of the application that produces the PDF
        /// </summary>
        [DataMember]
        public String Producer { get; set; }

        /// <summary>
        /// Initializes the object fields
        /// </summary>
        private void Initialize()
        {
            // For instances built in code, every text property starts empty rather than null, and
            // SkipFirstPage starts false.
            Title = String.Empty;
            Producer = String.Empty;
            Keywords = String.Empty;
            Application = String.Empty;
            Author = String.Empty;
            Subject = String.Empty;
            SkipFirstPage = false;
        }
    }
}

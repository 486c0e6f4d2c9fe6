namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    /// <summary>
    /// A later version of <see cref="Agility.Sdk.Model.Capture.RuntimeField2"/> in the service contracts, with its members.
    /// </summary>
    [DataContract(Name = "RuntimeField3", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RuntimeField3 : Agility.Sdk.Model.Capture.RuntimeField2
    {
        /// <summary>
        /// Gets or sets the valid flag.
        /// </summary>
        [DataMember(Name = "Valid", Order = 1, IsRequired = false)]
        public bool Valid { get; set; }

        /// <summary>
        /// Gets or sets the error description.
        /// </summary>
        [DataMember(Name = "ErrorDescription", Order = 2, IsRequired = false)]
        public string ErrorDescription { get; set; }

        /// <summary>
        /// Gets or sets the verified flag.
        /// </summary>
        [DataMember(Name = "Verified", Order = 3, IsRequired = false)]
        public bool Verified { get; set; }

        /// <summary>
        /// Gets or sets the confidence.
        /// </summary>
        [DataMember(Name = "Confidence", Order = 4, IsRequired = false)]
        public double Confidence { get; set; }

        /// <summary>
        /// Gets or sets the extraction confident flag.
        /// </summary>
        [DataMember(Name = "ExtractionConfident", Order = 5, IsRequired = false)]
        public bool ExtractionConfident { get; set; }

        /// <summary>
        /// Gets or sets the left.
        /// </summary>
        [DataMember(Name = "Left", Order = 6, IsRequired = false)]
        public int Left { get; set; }

        /// <summary>
        /// Gets or sets the top.
        /// </summary>
        [DataMember(Name = "Top", Order = 7, IsRequired = false)]
        public int Top { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        [DataMember(Name = "Width", Order = 8, IsRequired = false)]
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        [DataMember(Name = "Height", Order = 9, IsRequired = false)]
        public int Height { get; set; }

        /// <summary>
        /// Gets or sets the page index.
        /// </summary>
        [DataMember(Name = "PageIndex", Order = 10, IsRequired = false)]
        public int PageIndex { get; set; }

        /// <summary>
        /// Gets or sets the document field alternatives.
        /// </summary>
        [DataMember(Name = "DocumentFieldAlternatives", Order = 11, IsRequired = false)]
        public Agility.Sdk.Model.Capture.FieldAlternative2Collection DocumentFieldAlternatives { get; set; }

        /// <summary>
        /// Gets or sets the table cells, with their extraction details.
        /// </summary>
        [DataMember(Name = "TableCells3", Order = 12, IsRequired = false)]
        public new Agility.Sdk.Model.Capture.RuntimeTableCell3Collection TableCells { get; set; }
    }
}

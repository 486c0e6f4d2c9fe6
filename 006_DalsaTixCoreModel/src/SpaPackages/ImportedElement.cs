using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SpaPackages
{
    /// <summary>
    ///  Imported Element
    /// </summary>
    [DataContract]
    public class ImportedElement
    {
        /// <summary>
        /// Gets or sets original Element Id
        /// </summary>
        [DataMember]
        public string OriginalElementId { get; set; }

        /// <summary>
        /// Gets or sets OriginalElementName
        /// </summary>
        [DataMember]
        public string OriginalElementName { get; set; }

        /// <summary>
        /// Gets or sets ExistingElementId
        /// </summary>
        [DataMember]
        public string ExistingElementId { get; set; }

        /// <summary>
        /// Gets or sets ExistingElementName
        /// </summary>
        [DataMember]
        public string ExistingElementName { get; set; }

        /// <summary>
        /// Gets or sets error info if any
        /// </summary>
        public string Error { get; set; }

        /// <summary>
        /// Gets or sets if element is valid to be imported
        /// </summary>
        [DataMember]
        public bool Valid { get; set; }

        /// <summary>
        /// Gets or sets Replace
        /// </summary>
        [DataMember]
        public bool Replace { get; set; }

    }
}

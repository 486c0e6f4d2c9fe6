namespace DalsaTix.Core.Model.Document
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Mail merge.
    /// </summary>
    [DataContract]
    public class DocumentTemplateInfo
    {
        #region Properties

        /// <summary>
        /// Gets or sets the template path.
        /// </summary>
        /// <value>
        /// The template path.
        /// </value>
        [DataMember]
        public string TemplatePath { get; set; }

        /// <summary>
        /// Gets or sets the template data.
        /// </summary>
        /// <value>
        /// The template data.
        /// </value>
        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Need to return byte[] for this property")]
        public byte[] TemplateData { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [load from store].
        /// </summary>
        /// <value>
        /// <c>true</c> if [load from store]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool LoadFromStore { get; set; }

        #endregion Properties
    }
}

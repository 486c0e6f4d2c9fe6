namespace DalsaTix.Core.Model.Document
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// FieldInfo
    /// </summary>
    [DataContract]
    public class FieldInfo
    {
        /// <summary>
        /// Gets or sets the FieldType
        /// </summary>
        [DataMember]
        public string FieldType { get; set; }

        /// <summary>
        /// Gets or sets the Switches
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "porting as it is")]
        public string[] Switches { get; set; }

        /// <summary>
        /// Gets or sets the Arguments
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "porting as it is")]
        public string[] Arguments { get; set; }
    }
}

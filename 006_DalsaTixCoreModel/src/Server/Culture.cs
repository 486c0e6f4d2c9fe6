namespace DalsaTix.Core.Model.Server
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a Culture
    /// </summary>
    [DataContract]
    public class Culture
    {
        /// <summary>
        /// Gets or sets the Name
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the DisplayName
        /// </summary>
        [DataMember]
        public string DisplayName { get; set; }
    }
}

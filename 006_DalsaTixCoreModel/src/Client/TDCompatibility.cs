namespace DalsaTix.Core.Model.Client
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Can be used to determine if Total Designer is compatible with TaldeRo.
    /// </summary>
    [DataContract]
    public class TDCompatibility
    {
        /// <summary>
        /// Gets or sets the minimum version of compatible Total Designer.
        /// </summary>
        [DataMember]
        public string MinimumTDVersion { get; set; }

        /// <summary>
        /// Gets or sets the current TaldeRo version.
        /// </summary>
        [DataMember]
        public string CurrentTAVersion { get; set; }
    }
}

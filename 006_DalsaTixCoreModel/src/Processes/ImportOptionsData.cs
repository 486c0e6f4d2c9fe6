using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Processes
{
    /// <summary>
    /// Represents the ImportOptions class.
    /// </summary>
    [DataContract]
    public class ImportOptionsData
    {
        /// <summary>
        /// Gets or sets a list of import option display data
        /// </summary>
        /// <value>The import options display data</value>
        [DataMember]
        public ImportOptionsDisplayDataCollection Maps { get; set; }

        /// <summary>
        /// Gets or sets the user import options (selected import option by the user)
        /// </summary>
        [DataMember]
        public string ImportOptions{ get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportOptionsData" /> class.
        /// </summary>
        public ImportOptionsData()
        {
        }
    }
}

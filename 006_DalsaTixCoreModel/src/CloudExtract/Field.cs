using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CloudExtract
{
    /// <summary>
    /// Field.
    /// </summary>
    [DataContract]
    public class Field
    {
        /// <summary>
        /// Name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// Table.
        /// </summary>
        [DataMember]
        public bool IsTable { get; set; }
        /// <summary>
        /// Columns.
        /// </summary>
        [DataMember]
        public StringCollection Columns { get; set; }
    }
}

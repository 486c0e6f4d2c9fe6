using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Navigation
{
    /// <summary>
    /// A parameter passed to the form a navigation node opens: its name and the value or
    /// variable it takes.
    /// </summary>
    [DataContract]
    public class ParamMapping
    {
        [DataMember]
        public string name { get; set; }

        [DataMember]
        public string value { get; set; }

        [DataMember]
        public string varname { get; set; }

        [DataMember]
        public string mappedvalue { get; set; }

        /// <summary>
        /// Gets or sets whether mappedvalue names a global (session) variable.
        /// </summary>
        [DataMember]
        public bool isGlobalVariable { get; set; }
    }

    [CollectionDataContract]
    public class ParamMappingCollection : BaseCollection<ParamMapping>
    {
    }
}

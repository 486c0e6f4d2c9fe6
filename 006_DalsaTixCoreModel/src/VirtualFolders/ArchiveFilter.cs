using System.Runtime.Serialization;
using DalsaTix.Core.Model;

namespace DalsaTix.Core.Model.VirtualFolders
{
    /// <summary>
    /// One condition in a field filter: a field name, an operator given as text, and a value.
    /// </summary>
    [DataContract]
    public class FieldFilterInfo
    {
        #region Fields API
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Operator { get; set; }
        /// <summary>
        /// Typed as object, so DataContract serialization has to know the runtime type of the
        /// value.
        /// </summary>
        [DataMember]
        public object Value { get; set; }

        /// <summary>
        /// The operator as an OperatorType, as the activity and work queue filters give it.
        /// </summary>
        [DataMember]
        public DalsaTix.Core.Model.Enumerations.OperatorType OperatorValue { get; set; }

        /// <summary>The name of the work queue field the filter applies to.</summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>Whether the filter is applied; unused filters are skipped.</summary>
        [DataMember]
        public bool IsFieldUsed { get; set; }
        
        #endregion
    }

    [CollectionDataContractAttribute]
    public class FieldFilterInfoCollection : BaseCollection<FieldFilterInfo>
    {

    }
}

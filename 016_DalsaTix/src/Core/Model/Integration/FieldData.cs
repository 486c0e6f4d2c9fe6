/*
 * Defines a data-contract record of three strings (a name, an id and extra information) and a list
 * type that serializes a sequence of these records as one collection contract.
 */
using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class FieldData
    {
        [DataMember]
        public string Name
        {
            get;
            set;
        }

        [DataMember]
        public string Id
        {
            get;
            set;
        }

        [DataMember]
        public string AdditionalInfo
        {
            get;
            set;
        }

    }

    [CollectionDataContract]
    public class FieldDataCollection: System.Collections.Generic.List<FieldData>
    {
        #region Constructor
        public FieldDataCollection() : base()
        {

        }
        #endregion
    }
}

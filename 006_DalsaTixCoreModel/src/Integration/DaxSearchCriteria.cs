using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    /// <summary>
    /// One condition of a Dynamics AX find query: a field, the AX query operator (0 equal,
    /// 1 not equal, 2 greater, 3 greater or equal, 4 less, 5 less or equal, 6 range) and its
    /// value, with Value2 as the upper bound of a range.
    /// </summary>
    [DataContract]
    public class DaxSearchCriteria
    {
        [DataMember]
        public string FieldName { get; set; }

        [DataMember]
        public int Operator { get; set; }

        [DataMember]
        public string Value1 { get; set; }

        [DataMember]
        public string Value2 { get; set; }
    }

    [CollectionDataContract]
    public class DaxSearchCriteriaCollection : BaseCollection<DaxSearchCriteria>
    {
    }

    /// <summary>
    /// One field and value of a Dynamics AX entity key.
    /// </summary>
    [DataContract]
    public class DaxEntityKeyPair
    {
        [DataMember]
        public string Field { get; set; }

        [DataMember]
        public string Value { get; set; }
    }

    /// <summary>
    /// The login of an integration site.
    /// </summary>
    public class IntegrationCredentials
    {
        public string UserName { get; set; }

        public string Password { get; set; }

        public string Domain { get; set; }

        public string Company { get; set; }
    }
}

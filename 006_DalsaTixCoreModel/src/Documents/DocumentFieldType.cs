using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Documents
{
    /// <summary>
    /// The kind of value a document field holds, as export connectors see it.
    /// </summary>
    [DataContract]
    public enum DocumentFieldType
    {
        [EnumMember]
        UndefinedField = 0,

        [EnumMember]
        TextField = 1,

        [EnumMember]
        NumberField = 2,

        [EnumMember]
        TimeStampField = 3,

        [EnumMember]
        BooleanField = 4
    }
}

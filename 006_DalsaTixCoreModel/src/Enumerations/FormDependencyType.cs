namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Kind of item a form depends on (FORM_REFERENCES REF_TYPE column).
    /// </summary>
    [DataContract]
    public enum FormDependencyType
    {
        [EnumMember]
        Form = 0,

        [EnumMember]
        WebService = 1,

        [EnumMember]
        DataModel = 2,
    }
}

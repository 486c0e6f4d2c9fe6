namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum LoadType
    {
        /// <summary>
        /// EntireForm is 0 and is the default load type.
        /// </summary>
        [EnumMember]
        EntireForm,
        [EnumMember]
        ContentOnly
    }
}

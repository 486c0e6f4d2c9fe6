namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Denotes different DAS object types
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DASObjectType
    {
        /// <summary>
        /// denotes table as dataobject
        /// </summary>
        [System.ComponentModel.Description("Table")]
        [System.Runtime.Serialization.EnumMember]
        Table,

        /// <summary>
        /// denotes view as dataobject
        /// </summary>
        [System.ComponentModel.Description("View")]
        [System.Runtime.Serialization.EnumMember]
        View,

        /// <summary>
        /// denotes stored procedure as dataobject
        /// </summary>
        [System.ComponentModel.Description("StoredProcedure")]
        [System.Runtime.Serialization.EnumMember]
        StoredProcedure,
        [System.Runtime.Serialization.EnumMember]
        Query,
    }
}

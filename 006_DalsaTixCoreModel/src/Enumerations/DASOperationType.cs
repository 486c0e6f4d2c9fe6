namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Denotes different operation types
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DASOperationType
    {
        /// <summary>
        /// denotes select operation
        /// </summary>
        [System.ComponentModel.Description("Select")]
        [System.Runtime.Serialization.EnumMember]
        Select,

        /// <summary>
        /// denotes insert operation
        /// </summary>
        [System.ComponentModel.Description("Insert")]
        [System.Runtime.Serialization.EnumMember]
        Insert,

        /// <summary>
        /// denotes update operation
        /// </summary>
        [System.ComponentModel.Description("Update")]
        [System.Runtime.Serialization.EnumMember]
        Update,

        /// <summary>
        /// denotes delete operation
        /// </summary>
        [System.ComponentModel.Description("Delete")]
        [System.Runtime.Serialization.EnumMember]
        Delete,

        /// <summary>
        /// denotes run store procedure operation
        /// </summary>
        [System.ComponentModel.Description("RunStoredProc")]
        [System.Runtime.Serialization.EnumMember]
        RunStoredProc,
    }
}

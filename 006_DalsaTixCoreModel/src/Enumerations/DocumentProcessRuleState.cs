namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Denotes the various document process rule
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DocumentProcessRuleState
    {
        /// <summary>
        /// Optional state
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Optional,

        /// <summary>
        /// Mandatory state
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Mandatory
    }
}

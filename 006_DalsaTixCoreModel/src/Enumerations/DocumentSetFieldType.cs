namespace DalsaTix.Core.Model.Enumerations
{
    using System;

    /// <summary>
    /// Denotes the various text types
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public enum DocumentSetFieldType
    {
        /// <summary>
        /// No text type
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        None = -1,

        /// <summary>
        /// String text type
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        String = 0,

        /// <summary>
        /// Bool text type
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Bool,

        /// <summary>
        /// Number text type
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Number,

        /// <summary>
        /// Date text type
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Date,
        [System.Runtime.Serialization.EnumMember]
        Boolean = Bool,
        [System.Runtime.Serialization.EnumMember]
        DateTime = Date,
        [System.Runtime.Serialization.EnumMember]
        Unknown = 4,
    }
}

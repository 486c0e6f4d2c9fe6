namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Denotes the themes available
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DesktopTheme
    {
        /// <summary>
        /// Denotes themes Classic
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Classic,

        /// <summary>
        /// Denotes themes Crisp
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Crisp,

        /// <summary>
        /// Denotes themes Crisp Touch
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        CrispTouch,

        /// <summary>
        /// Denotes themes Gray
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Gray,

        /// <summary>
        /// Denotes themes Neptune
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Neptune,

        /// <summary>
        /// Denotes themes Neptune Touch
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        NeptuneTouch,

        /// <summary>
        /// Denotes themes TaldeRoWorkspace
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        TaldeRoWorkspace,

        /// <summary>
        /// Denotes themes Triton
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Triton,

        /// <summary>
        /// Denotes themes Aria
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Aria,
        [System.Runtime.Serialization.EnumMember]
        Bootstrap = 9
    }
}

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Specify the type of Business process to deploy. Debug processes can be executed step-by-step within Integration Studio
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DeployMode
    {
        /// <summary>
        /// Specifies a standard production process
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Normal,

        /// <summary>
        /// Specifies a debug process that can be stepped within Integration Studio
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Debug,
        [System.Runtime.Serialization.EnumMember]
        Default = 2,
        [System.Runtime.Serialization.EnumMember]
        Preview = 3,
    }
}

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Denotes different directions of the input data
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DASParamDirection
    {
        /// <summary>
        /// denotes return value as input direction
        /// </summary>
        [System.ComponentModel.Description("ReturnValue")]
        [System.Runtime.Serialization.EnumMember]
        ReturnValue,

        /// <summary>
        /// denotes input as input direction
        /// </summary>
        [System.ComponentModel.Description("Input")]
        [System.Runtime.Serialization.EnumMember]
        Input,

        /// <summary>
        /// denotes output as input direction
        /// </summary>
        [System.ComponentModel.Description("Output")]
        [System.Runtime.Serialization.EnumMember]
        Output,

        /// <summary>
        /// denotes inputoutput as direction
        /// </summary>
        [System.ComponentModel.Description("InputOutput")]
        [System.Runtime.Serialization.EnumMember]
        InputOutput,
        // Members the repositories (017, 037, 054) name.
        [System.Runtime.Serialization.EnumMember]
        Default,
    }
}

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Source control communicator type
    /// </summary>
    [DataContract]
    public enum SourceControlCommunicatorType
    {
        /// <summary>
        /// Value representing GIT communicator type
        /// </summary>
        [EnumMember]
        GIT,
        [EnumMember]
        Files,
        [EnumMember]
        Git = GIT,
    }
}

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Xml Action.
    /// </summary>
    [DataContract]
    public enum XmlActionType
    {
        /// <summary>
        /// The add action.
        /// </summary>
        [EnumMember]
        AddAction,

        /// <summary>
        /// The delete action.
        /// </summary>
        [EnumMember]
        DeleteAction,

        /// <summary>
        /// The modify action.
        /// </summary>
        [EnumMember]
        ModifyAction
    }
}

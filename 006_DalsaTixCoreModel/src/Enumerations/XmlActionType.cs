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
        ModifyAction,

        /// <summary>
        /// The add action (the executor's name).
        /// </summary>
        [EnumMember]
        Add = AddAction,

        /// <summary>
        /// The delete action (the executor's name).
        /// </summary>
        [EnumMember]
        Delete = DeleteAction,

        /// <summary>
        /// The modify action (the executor's name).
        /// </summary>
        [EnumMember]
        Modify = ModifyAction
    }
}

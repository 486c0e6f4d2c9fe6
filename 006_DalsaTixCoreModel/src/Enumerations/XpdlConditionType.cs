namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the type of transition condition.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
    [DataContract]
    public enum XpdlConditionType
    {
        /// <summary>
        /// The condition is a custom condition being evaluated
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CONDITION", Justification = "Xpdl map has string in this way so can not change")]
        CONDITION,

        /// <summary>
        /// If all other conditions evaluate to false, then the default <c>OTHERWISE</c> condition should be used
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "OTHERWISE", Justification = "Xpdl map has string in this way so can not change")]
        OTHERWISE,

        /// <summary>
        /// An exception occurred, the action to be taken needs to be identified
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "EXCEPTION", Justification = "Xpdl map has string in this way so can not change")]
        EXCEPTION,

        /// <summary>
        /// An exception occurred and is uncaught
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "DEFAULTEXCEPTIONTYPE", Justification = "Xpdl map has string in this way so can not change")]
        DEFAULTEXCEPTIONTYPE,

        /// <summary>
        /// Used to represent no transition condition
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "NONE", Justification = "Xpdl map has string in this way so can not change")]
        NONE
    }
}

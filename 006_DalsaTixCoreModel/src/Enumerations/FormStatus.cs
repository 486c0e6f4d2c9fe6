/*
 * Declares the form status enum with two base states, Saved (0) and Released (1). Every other name
 * except Enabled is an alias of one of them, so it compares equal to that state.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Represents a form status.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum FormStatus
    {
        /// <summary>
        /// Saved.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Saved,
        /// <summary>
        /// Released.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Released,
        /// <summary>
        /// Active, Approved, Ready and Assigned all equal Released, so a comparison with Released
        /// also matches a value parsed from any of these names.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Active = Released,
        // Members the repositories (017, 037, 054) name.
        [System.Runtime.Serialization.EnumMember]
        Approved = Released,
        [System.Runtime.Serialization.EnumMember]
        Ready = Released,
        [System.Runtime.Serialization.EnumMember]
        Assigned = Released,
        /// <summary>
        /// CheckedOut through UnderConstruction all equal Saved (0).
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        CheckedOut = Saved,
        [System.Runtime.Serialization.EnumMember]
        Draft = Saved,
        [System.Runtime.Serialization.EnumMember]
        Editing = Saved,
        [System.Runtime.Serialization.EnumMember]
        New = Saved,
        [System.Runtime.Serialization.EnumMember]
        UnReleased = Saved,
        /// <summary>
        /// UnderConstruction is the last alias of Saved; Enabled below is 13, the only third
        /// distinct value.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        UnderConstruction = Saved,

        /// <summary>
        /// Enabled (name of the legacy form upgrade).
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Enabled = 13,
    }
}

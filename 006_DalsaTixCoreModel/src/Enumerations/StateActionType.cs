/*
 * Bit flags for state actions. Each named action is a distinct power of two, so actions combine
 * with |, e.g. Restart | Event is 5, and None (0) means no action.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    [Flags]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1714:StateActionType is singular, change it to plural form", Justification = "StateActionType is Singular")]
    public enum StateActionType
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        Restart = 1,
        [EnumMember]
        CreateJob = 2,
        [EnumMember]
        Event = 4,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        Abort = 8,
        /// <summary>
        /// Cancel is 16; a further action needs 32 to stay a separate bit.
        /// </summary>
        [EnumMember]
        Cancel = 16,
    }
}

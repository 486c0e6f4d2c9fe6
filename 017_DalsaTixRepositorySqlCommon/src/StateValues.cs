using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// State values stored in status columns that the repositories set directly.
    /// </summary>
    internal static class StateValues
    {
        /// <summary>
        /// The states that UpdateNotes may write to NOTE.STATUS; GetNotes reads them back as
        /// <see cref="NoteStatus"/>.
        /// </summary>
        internal enum NoteState : short
        {
            /// <summary>Delivered to the owner, not read yet.</summary>
            DEL = (short)NoteStatus.Unread,

            /// <summary>Read, so no longer shown among the unread notes.</summary>
            REM = (short)NoteStatus.Read,
        }
    }

    /// <summary>
    /// Functions of an alert definition criterion (ALERT_DEFINITION_DATA.FUNCTION), beside the
    /// aggregates of <see cref="FunctionType"/>.
    /// </summary>
    internal enum DataFunctions : short
    {
        /// <summary>
        /// The criterion compares against the current date rather than an aggregate; criteria of
        /// this function are read back as additional filter criteria.
        /// </summary>
        DateNow = (short)FunctionType.NotUsed,
    }

    /// <summary>
    /// Version kinds passed as the BUSINESS_PROCESS.STATUS filter of GetProcessMaxVersion (0 takes
    /// the highest version of any status).
    /// </summary>
    internal static class ProcessVersionType
    {
        /// <summary>The version a designer has checked out and is working on.</summary>
        internal const short PersonalCurrent = (short)ProcessStatusType.Checkout;
    }
}

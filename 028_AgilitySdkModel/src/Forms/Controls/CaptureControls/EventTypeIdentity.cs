/*
 * Declares an SDK enum whose members reuse the integer values of the core form event types.
 * Converting between the two enums is therefore a plain cast in either direction.
 */
namespace Agility.Sdk.Model.Forms.Controls.CaptureControls
{
    using FormEventType = DalsaTix.Core.Model.Enumerations.FormEventType;

    /// <summary>
    /// The events a capture control raises, as the event types its form events carry: each takes the
    /// core form event type of that event.
    /// </summary>
    public enum EventTypeIdentity
    {
        /// <summary>
        /// These values are taken from the core enum at compile time. Reordering the members here
        /// changes nothing, but if the core enum is renumbered, these values follow it on the next
        /// rebuild.
        /// </summary>
        ActivityMenuClicked = (int)FormEventType.ActivityMenuClicked,
        Changed = (int)FormEventType.Changed,
        Check = (int)FormEventType.Check,
        Clicked = (int)FormEventType.Clicked,
        Completed = (int)FormEventType.Completed,
        Completing = (int)FormEventType.Completing,
        ControlInitialization = (int)FormEventType.ControlInitialization,
        DocumentExportClicked = (int)FormEventType.DocumentExportClicked,
        DocumentRefreshed = (int)FormEventType.DocumentRefreshed,
        DocumentRetrieved = (int)FormEventType.DocumentRetrieved,
        DoubleClicked = (int)FormEventType.DoubleClicked,
        Entering = (int)FormEventType.Entering,
        FirstPage = (int)FormEventType.FirstPage,
        FormInitialization = (int)FormEventType.FormInitialization,
        GotFocus = (int)FormEventType.GotFocus,
        HotSpotClick = (int)FormEventType.HotSpotClick,
        LastPage = (int)FormEventType.LastPage,
        Leaving = (int)FormEventType.Leaving,
        Loading = (int)FormEventType.Loading,
        LostFocus = (int)FormEventType.LostFocus,
        MouseDown = (int)FormEventType.MouseDown,
        MouseEnter = (int)FormEventType.MouseEnter,
        MouseHover = (int)FormEventType.MouseHover,
        MouseLeave = (int)FormEventType.MouseLeave,
        MouseMove = (int)FormEventType.MouseMove,
        MouseUp = (int)FormEventType.MouseUp,
        MouseWheel = (int)FormEventType.MouseWheel,
        NextPage = (int)FormEventType.NextPage,
        PreClicked = (int)FormEventType.PreClicked,
        PreviousPage = (int)FormEventType.PreviousPage,
        SelectedThumbnailChanged = (int)FormEventType.SelectedThumbnailChanged,
        ValueChanged = (int)FormEventType.ValueChanged,
        /// <summary>
        /// A new member needs a core member to take its value from. Casting a number that has no
        /// named member here gives an unnamed enum value, not an error.
        /// </summary>
        Zoom = (int)FormEventType.Zoom
    }
}

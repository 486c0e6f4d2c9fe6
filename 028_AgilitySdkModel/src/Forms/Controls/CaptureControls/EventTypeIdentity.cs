namespace Agility.Sdk.Model.Forms.Controls.CaptureControls
{
    using FormEventType = DalsaTix.Core.Model.Enumerations.FormEventType;

    /// <summary>
    /// The events a capture control raises, as the event types its form events carry: an event the
    /// core form event types have takes the core value, the others follow the last core value.
    /// </summary>
    public enum EventTypeIdentity
    {
        ActivityMenuClicked = 270,
        Changed = 271,
        Check = 272,
        Clicked = (int)FormEventType.Clicked,
        Completed = 274,
        Completing = 275,
        ControlInitialization = 276,
        DocumentExportClicked = 277,
        DocumentRefreshed = 278,
        DocumentRetrieved = 279,
        DoubleClicked = 280,
        Entering = 281,
        FirstPage = 282,
        FormInitialization = 283,
        GotFocus = 284,
        HotSpotClick = 285,
        LastPage = 286,
        Leaving = 287,
        Loading = 288,
        LostFocus = (int)FormEventType.LostFocus,
        MouseDown = (int)FormEventType.MouseDown,
        MouseEnter = 290,
        MouseHover = 291,
        MouseLeave = 292,
        MouseMove = (int)FormEventType.MouseMove,
        MouseUp = (int)FormEventType.MouseUp,
        MouseWheel = 295,
        NextPage = 296,
        PreClicked = 297,
        PreviousPage = 298,
        SelectedThumbnailChanged = 299,
        ValueChanged = (int)FormEventType.ValueChanged,
        Zoom = 301
    }
}

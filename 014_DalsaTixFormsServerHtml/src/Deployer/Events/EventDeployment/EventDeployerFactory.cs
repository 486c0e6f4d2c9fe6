/*
 * Maps a form event type to a new EventDeployer subclass, which is the object that produces
 * client-side script for that event on one control. All four convenience overloads fill in missing
 * arguments with a null FormEvent, FormControlType.None or a false touch flag, and pass the call
 * on to the six-parameter overload. That overload holds the whole mapping in one switch. Each call
 * builds a fresh deployer from the control name, control id and form event, and only some
 * deployers also receive the control type or the touch flag. Event types with no case produce null
 * rather than an exception.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Forms;
using DalsaTix.FormsServer.Html.Forms.Deployer;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    /// <summary>
    /// Factor class for event deployers
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveComplexity", Justification = "Makes sense to implement in a single method.")]
    public static class EventDeployerFactory
    {
        /// <summary>
        /// Creates the event deployer.
        /// </summary>
        /// <param name="eventType">Type of the event.</param>
        /// <param name="controlName">Name of the control.</param>
        /// <param name="controlId">The control id.</param>
        /// <returns>The event deployer.</returns>
        public static EventDeployer CreateEventDeployer(FormEventType eventType, string controlName, string controlId)
        {
            // Resolves to the six-parameter overload with touchEnabled left at its default of
            // false, so this path never yields a touch variant. The deployer is built with a null
            // form event, and any deployer that takes a control type receives
            // FormControlType.None.
            return CreateEventDeployer(eventType, null, controlName, controlId, FormControlType.None);
        }

        /// <summary>
        /// Creates the event deployer.
        /// </summary>
        /// <param name="eventType">Type of the event.</param>
        /// <param name="controlName">Name of the control.</param>
        /// <param name="controlId">The control id.</param>
        /// <param name="controlType">Type of the control.</param>
        /// <param name="touchEnabled">true if touch events should be generated; false, otherwise.</param>
        /// <returns>The event deployer.</returns>
        public static EventDeployer CreateEventDeployer(FormEventType eventType, string controlName, string controlId, FormControlType controlType, bool touchEnabled)
        {
            // The deployer gets a null form event, but the caller's control type and touch flag
            // both flow through. For example, TextChanged with touchEnabled true yields
            // TouchTextChangedEventDeployer, and it receives the given control type.
            return CreateEventDeployer(eventType, null, controlName, controlId, controlType, touchEnabled);
        }

        /// <summary>
        /// Creates the event deployer.
        /// </summary>
        /// <param name="eventType">Type of the event.</param>
        /// <param name="formEvent">The form event.</param>
        /// <param name="controlName">Name of the control.</param>
        /// <param name="controlId">The control id.</param>
        /// <returns>The event deployer.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Makes sense to implement in a single method.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Makes sense to implement in a single method.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveComplexity", Justification = "Makes sense to implement in a single method.")]
        public static EventDeployer CreateEventDeployer(FormEventType eventType, FormEvent formEvent, string controlName, string controlId)
        {
            // Forwards with FormControlType.None and the default touchEnabled of false.
            // FieldConfirmedEventDeployer changes its output when the control type is Table, so a
            // deployer of that kind created from here always takes its non-table branch.
            return CreateEventDeployer(eventType, formEvent, controlName, controlId, FormControlType.None);
        }

        /// <summary>
        /// Creates the event deployer.
        /// </summary>
        /// <param name="eventType">Type of the event.</param>
        /// <param name="formEvent">The form event.</param>
        /// <param name="controlName">Name of the control.</param>
        /// <param name="controlId">The control id.</param>
        /// <param name="touchEnabled">true if touch events should be generated; false, otherwise.</param>
        /// <returns>The event deployer.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Makes sense to implement in a single method.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveComplexity", Justification = "Makes sense to implement in a single method.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Makes sense to implement in a single method.")]
        public static EventDeployer CreateEventDeployer(FormEventType eventType, FormEvent formEvent, string controlName, string controlId, bool touchEnabled)
        {
            // Keeps the caller's touch flag but fixes the control type to None. Touch-specific
            // classes can still be chosen, while deployers that depend on the control type see
            // None.
            return CreateEventDeployer(eventType, formEvent, controlName, controlId, FormControlType.None, touchEnabled);
        }

        /// <summary>
        /// Creates the event deployer.
        /// </summary>
        /// <param name="eventType">Type of the event.</param>
        /// <param name="formEvent">The form event.</param>
        /// <param name="controlName">Name of the control.</param>
        /// <param name="controlId">The control id.</param>
        /// <param name="controlType">Type of the control.</param>
        /// <param name="touchEnabled">indicates whether or not touch is enabled on the control</param>
        /// <returns>
        /// The event deployer.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Needed")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Makes sense to implement in a single method.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Makes sense to implement in a single method.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveComplexity", Justification = "Makes sense to implement in a single method.")]
        public static EventDeployer CreateEventDeployer(FormEventType eventType, FormEvent formEvent, string controlName, string controlId, FormControlType controlType, bool touchEnabled = false)
        {
            // Starts at null, and every case below, including default, assigns it before the
            // single return at the end.
            EventDeployer result = null;

            // This switch is the only place an event type is tied to a deployer class, and all
            // overloads end up here. A FormEventType value with no case makes every overload
            // return null for it. Case order does not matter because each case ends in break and
            // no two cases share a label.
            switch (eventType)
            {
                // The form-level load events from here to ProcessTabLoaded pass only the control
                // name, control id and form event, so the control type and touch flag are dropped
                // for them.
                case FormEventType.FormOnLoad:
                    result = new FormOnLoadEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.ScanFormLoaded:
                    result = new ScanFormLoadedEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.VerificationFormLoaded:
                    result = new VerificationFormLoadedEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.ValidationFormLoaded:
                    result = new ValidationFormLoadedEventDeployer(controlName, controlId, formEvent);
                    break;

                // PageIndexFormLoaded is served by ScanActivityFormLoadedEventDeployer. The class
                // name does not follow the event name, so searching for a deployer by event name
                // will miss this pairing.
                case FormEventType.PageIndexFormLoaded:
                    result = new ScanActivityFormLoadedEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.DocumentReviewFormLoaded:
                    result = new DocumentReviewFormLoadedEventDeployer(controlName, controlId, formEvent);
                    break;

                // ProcessTabLoaded maps to ProcessTabFormLoadEventDeployer. That is a separate
                // class from the OnTabLoadedEventDeployer pair used for TabPageLoad further down.
                case FormEventType.ProcessTabLoaded:
                    result = new ProcessTabFormLoadEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.FieldChanged:
                    // FieldChangedEventDeployer receives no control type. Its generated handler
                    // registers on the control variable for 'field_changed' and binds a method
                    // named after the control. For example, control name Amount gives
                    // onFieldChanged_Amount, and that method receives fieldCmp and evtObj.
                    result = new FieldChangedEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.IndexingFieldConfirmed:
                    // IndexingFieldConfirmed shares FieldConfirmedEventDeployer with
                    // TableCellConfirmEvent further down. The control type passed here decides
                    // whether that deployer takes its table branch.
                    result = new FieldConfirmedEventDeployer(controlName, controlId, formEvent, controlType);
                    break;

                case FormEventType.ForceFieldValid:
                    result = new FieldForcedValidEventDeployer(controlName, controlId, formEvent, controlType);
                    break;

                case FormEventType.ForceTableCellValid:
                    // ForceTableCellValid goes to TableForcedValidEventDeployer. That class is
                    // distinct from TableCellForcedValidEventDeployer, which serves
                    // TableCellForceValidEvent below, so the two event types are not
                    // interchangeable.
                    result = new TableForcedValidEventDeployer(controlName, controlId, formEvent, controlType);
                    break;

                case FormEventType.TextChanged:
                    // TextChanged is one of three event types, with SelectionChanged and
                    // TabPageLoad, where the touch flag chooses a different class instead of being
                    // passed to the constructor.
                    if (!touchEnabled)
                    {
                        result = new TextChangedEventDeployer(controlName, controlId, formEvent, controlType);
                    }
                    else
                    {
                        // The touch variant receives exactly the same arguments as the non-touch
                        // one, control type included, so swapping between them changes only the
                        // class.
                        result = new TouchTextChangedEventDeployer(controlName, controlId, formEvent, controlType);
                    }
                    break;

                case FormEventType.RadioButtonChanged:
                    result = new RadioButtonChangeEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.DateChanged:
                    result = new DateChangedEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.CheckChanged:
                    result = new CheckChangedEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.SelectionChanged:
                    // Unlike TextChanged, neither selection-changed variant receives the control
                    // type, whichever branch is taken.
                    if (!touchEnabled)
                    {
                        result = new SelectionChangedEventDeployer(controlName, controlId, formEvent);
                    }
                    else
                    {
                        result = new TouchSelectionChangedEventDeployer(controlName, controlId, formEvent);
                    }
                    break;

                case FormEventType.ComboBoxDropDown:
                    result = new ComboBoxDropDownDeployer(controlName, controlId, formEvent);
                    break;

                // Table cell combo boxes have their own drop-down deployer, distinct from the
                // plain ComboBoxDropDownDeployer above. Choosing between them depends on the event
                // type the caller passes, not on the control type.
                case FormEventType.TableCellComboBoxDropDown:
                    result = new TableCellComboBoxDropDownDeployer(controlName, controlId, formEvent);
                    break;

                // FieldValidate is the per-field validation deployer. FormValidate further down
                // has its own FormValidateEventDeployer.
                case FormEventType.FieldValidate:
                    result = new FieldValidateEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.LostFocus:
                    // LostFocus maps to FieldVerifiedEventDeployer and OnFocus to
                    // FieldUNVerifiedEventDeployer. The focus events are paired with classes named
                    // after verification state rather than focus.
                    result = new FieldVerifiedEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.OnFocus:
                    result = new FieldUNVerifiedEventDeployer(controlName, controlId, formEvent);
                    break;

                // ScanOnCreateNewJob and OnCreateNewJob are separate event types, each with its
                // own deployer class.
                case FormEventType.ScanOnCreateNewJob:
                    result = new ScanCreateNewJobEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.OnCreateNewJob:
                    result = new CreateNewJobEventDeployer(controlName, controlId, formEvent);
                    break;

                // ScanComplete uses ScanCompleteEventDeployer, while MFPScanComplete below uses
                // the differently named MFPScanCompletedEventDeployer.
                case FormEventType.ScanComplete:
                    result = new ScanCompleteEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.OnCompleted:
                    result = new OnCompletedEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.CloseActivity:
                    // CloseActivity is served by CaptureCancelActivityEventDeployer, so the
                    // deployer name speaks of cancelling where the event name speaks of closing.
                    result = new CaptureCancelActivityEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.CompleteActivity:
                    result = new CaptureCompleteActivityEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.MFPStartButtonPressed:
                    // The MFP button and scan events pass the touch flag into the constructor
                    // instead of switching class. What each deployer does with that flag is
                    // decided inside that class.
                    result = new MFPStartButtonPressedEventDeployer(controlName, controlId, formEvent, touchEnabled);
                    break;

                case FormEventType.MFPPauseButtonPressed:
                    result = new MFPPauseButtonPressedEventDeployer(controlName, controlId, formEvent, touchEnabled);
                    break;

                case FormEventType.MFPClearButtonPressed:
                    result = new MFPClearButtonPressedEventDeployer(controlName, controlId, formEvent, touchEnabled);
                    break;

                case FormEventType.MFPTipsButtonPressed:
                    result = new MFPTipsButtonPressedEventDeployer(controlName, controlId, formEvent, touchEnabled);
                    break;

                case FormEventType.MFPScanComplete:
                    result = new MFPScanCompletedEventDeployer(controlName, controlId, formEvent, touchEnabled);
                    break;

                case FormEventType.UploadComplete:
                    // UploadComplete sits among the MFP cases but takes no touch flag, unlike its
                    // neighbours.
                    result = new UploadCompleteEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.MFPScanFailed:
                    result = new MFPScanFailedEventDeployer(controlName, controlId, formEvent, touchEnabled);
                    break;

                case FormEventType.CompleteActivityAndTakeNext:
                    // CompleteActivityAndTakeNext has its own deployer, separate from
                    // CaptureCompleteActivityEventDeployer used for CompleteActivity.
                    result = new CaptureCompleteActivityAndTakeNextEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.SwapFrontBackSides:
                    result = new SwapFrontBackSidesEventDeployer(controlName, controlId, formEvent);
                    break;

                // The page and folder operations from here to MoveFolder take only name, id and
                // event. Their class names drop the word Selected, so DeleteSelectedPages maps to
                // DeletePagesEventDeployer and DeleteSelectedFolders to the singular
                // DeleteFolderEventDeployer.
                case FormEventType.DeleteSelectedPages:
                    result = new DeletePagesEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.RejectSelectedPages:
                    result = new RejectPagesEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.UnrejectSelectedPages:
                    result = new UnrejectPagesEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.RotateSelectedPages:
                    result = new RotatePagesEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.MoveSelectedPagesToFolder:
                    result = new MovePagesEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.AddPages:
                    result = new AddPagesEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.DeleteSelectedFolders:
                    result = new DeleteFolderEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.CreateFolder:
                    result = new CreateFolderEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.MoveFolder:
                    result = new MoveFolderEventDeployer(controlName, controlId, formEvent);
                    break;

                // DeleteDocument and DeleteDocuments map to two distinct classes, and so do
                // MergeDocument and MergeDocuments below. The singular and plural forms are not
                // aliases of each other.
                case FormEventType.DeleteDocument:
                    result = new DeleteDocumentEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.DeleteDocuments:
                    result = new DeleteDocumentsEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.RejectDocuments:
                    result = new RejectDocumentsEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.UnrejectDocuments:
                    result = new UnrejectDocumentsEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.MoveDocument:
                    result = new MoveDocumentEventDeployer(controlName, controlId, formEvent);
                    break;

                // The override and restore cases come in document and folder pairs, and each of
                // the four has its own class.
                case FormEventType.OverrideDocumentProblem:
                    result = new OverrideDocumentProblemEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.RestoreDocumentProblem:
                    result = new RestoreDocumentProblemEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.OverrideFolderProblem:
                    result = new OverrideFolderProblemEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.RestoreFolderProblem:
                    result = new RestoreFolderProblemEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.ChangeDocumentType:
                    result = new ChangeDocumentTypeEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.IndexingConfirmDocumentType:
                    // IndexingConfirmDocumentType uses ConfirmDocumentTypeEventDeployer, which
                    // drops the Indexing prefix.
                    result = new ConfirmDocumentTypeEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.MergeDocument:
                    result = new MergeDocumentEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.MergeDocuments:
                    result = new MergeDocumentsEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.SplitDocument:
                    result = new SplitDocumentEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.Save:
                    // The Save event is served by SaveFieldChangesEventDeployer.
                    result = new SaveFieldChangesEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.FormValidate:
                    result = new FormValidateEventDeployer(controlName, controlId, formEvent);
                    break;

                // AddRow, InsertRow, AddPopulatedRow and AddPopulatedRows each get their own
                // class, and none of them receives the control type.
                case FormEventType.AddRow:
                    result = new AddRowEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.InsertRow:
                    result = new InsertRowEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.AddPopulatedRow:
                    result = new AddPopulatedRowEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.AddPopulatedRows:
                    result = new AddPopulatedRowsEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.TableInterpolate:
                    // TableInterpolate maps to InterpolateEventDeployer, and DeleteRows maps below
                    // to the singular DeleteRowEventDeployer.
                    result = new InterpolateEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.DeleteRows:
                    result = new DeleteRowEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.RowSelected:
                    // RowSelected receives the control type but RowDeselected does not, so only
                    // the selection side can vary with the kind of control.
                    result = new RowSelectedEventDeployer(controlName, controlId, formEvent, controlType);
                    break;

                case FormEventType.RowDeselected:
                    result = new RowDeselectedEventDeployer(controlName, controlId, formEvent);
                    break;

                // DocumentSelected uses DocumentSelectedEventDeployer, which is distinct from
                // SelectDocumentEventDeployer used for the SelectDocument event further down.
                case FormEventType.DocumentSelected:
                    result = new DocumentSelectedEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.Clicked:
                    // Every pointer and touch event from Clicked through ItemTouchMove receives
                    // the control type. Callers using the overloads without a control type
                    // therefore hand these deployers FormControlType.None.
                    result = new ClickEventDeployer(controlName, controlId, formEvent, controlType);
                    break;

                case FormEventType.Tap:
                    result = new TapEventDeployer(controlName, controlId, formEvent, controlType);
                    break;

                case FormEventType.MouseDown:
                    result = new MouseDownEventDeployer(controlName, controlId, formEvent, controlType);
                    break;

                case FormEventType.MouseUp:
                    result = new MouseUpEventDeployer(controlName, controlId, formEvent, controlType);
                    break;

                case FormEventType.MouseMove:
                    result = new MouseMoveEventDeployer(controlName, controlId, formEvent, controlType);
                    break;

                case FormEventType.MouseOut:
                    result = new MouseOutEventDeployer(controlName, controlId, formEvent, controlType);
                    break;

                case FormEventType.MouseOver:
                    result = new MouseOverEventDeployer(controlName, controlId, formEvent, controlType);
                    break;

                case FormEventType.TouchStart:
                    // These touch deployers are chosen by event type alone, and touchEnabled plays
                    // no part. They are created even from overloads that force the flag to false.
                    result = new TouchStartEventDeployer(controlName, controlId, formEvent, controlType);
                    break;

                case FormEventType.TouchEnd:
                    result = new TouchEndEventDeployer(controlName, controlId, formEvent, controlType);
                    break;

                case FormEventType.TouchCancel:
                    result = new TouchCancelEventDeployer(controlName, controlId, formEvent, controlType);
                    break;

                case FormEventType.TouchLeave:
                    result = new TouchLeaveEventDeployer(controlName, controlId, formEvent, controlType);
                    break;

                case FormEventType.TouchMove:
                    result = new TouchMoveEventDeployer(controlName, controlId, formEvent, controlType);
                    break;

                case FormEventType.ItemTouchStart:
                    result = new ItemTouchStartEventDeployer(controlName, controlId, formEvent, controlType);
                    break;

                case FormEventType.ItemTouchEnd:
                    result = new ItemTouchEndEventDeployer(controlName, controlId, formEvent, controlType);
                    break;

                case FormEventType.ItemTouchMove:
                    result = new ItemTouchMoveEventDeployer(controlName, controlId, formEvent, controlType);
                    break;

                case FormEventType.TouchListSelectRow:
                    // TouchListSelectRow is the one touch-named case that receives no control
                    // type.
                    result = new TouchListSelectRowEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.OnLoad:
                    // OnLoad and OnUnload are control-level events that receive the control type.
                    // They are distinct from the FormOnLoad case at the top of the switch.
                    result = new OnLoadEventDeployer(controlName, controlId, formEvent, controlType);
                    break;

                case FormEventType.OnUnload:
                    result = new OnUnloadEventDeployer(controlName, controlId, formEvent, controlType);
                    break;

                case FormEventType.OnchangeEvent:
                    // OnchangeEvent has its own OnChangeEventDeployer, separate from the
                    // FieldChanged and TextChanged deployers.
                    result = new OnChangeEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.TabPageLoad:
                    // With touch disabled the plain tab deployer is used, and with it enabled the
                    // touch one. Neither receives the control type.
                    if (!touchEnabled)
                    {
                        result = new OnTabLoadedEventDeployer(controlName, controlId, formEvent);
                    }
                    else
                    {
                        result = new TouchOnTabLoadedEventDeployer(controlName, controlId, formEvent);
                    }
                    break;

                case FormEventType.BeforeRender:
                    // BeforeRender and AfterRender pass the touch flag into the constructor, like
                    // the MFP cases, instead of selecting a touch class.
                    result = new BeforeRenderEventDeployer(controlName, controlId, formEvent, touchEnabled);
                    break;

                case FormEventType.AfterRender:
                    result = new AfterRenderEventDeployer(controlName, controlId, formEvent, touchEnabled);
                    break;

                case FormEventType.SelectFolder:
                    result = new SelectFolderEventDeployer(controlName, controlId, formEvent);
                    break;
                
                case FormEventType.SelectDocument:
                    result = new SelectDocumentEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.TableCellForceValidEvent:
                    // TableCellForceValidEvent receives the control type and uses
                    // TableCellForcedValidEventDeployer, not the TableForcedValidEventDeployer
                    // chosen for ForceTableCellValid.
                    result = new TableCellForcedValidEventDeployer(controlName, controlId, formEvent, controlType);
                    break;

                case FormEventType.TableCellConfirmEvent:
                    // This case reuses FieldConfirmedEventDeployer. With controlType Table, that
                    // deployer returns empty suspend and resume layout code, and its success
                    // callback calls dotNetCallBack with an extra false argument. With any other
                    // type, such as None from the overloads that omit it, it uses the base layout
                    // code and the three-argument call.
                    result = new FieldConfirmedEventDeployer(controlName, controlId, formEvent, controlType);
                    break;

                case FormEventType.CaptureImage:
                    // The capture, processing, upload and barcode events pass only name, id and
                    // event.
                    result = new ImageCapturedEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.ImageProcessed:
                    result = new ImageProcessedEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.ImageUploaded:
                    result = new ImageUploadedEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.CaptureBarcode:
                    result = new BarcodeCapturedEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.WebCaptureDocumentSave:
                    // The web capture events from here to the end of the switch each map to a
                    // class of the same stem, and all take only name, id and event.
                    result = new WebCaptureDocumentSaveEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.WebCaptureIngestionStarted:
                    result = new WebCaptureIngestionStartedEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.WebCaptureIngestionCompleted:
                    result = new WebCaptureIngestionCompletedEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.WebCaptureDocumentChanged:
                    result = new WebCaptureDocumentChangedEventDeployer(controlName, controlId, formEvent);
                    break;

                case FormEventType.WebCapturePageIndexChanged:
                    result = new WebCapturePageIndexChangedEventDeployer(controlName, controlId, formEvent);
                    break;

                default:
                    // Any event type without a case falls here and the method returns null, so
                    // callers must check the result before use.
                    result = null;
                    break;
            }

            // The deployer is returned as constructed. It carries only what its constructor
            // received, and nothing is cached, so repeated calls produce separate instances.
            return result;
        }
    }
}

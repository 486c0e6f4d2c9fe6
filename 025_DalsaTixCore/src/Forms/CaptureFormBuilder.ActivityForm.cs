namespace DalsaTix.Core.Forms
{
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Variables;

    /// <summary>
    /// The parts every capture activity form shares.
    /// </summary>
    public partial class CaptureFormBuilder : FormBuilder
    {
        /// <summary>
        /// Readies the form of a capture activity: its column, its capture form variables and
        /// the activity variables the builders read. Returns the cell that holds the capture
        /// control.
        /// </summary>
        /// <param name="form">The capture activity form.</param>
        /// <param name="variables">The activity's input and output variables.</param>
        /// <returns>The cell of the capture control.</returns>
        protected Cell PrepareCaptureActivityForm(Form form, InputOutputVariables variables)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            this.Variables = variables ?? new InputOutputVariables();
            if (form.Columns.Count == 0)
            {
                this.AddFormColumn(form);
            }

            this.AddCaptureActivityFormVariables(form, false);
            return form.Columns[0].Rows[0].Cells[0];
        }

        /// <summary>
        /// Puts the capture control in its cell and wires the activity to it: opening takes the
        /// activity and loads its batch, completing unloads the batch, completes the activity
        /// and redirects, and cancelling cancels the batch and the activity and redirects. The
        /// control's own actions come from AddNewCaptureFormActions.
        /// </summary>
        /// <param name="form">The capture activity form.</param>
        /// <param name="cell">The cell of the capture control.</param>
        /// <param name="captureControl">The capture control.</param>
        /// <param name="process">The activity's process.</param>
        /// <param name="activityType">The kind of capture activity.</param>
        protected void AddCaptureActivityControl(Form form, Cell cell, FormControl captureControl, ProcessIdentity process, ThinClientActivityType activityType)
        {
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            CaptureActivityOutputVars outputVars = new CaptureActivityOutputVars { OutputVariables = this.Variables.OutputVariables };
            if (this.Variables.OutputVariables != null)
            {
                outputVars.OutputDocumentVariableId = this.GetDocumentVariableIdFromVariables(this.Variables.OutputVariables);
                outputVars.OutputFolderVariableId = this.GetFolderVariableIdFromVariables(this.Variables.OutputVariables);
            }

            if (form.GetFormControl(captureControl.Name) == null)
            {
                cell.CellControls.Add(captureControl);
            }

            this.AddNewCaptureFormActions(form);

            FormAction unloadBatchAction = this.CreateUnloadBatchAction(captureControl, activityType, ThinClientSessionState.Completed);
            FormAction[] openActions = { this.CreateTakePendingActivityAction(captureControl, this.Variables), this.CreateLoadBatchAction(captureControl, process, activityType, true, false) };
            FormAction[] completeActions = { unloadBatchAction, this.CreateActivityCompleteAction(captureControl, outputVars), this.CompleteActivityRedirectEvent() };
            FormAction[] completeAndNextActions = { unloadBatchAction, this.CreateActivityCompleteAndProgressAction(captureControl, outputVars) };
            FormAction[] cancelActions = { this.CreateCancelBatchAction(captureControl, ThinClientSessionState.Canceled), this.CreateCancelActivityAction(captureControl), this.CancelActivityRedirectEvent() };

            captureControl.ManageNewEvents();
            foreach (FormEvent formEvent in captureControl.FormControlEvents)
            {
                switch (formEvent.EventType)
                {
                    case FormEventType.OnCaptureOpenActivity:
                        this.AddEventActions(form, formEvent, openActions);
                        break;
                    case FormEventType.OnCaptureCompleteActivity:
                        this.AddEventActions(form, formEvent, completeActions);
                        break;
                    case FormEventType.OnCaptureCompleteAndTakeNextActivity:
                        this.AddEventActions(form, formEvent, completeAndNextActions);
                        break;
                    case FormEventType.OnCaptureCancelActivity:
                        this.AddEventActions(form, formEvent, cancelActions);
                        break;
                }
            }
        }

        /// <summary>
        /// Adds the actions to the form, replacing those of the same name, and runs them, in
        /// order, on the event.
        /// </summary>
        protected void AddEventActions(Form form, FormEvent formEvent, FormAction[] actions)
        {
            foreach (FormAction action in actions)
            {
                FormAction existing = form.GetFormAction(action.Identity.Name, action.Identity.ActionType);
                if (existing != null)
                {
                    form.Actions.Remove(existing);
                }

                form.Actions.Add(action);
                formEvent.Actions.AddOrReplace(formEvent, new FormActionSummary { Identity = action.Identity });
            }
        }
    }
}

/*
 * Builds new forms and the pieces that get attached to them: the default form itself, its column,
 * row and cell layout, event parameter members, .NET, scan and redirect actions, and variable
 * display data pulled from the core client service. CreateDefaultForm sets identity, size and
 * shared defaults for the chosen target device. AddColumn then calls AddRow, which calls AddCell,
 * so each new column starts with one row holding one cell. Helpers such as ResetControlId and the
 * chat and word cloud updaters apply a per-form step to the main form and then to its MobileForm
 * and TabletForm when those exist.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Web.Configuration;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Constants;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Forms
{
    public partial class FormBuilder
    {
        #region Methods

        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is needed for us")]
        [SuppressMessage("Microsoft.Globalization", "CA1305", Justification = "This is needed for us")]
        protected Member CreateEventMember(string variableId, VariableType variableType, string controlId, bool excludeDocumentOrFolderVariableValue = false)
        {
            // Folder, document and data object values are read from the form variable, not from the control.
            bool excludeValue = variableType == VariableType.Folder || variableType == VariableType.Document || variableType == VariableType.DataObject;
            Member dataObjectVariableMember = new Member();
            
            dataObjectVariableMember.MemberType = "Agility.Sdk.Model.Variables.InputVariable";
            Member idMember = new Member();
            idMember.Name = "Id";
            idMember.MemberType = "System.String";
            idMember.Value = variableId;
            idMember.Source = "inline";
            idMember.Selection = false;
            dataObjectVariableMember.SubMember.Add(idMember);

            if (!excludeDocumentOrFolderVariableValue)
            {
                Member valueMember = new Member();
                valueMember.Name = "Value";
                valueMember.Source = excludeValue ? "formvariable" : "form";
                valueMember.Field = controlId;
                // List controls override both the source and the field, so their value is looked
                // up by the variable id rather than by the control id.
                if (variableType == VariableType.ListControl)
                {
                    valueMember.Source = "formvariable";
                    valueMember.Field = variableId;
                }
                valueMember.MemberType = "System.Object";
                valueMember.Selection = false;
                dataObjectVariableMember.SubMember.Add(valueMember);
            }

            return dataObjectVariableMember;
        }

        /// <summary>
        /// Creates the empty InputVariables container. Its type is an array of the element type
        /// that CreateEventMember produces, and its SubMember collection starts empty so callers
        /// can append those members to it.
        /// </summary>
        protected Member CreateInputParametersMember()
        {
            Member inputVariable = new Member();
            inputVariable.Name = "InputVariables";
            inputVariable.MemberType = "Agility.Sdk.Model.Variables.InputVariable[]";
            inputVariable.Selection = false;
            inputVariable.Source = string.Empty;
            inputVariable.SubMember = new MemberCollection();
            return inputVariable;
        }

        /// <summary>
        /// Creates a nullable DateTime parameter member with no value and an empty source, so the
        /// start date is left unset unless a caller fills it.
        /// </summary>
        protected Member CreateStartDateMember()
        {
            Member startDate = new Member();
            startDate.Name = "StartDate";
            startDate.MemberType = "System.DateTime?";
            startDate.Selection = false;
            startDate.Source = string.Empty;
            return startDate;
        }

        /// <summary>
        /// Appends a new column to the form and resizes the existing columns to an equal share that
        /// counts the new column. It then calls AddRow, so the column is created with one row. Only
        /// the Default and Portrait targets change widths; any other target adds the column with
        /// full percentage width and the form's height.
        /// </summary>
        protected void AddColumn(Form form, FormTargetDevice target)
        {
            ArgumentValidator.ValidateForNotNull("form", form);

            FormColumn objColumn = new FormColumn();
            // DisplayIndex is the column count before the add, so columns are numbered 0, 1, 2 in
            // the order they are created.
            objColumn.DisplayIndex = form.Columns.Count;
            objColumn.Height = form.Height;
            objColumn.PercentageWidth = 100;
            objColumn.BackgroundColor = "Transparent";
            if (target == FormTargetDevice.Default)
            {
                // The first column takes the whole form: the fixed pixel width in fixed layout, or
                // the form's own percentage width in relative layout.
                if (form.Columns.Count == 0)
                {
                    if (form.FormLayout == FormLayout.FixedWidth)
                    {
                        objColumn.Width = form.Width;
                    }
                    else
                    {
                        objColumn.PercentageWidth = form.PercentageWidth;
                    }
                }
                else
                {
                    if (form.FormLayout == FormLayout.FixedWidth)
                    {
                        // Fixed layout splits the form width across the existing columns plus the
                        // new one. For example, a width of 1300 with two existing columns gives
                        // each 1300 / 3.
                        double columnWidth = (form.Width) / (form.Columns.Count + 1);
                        form.Columns.ForEach(x =>
                        {
                            x.Width = columnWidth;
                        });
                    }
                    else
                    {
                        // In relative layout the existing columns get PercentageWidth as an equal
                        // share of 100, so 1 existing column gives 100 / 2 = 50 percent.
                        double columnWidth = Math.Round(100.0 / (form.Columns.Count + 1));
                        form.Columns.ForEach(x =>
                        {
                            x.PercentageWidth = columnWidth;
                        });
                    }
                }
            }
            else if (target == FormTargetDevice.Portrait)
            {
                // Portrait widths subtract 4 from the form width. The percentage uses integer
                // division, so 2 existing columns plus the new one give 100 / 3 = 33 each.
                if (form.Columns.Count == 0)
                {
                    objColumn.PercentageWidth = 100;
                    objColumn.Width = form.Width - 4;
                }
                else
                {
                    double columnWidth = (form.Width - 4) / (form.Columns.Count + 1);
                    int percentageWidth = 100 / (form.Columns.Count + 1);
                    form.Columns.ForEach(x =>
                    {
                        x.Width = columnWidth;
                        x.PercentageWidth = percentageWidth;
                    });
                }

            }
			
            // The column is added to the form before AddRow so that the row is built against a
            // column that already belongs to the form.
            form.Columns.Add(objColumn);
            this.AddRow(objColumn, form, target, -1);
        }

        /// <summary>
        /// Creates a 25-high row that is 4 narrower than the column, then passes it to AddCell
        /// together with the form and target. An index of -1 appends the row; any other value
        /// inserts it at that position. DisplayIndex is taken from the row count before the new row
        /// is added.
        /// </summary>
        protected void AddRow(FormColumn column, Form form, FormTargetDevice target, int index)
        {
            ArgumentValidator.ValidateForNotNull("column", column);
            Row objRow = new Row();
            objRow.DisplayIndex = column.Rows.Count;
            objRow.Width = column.Width - 4;
            objRow.Height = 25;
            if (index == -1)
            {
                column.Rows.Add(objRow);
            }
            else
            {
                column.Rows.Insert(index, objRow);
            }

            this.AddCell(objRow, form, target);
        }

        /// <summary>
        /// Creates a new form with version 1 and status New. An empty or null identity id is
        /// replaced with a fresh GUID, and a supplied id is kept. Size depends on the target: Phone
        /// uses width 360, Portrait and MFP use 1024 by 545, and Default uses 1300 by 528. Phone,
        /// Portrait and MFP also get the touch defaults. The settings that follow the target
        /// branches apply to every target.
        /// </summary>
        protected Form CreateDefaultForm(FormIdentity formIdentity, FormType formType, FormTargetDevice target = FormTargetDevice.Default)
        {
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
            Form newForm = FormFactory.CreateForm(formType, formIdentity.Name, FormTargetDevice.Default); ;
            newForm.CreateEvents();
            // The id is written onto the new form's own FormIdentity. The caller's identity object
            // only supplies the name and the id.
            newForm.FormIdentity.Id = string.IsNullOrEmpty(formIdentity.Id) ? BinaryConverter.GenerateGuid() : formIdentity.Id;
            newForm.FormType = formType;

            if (newForm.FormIdentity.Name == null)
            {
                newForm.Title = newForm.FormIdentity.Name + " Title";
            }
            else
            {
                // When a name exists, the title is the name with characters that are illegal in
                // titles removed.
                newForm.Title = FormConstants.RemoveIllegalCharactersFromTitle(newForm.FormIdentity.Name);
            }

            newForm.FormIdentity.Version = 1;
            newForm.Status = FormStatus.New;
            newForm.UseHorizontalNavigation = null;
            newForm.UseVerticalNavigation = null;
            if (target == FormTargetDevice.Phone)
            {
                newForm.DesignWidth = newForm.Width = 360;
                this.SetDefaultTouchFormProperties(newForm);
            }
            else if (target == FormTargetDevice.Portrait || target == FormTargetDevice.MFP)
            {
                newForm.DesignWidth = newForm.Width = 1024;
                newForm.Height = 545;
                this.SetDefaultTouchFormProperties(newForm);
            }
            else if (target == FormTargetDevice.Default)
            {
                // In the Default branch the layout mode comes from the server settings, so fixed
                // or relative width follows the server configuration rather than the caller.
                newForm.FormLayout = DalsaTix.Core.Model.GlobalSettings.ServerSettings.ServerEntity.FormWidthMode;
                newForm.PercentageWidth = 100;
                newForm.Width = 1300;
                newForm.Height = 528;
                newForm.DesignWidth = 1300;
                newForm.TouchEnabled = false;
            }

            newForm.DesignHeight = 600;
            newForm.AssociatedLabelWidth = 150;
            newForm.UseHeader = null;
            newForm.Language = "en";
            newForm.CategoryId = "201F370CA5164F76ADDD8EEEFF666AF7";
            newForm.BackgroundColor = "#FFFFFFFF";
            newForm.InitializationVars = new InitializationVarsCollection();
            newForm.ApplySecurityToken = false;
            newForm.AllowByDefault = true;
            newForm.AllowAnyone = true;
            newForm.LastModifiedDateTime = DateTime.Now;

            // Only Portrait and Phone forms with a navigation view get toolbars; MFP forms never
            // get them here. Each form gets a top toolbar and a bottom toolbar, both disabled by
            // default. Each toolbar has its own title label with a fresh GUID, and the label is
            // tied to the new form's identity.
            if (newForm.NavigationView != null)
            {
                if (target == FormTargetDevice.Portrait || target == FormTargetDevice.Phone)
                {
                    newForm.NavigationView.ToolBars.Add(new TouchToolBar
                    {
                        Enabled = false,
                        DockLocation = ToolBarLocation.Top,
                        StyleSource = StyleSource.Server,
                        Height = CellHeight,
                        BackgroundColor = "#FF99bce8",
                        TitleLabel = new LabelControl
                        {
                            Id = BinaryConverter.GenerateGuid(),
                            ControlType = FormControlType.Label,
                            StyleSource = StyleSource.Server,
                            FormIdentity = newForm.FormIdentity,
                            Margin = new Margin(5),
                            Font = new FontInfo { Name = "Arial", Size = 11, Color = "#FF000000" },
                        }
                    });

                    newForm.NavigationView.ToolBars.Add(new TouchToolBar
                    {
                        Enabled = false,
                        DockLocation = ToolBarLocation.Bottom,
                        StyleSource = StyleSource.Server,
                        Height = CellHeight,
                        BackgroundColor = "#FF99bce8",
                        TitleLabel = new LabelControl
                        {
                            Id = BinaryConverter.GenerateGuid(),
                            ControlType = FormControlType.Label,
                            StyleSource = StyleSource.Server,
                            FormIdentity = newForm.FormIdentity,
                            Margin = new Margin(5),
                            Font = new FontInfo { Name = "Arial", Size = 11, Color = "#FF000000" },
                        }
                    });
                }
            }

            return newForm;
        }

        /// <summary>
        /// Creates a .NET code action with a fresh GUID that points at an SDK assembly loaded from
        /// a file path. It has one language entry whose id and language are both "Default".
        /// DupMethodNo is set to 1 and flagged as specified, so the value is actually written out.
        /// </summary>
        protected DotNetAction CreateDotNetAction()
        {
            DotNetAction codeAction = new DotNetAction();
            codeAction.Identity.Id = BinaryConverter.GenerateGuid();
            codeAction.Identity.ActionType = FormActionType.DotNet;
            codeAction.Method = new Method();
            codeAction.Method.AssemblyName = "TaldeRo.Sdk.dll";
            codeAction.Method.AssemblyLoadType = "File";
            codeAction.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            codeAction.Method.DupMethodNo = 1;
            codeAction.Method.DupMethodNoSpecified = true;
            codeAction.Languages = new EventLanguageCollection();
            EventLanguage languageCollection = new EventLanguage();
            languageCollection.Id = "Default";
            languageCollection.Language = "Default";
            codeAction.Languages.Add(languageCollection);
            codeAction.SingleActionBatch = false;
            codeAction.ReturnOutputsWithoutProcessing = false;
            return codeAction;
        }

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "This is Required")]
        protected MFPScanAction CreateMFPScanAction(FormIdentity formIdentity)
        {
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
            EventLanguage languageCollection = new EventLanguage();
            languageCollection.Id = "Default";
            languageCollection.Language = "Default";
            MFPScanAction scanAction = new MFPScanAction
            {
                Languages = new EventLanguageCollection()
            };
            scanAction.Languages.Add(languageCollection);
            scanAction.Identity.Id = BinaryConverter.GenerateGuid();
            scanAction.Identity.Name = "Scan";
            scanAction.Identity.ActionType = FormActionType.MFPScan;
            scanAction.FolderId = new MappedItem();
            scanAction.DocumentId = new MappedItem();
            scanAction.FolderId.Name = "FolderId";
            scanAction.FolderId.Source = ParameterSource.FormVariable;
            scanAction.DocumentId.Name = "DocumentId";
            scanAction.DocumentId.Source = ParameterSource.FormVariable;
            scanAction.ScanPreview = false;
            scanAction.CompleteOnServer = true;

            return scanAction;
        }

        /// <summary>
        /// Throws a user exception naming the process if the server repository reports the process
        /// as protected; otherwise it returns without effect. The check runs inside a required
        /// transaction, which is completed before the exception is thrown. The identity is passed
        /// by reference, so the repository can update it, including the name used in the message.
        /// </summary>
        protected void CheckWhetherProcessIsProtected(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            bool protection = false;
            using (var scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Required))
            {
                protection = RepositoryFactory.CreateServerRepository().CheckIfProcessProtected(ref processIdentity);
                scope.Complete();
            }
            if (protection)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.UserExceptionProtectedProcess, null, processIdentity.Name);
            }
        }

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "This is Required")]
        protected MFPScanSettingsAction CreateMFPScanSettingsAction()
        {
            EventLanguage languageCollection = new EventLanguage();
            languageCollection.Id = "Default";
            languageCollection.Language = "Default";
            MFPScanSettingsAction scanSettingsAction = new MFPScanSettingsAction
            {
                Languages = new EventLanguageCollection()
            };
            scanSettingsAction.Languages.Add(languageCollection);
            scanSettingsAction.Identity.Id = BinaryConverter.GenerateGuid();
            scanSettingsAction.Identity.Name = "ScanSettings";
            scanSettingsAction.Identity.ActionType = FormActionType.MFPScanSettings;
            return scanSettingsAction;
        }

        /// <summary>
        /// Runs the column-level ResetControlId over the main form, then over the mobile and tablet
        /// variants when present. Every variant is passed the main form's FormIdentity.
        /// </summary>
        protected void ResetControlId(Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);

            this.ResetControlId(form.Columns, form.FormIdentity, form);
            if (form.MobileForm != null)
            {
                this.ResetControlId(form.MobileForm.Columns, form.FormIdentity, form.MobileForm);
            }
            if (form.TabletForm != null)
            {
                this.ResetControlId(form.TabletForm.Columns, form.FormIdentity, form.TabletForm);
            }
        }

        /// <summary>
        /// Runs the job variable id through the data object field parser and returns the field name
        /// it yields. The underscore-separated name is also produced by the parser but is not
        /// returned.
        /// </summary>
        internal string GetDataObjectVariableName(string jobVariableId)
        {
            string dataObjectFieldName = jobVariableId;
            string underscoreSeparatedVariableName = string.Empty;
            DataObjectProcessor.ProcessPotentialField(ref dataObjectFieldName, ref underscoreSeparatedVariableName, VariableType.None);
            return dataObjectFieldName;
        }

        /// <summary>
        /// Builds a redirect named "redir" that goes back to the origin in the same window. It is
        /// added to the form only if the form has no redirect action with that name yet. The new
        /// object is returned either way, so on a repeat call the returned action is not the one
        /// held by the form.
        /// </summary>
        internal RedirectAction AddRedirectEvent(Form createNewJobForm, EventLanguage defaultLanguage)
        {
            RedirectAction redirect = new RedirectAction();
            redirect.Redirect = new Redirect();
            redirect.Redirect.Target = "SameWindow";
            redirect.Redirect.IsModalWindow = false;
            redirect.Identity.Id = BinaryConverter.GenerateGuid();
            redirect.Identity.Name = "redir";
            redirect.Identity.ActionType = FormActionType.Redirect;
            redirect.Redirect.RedirectType = "Origin";
            redirect.Languages = new EventLanguageCollection();
            redirect.Languages.Add(defaultLanguage);
            redirect.Redirect.IsModalWindow = false;
            if (createNewJobForm.GetFormAction("redir", FormActionType.Redirect) == null)
            {
                createNewJobForm.Actions.Add(redirect);
            }

            return redirect;
        }

        /// <summary>
        /// Same pattern as AddRedirectEvent, under the name "redirCancel" and without setting
        /// IsModalWindow. At most one such redirect is added per form through this method.
        /// </summary>
        internal RedirectAction AddRedirectCancelEvent(Form createNewJobForm, EventLanguage defaultLanguage)
        {
            RedirectAction redirect = new RedirectAction();
            redirect.Redirect = new Redirect();
            redirect.Redirect.Target = "SameWindow";
            redirect.Identity.Id = BinaryConverter.GenerateGuid();
            redirect.Identity.Name = "redirCancel";
            redirect.Identity.ActionType = FormActionType.Redirect;
            redirect.Redirect.RedirectType = "Origin";
            redirect.Languages = new EventLanguageCollection();
            redirect.Languages.Add(defaultLanguage);
            if (createNewJobForm.GetFormAction("redirCancel", FormActionType.Redirect) == null)
            {
                createNewJobForm.Actions.Add(redirect);
            }
            return redirect;
        }

        /// <summary>
        /// Opens a core client service channel for the duration of the calls. It first fetches the
        /// process's local and server data models, then asks the service to resolve the process
        /// variables' data object fields against those models. isFormGeneration is passed through
        /// unchanged to the second call.
        /// </summary>
        internal VariableSummaryCollection GetDataObjectVariableFields(Process process, bool isFormGeneration = false)
        {
            VariableSummaryCollection dataObjectVariables = null;
            Model.Server.DataModelCollection allDataModels = new Model.Server.DataModelCollection();
            using (CoreServiceChannelFactory<IClientService> channelFactory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
            {
                IClientService service = channelFactory.CreateChannel();
                allDataModels = service.GetLocalAndServerDataModels(process, null);
                dataObjectVariables = service.GetDataObjectFields(process.Variables, allDataModels, isFormGeneration);
            }
            return dataObjectVariables;
        }

        /// <summary>
        /// Copies display data from variable summaries onto the variables that will get controls,
        /// matching them by identity id. Nothing changes if either collection is null or empty, and
        /// variables with no matching summary are left as they are.
        /// </summary>
        internal void UpdateVariableFieldsAndAttributeTypes(VariableCollection variablesToGenerateControls, VariableSummaryCollection variables, bool isDataObjectField = false)
        {
            if (variablesToGenerateControls != null && variables != null && variablesToGenerateControls.Count > 0 && variables.Count > 0)
            {
                foreach (Variable variable in variablesToGenerateControls)
                {
                    VariableSummary existingVariable = variables.FirstOrDefault(item => item.Identity.Id == variable.Identity.Id);
                    if (existingVariable != null)
                    {
                        // The display name is the summary's DisplayName, or its Name when
                        // DisplayName is empty. Only the part after the last dot is kept, so
                        // "Customer.Address.City" becomes "City" and a name without dots is used
                        // whole.
                        int index = (string.IsNullOrEmpty(existingVariable.Identity.DisplayName) ? existingVariable.Identity.Name : existingVariable.Identity.DisplayName).LastIndexOf('.');
                        if (index != -1)
                        {
                            variable.Identity.DisplayName = (string.IsNullOrEmpty(existingVariable.Identity.DisplayName) ? existingVariable.Identity.Name : existingVariable.Identity.DisplayName).Remove(0, index + 1);
                        }
                        else
                        {
                            variable.Identity.DisplayName = string.IsNullOrEmpty(existingVariable.Identity.DisplayName) ? existingVariable.Identity.Name : existingVariable.Identity.DisplayName;
                        }
                        variable.VariableType = existingVariable.VariableType;
                        // The flag is only ever set to true here, never cleared, so a variable
                        // already marked as a data object field stays marked.
                        if (isDataObjectField)
                        {
                            variable.IsDataObjectField = true;
                        }
                        variable.VariableDisplayProperties = existingVariable.VariableDisplayProperties;
                    }
                }
            }
        }

        /// <summary>
        /// Turns every primary button that GetAllControlsOfForm returns into a normal button,
        /// setting its type to Default. The result is a form with no primary button until one is
        /// set again.
        /// </summary>
        public void UpdatePrimaryButtonControl(Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            foreach (FormControl control in form.GetAllControlsOfForm().Where(x => x.ControlType == FormControlType.Button))
            {
                ButtonControl button = new ButtonControl();
                button = (ButtonControl)control;
                if (button != null && button.IsPrimaryButton == true)
                {
                    button.IsPrimaryButton = false;
                    button.ButtonType = ButtonType.Default;
                }
            }
        }

        /// <summary>
        /// Applies UpdateGenerativeAIChatControl to the main form and then to the mobile and tablet
        /// variants when they exist.
        /// </summary>
        public void UpdateGenerativeAIChatControlsOfAllForms(Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);           

            this.UpdateGenerativeAIChatControl(form);
            if (form.MobileForm != null)
            {
                this.UpdateGenerativeAIChatControl(form.MobileForm);
            }
            if (form.TabletForm != null)
            {
                this.UpdateGenerativeAIChatControl(form.TabletForm);
            }
        }

        /// <summary>
        /// Applies UpdateWordCloudControl to the main form and then to the mobile and tablet
        /// variants when they exist.
        /// </summary>
        public void UpdateWordCloudChatControlsOfAllForms(Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);

            this.UpdateWordCloudControl(form);
            if (form.MobileForm != null)
            {
                this.UpdateWordCloudControl(form.MobileForm);
            }
            if (form.TabletForm != null)
            {
                this.UpdateWordCloudControl(form.TabletForm);
            }
        }

        #endregion
    }
}

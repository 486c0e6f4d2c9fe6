/*
 * Deploys small hand-built forms with the forms server's deployers and checks the generated client
 * script. The checks cover four things: control names and handlers appear in the script, quotes
 * and apostrophes in values and titles still leave a parsable script, an action naming a missing
 * control stops the deploy, and action names and decimal limits come out in a fixed form. FormWith
 * builds every form in the same shape. The first four tests call a deployer directly inside a
 * hosted ServerService with settings cached. The rest cache settings only while FormWith runs and
 * leave deployment to FormScriptTests.DeployedScript.
 */
using System.Globalization;
using System.Threading;
using DalsaTix.Common;
using DalsaTix.Common.Caching;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.CCM;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.FormsServer.Html.Forms;
using DalsaTix.FormsServer.Html.Header;
using Tests.Common;
using Xunit;

namespace Tests.FormsServerHtml
{
    public class FormDeployTests
    {
        /// <summary>
        /// Creates a form of the given type with a fixed id, one column K1, one row R1 and one cell
        /// C1. FormControlFactory creates each control against the form's identity, and the
        /// controls are added in the order passed. With no controls, the cell stays empty.
        /// </summary>
        private static Form FormWith(FormType type, params (string Name, FormControlType Type)[] controls)
        {
            Form form = FormFactory.CreateForm(type, "Orders");
            form.FormIdentity.Id = "5F0C2D7A9B";
            var cell = new Cell { Id = "C1" };
            foreach (var (name, controlType) in controls)
            {
                var control = FormControlFactory.CreateControl(form.FormIdentity, controlType);
                control.Name = name;
                cell.CellControls.Add(control);
            }

            var row = new Row { Id = "R1" };
            row.Cells.Add(cell);
            var column = new FormColumn { Id = "K1" };
            column.Rows.Add(row);
            form.Columns.Add(column);
            return form;
        }

        [Fact]
        public void AFormWithACaptureCheckBoxAndAWorkQueueIsDeployedWithBothAndItsHeaderGetsTheHeaderDeployer()
        {
            // The deployers read the session variables from the core server service.
            ServerSettingsCache.AddItem(new ServerSettings());
            // The using block keeps the ServerService host up for every deploy inside it.
            using (new CoreServiceListener().Host<IServerService>("ServerService"))
            {
                Form form = FormWith(FormType.SimpleForm, ("chkPaid", FormControlType.CaptureCheckBox), ("wqOrders", FormControlType.WorkQueue));
                // The deployer is chosen from the form's own type. The Template of ClientSideCode
                // is the generated script text, and both control names must appear in it.
                FormDeployerOutput output = FormDeployerFactory.CreateFormDeployer(form.FormType, form, null, FormTargetDevice.Desktop)
                    .Deploy("Orders", DeployMode.Default, new SessionVariableCollection(), false, false, new LocalisationStringsCollection());

                string code = output.ClientSideCode.Template;
                Assert.Contains("chkPaid", code);
                Assert.Contains("wqOrders", code);

                Form header = FormWith(FormType.HeaderForm, ("lblCompany", FormControlType.Label));
                // The form was created as a HeaderForm, but the factory is asked for
                // FormType.Header. Assert.IsType fails unless the result is exactly a
                // FormHeaderDeployer, whose Deploy overload takes fewer arguments than the form
                // deployer's.
                var headerDeployer = Assert.IsType<FormHeaderDeployer>(FormDeployerFactory.CreateFormDeployer(FormType.Header, header, null, FormTargetDevice.Desktop));
                var headerOutput = headerDeployer.Deploy("Header", DeployMode.Default, new SessionVariableCollection(), false, null);
                Assert.Contains("lblCompany", headerOutput.ClientSideCode.Template);
            }

            ServerSettingsCache.RemoveItem();
        }

        [Fact]
        public void ARadioButtonListsSelectionChangedEventIsDeployedWithTheRadioListHandler()
        {
            ServerSettingsCache.AddItem(new ServerSettings());
            using (new CoreServiceListener().Host<IServerService>("ServerService"))
            {
                // The radio button list's change handler is named after the control, so rblTerms
                // must give onRBListChanged_rblTerms.
                Form form = FormWith(FormType.SimpleForm, ("rblTerms", FormControlType.RadioButtonList));
                string code = FormDeployerFactory.CreateFormDeployer(form.FormType, form, null, FormTargetDevice.Desktop)
                    .Deploy("Orders", DeployMode.Default, new SessionVariableCollection(), false, false, new LocalisationStringsCollection()).ClientSideCode.Template;
                Assert.Contains("onRBListChanged_rblTerms", code);
            }

            ServerSettingsCache.RemoveItem();
        }

        [Fact]
        public void AQuoteInAChecklistValueIsEscapedAndAClassStyledButtonWithoutAFontIsDeployed()
        {
            ServerSettingsCache.AddItem(new ServerSettings());
            Form form = FormWith(FormType.SimpleForm, ("clTasks", FormControlType.Checklist), ("btnSave", FormControlType.Button));
            // Both controls sit in the single cell that FormWith creates, in the order they were
            // passed. Index 0 is therefore the checklist and index 1 the button.
            var controls = form.Columns[0].Rows[0].Cells[0].CellControls;
            ((ChecklistControl)controls[0]).ChecklistValue = "Mike's list";
            var button = (ButtonControl)controls[1];
            // A class-styled button with its font set to null is the case under test. The deploy
            // must still emit the button by name.
            button.StyleSource = StyleSource.Class;
            button.Font = null;

            using (new CoreServiceListener().Host<IServerService>("ServerService"))
            {
                string code = FormDeployerFactory.CreateFormDeployer(form.FormType, form, null, FormTargetDevice.Desktop)
                    .Deploy("Orders", DeployMode.Default, new SessionVariableCollection(), false, false, new LocalisationStringsCollection()).ClientSideCode.Template;
                // The verbatim string is the expected JavaScript literal: the apostrophe in the
                // checklist value must come out backslash-escaped inside single quotes.
                Assert.Contains(@"'Mike\'s list'", code);
                Assert.Contains("btnSave", code);
            }

            ServerSettingsCache.RemoveItem();
        }

        [Fact]
        public void AnActionNamingAControlTheFormLacksStopsTheDeployWithAMessageNamingTheActionAndTheControl()
        {
            ServerSettingsCache.AddItem(new ServerSettings());
            Form form = FormWith(FormType.SimpleForm, ("txtName", FormControlType.TextBox));
            // The action refers to lstGone, which FormWith never added, so the form holds only
            // txtName. ParameterSource.Form marks the reference as a control of this form.
            var action = new ClearSelectionAction { Controls = new ControlIdentityCollection { new ControlIdentity(null, "lstGone") { ControlType = ParameterSource.Form } } };
            action.Identity.Name = "ClearOrder";
            action.Identity.ActionType = FormActionType.ClearSelection;
            form.Actions.Add(action);

            using (new CoreServiceListener().Host<IServerService>("ServerService"))
            {
                // The deploy must fail with a UserException, and its message must carry both the
                // action's name and the missing control's name.
                var error = Assert.Throws<UserException>(() => FormDeployerFactory.CreateFormDeployer(form.FormType, form, null, FormTargetDevice.Desktop)
                    .Deploy("Orders", DeployMode.Default, new SessionVariableCollection(), false, false, new LocalisationStringsCollection()));
                Assert.Contains("ClearOrder", error.Message);
                Assert.Contains("lstGone", error.Message);
            }

            ServerSettingsCache.RemoveItem();
        }

        [Fact]
        public void QuotesAndBackslashesInADropDownsItemsAndASummarysTitleLeaveTheDeployedScriptValid()
        {
            ServerSettingsCache.AddItem(new ServerSettings());
            Form form = FormWith(FormType.SimpleForm, ("ddlAnswer", FormControlType.DropDownList), ("sumToday", FormControlType.Summary));
            // Settings stay cached only while FormWith creates the controls, and the deploy below
            // runs without this entry.
            ServerSettingsCache.RemoveItem();
            var answers = (DropDownListControl)form.GetFormControl("ddlAnswer");
            // The static data is replaced with an empty collection before the item containing an
            // apostrophe is added.
            answers.StaticData = new StaticDataItemCollection();
            answers.Items.Add("Don't know");
            ((SummaryControl)form.GetFormControl("sumToday")).TitleText = "Today's jobs";

            // DeployedScript checks that the script parses.
            Assert.Contains("ddlAnswer", FormScriptTests.DeployedScript(form, FormTargetDevice.Browser));
        }

        [Fact]
        public void AnApostropheInARadioButtonListsDefaultValueLeavesTheDeployedScriptValid()
        {
            ServerSettingsCache.AddItem(new ServerSettings());
            Form form = FormWith(FormType.SimpleForm, ("rblAnswer", FormControlType.RadioButtonList));
            // Only the default value carries the apostrophe. The control itself stays as the
            // factory made it.
            ServerSettingsCache.RemoveItem();
            ((RadioButtonListControl)form.GetFormControl("rblAnswer")).DefaultValue = "Don't know";

            // DeployedScript checks that the script parses.
            Assert.Contains("rblAnswer", FormScriptTests.DeployedScript(form, FormTargetDevice.Browser));
        }

        [Fact]
        public void ApostrophesInTheFormsTitleAndACollapsibleCellsTitleLeaveTheDeployedScriptValid()
        {
            ServerSettingsCache.AddItem(new ServerSettings());
            Form form = FormWith(FormType.SimpleForm, ("txtName", FormControlType.TextBox));
            ServerSettingsCache.RemoveItem();
            form.Title = "Today's orders";
            Cell cell = form.Columns[0].Rows[0].Cells[0];
            // The cell is made collapsible with its own title, so both the form title and the cell
            // title reach the script.
            cell.Collapsible = true;
            cell.Title = "Buyer's details";

            // DeployedScript checks that the script parses.
            Assert.Contains("txtName", FormScriptTests.DeployedScript(form, FormTargetDevice.Browser));
        }

        [Fact]
        public void AnActionWhoseNameHasASpaceIsCalledByTheNameItsFunctionIsDeclaredUnder()
        {
            ServerSettingsCache.AddItem(new ServerSettings());
            Form form = FormWith(FormType.SimpleForm, ("txtName", FormControlType.TextBox), ("btnSend", FormControlType.Button));
            ServerSettingsCache.RemoveItem();
            var action = new UpdateControlAction { Controls = new ControlIdentityCollection { new ControlIdentity(null, "txtName") { ControlType = ParameterSource.Form } } };
            action.Identity.Name = "Refresh name";
            action.Identity.ActionType = FormActionType.UpdateControlAction;
            form.Actions.Add(action);
            // The button's Clicked event refers to the action by its identity, so the deployed
            // click handler must call the action's function. The space in the action's name is
            // replaced to form a valid function name.
            form.GetFormControl("btnSend").FormControlEvents.Find(e => e.EventType == FormEventType.Clicked).Actions.Add(new FormActionSummary { Identity = action.Identity });

            // DeployedScript checks that the script parses; the function is declared as updateControlAction_Refresh_name.
            Assert.Contains("updateControlAction_Refresh_name();", FormScriptTests.DeployedScript(form, FormTargetDevice.Browser, true));
        }

        [Fact]
        public void ANumericTextBoxsLimitsAreWrittenWithAPointOnAServerWhoseCultureUsesADecimalComma()
        {
            ServerSettingsCache.AddItem(new ServerSettings());
            Form form = FormWith(FormType.SimpleForm, ("txtRate", FormControlType.TextBox));
            ServerSettingsCache.RemoveItem();
            var rate = (TextBoxControl)form.GetFormControl("txtRate");
            rate.FieldType = FieldTypesTextBox.Decimal;
            rate.MinValue = "0.5";
            rate.MaxValue = "99.5";
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE writes decimals with a comma, so culture-dependent formatting would turn 0.5
            // into 0,5 and break the call. The finally block restores the thread's culture so
            // later code on this thread is unaffected.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                string script = FormScriptTests.DeployedScript(form, FormTargetDevice.Browser, true);
                Assert.Contains(".setMinValue(0.5)", script);
                Assert.Contains(".setMaxValue(99.5)", script);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void AComposerControlReadsItsMappedSessionIdOnlyOnceTheFormsDataHasLoaded()
        {
            ServerSettingsCache.AddItem(new ServerSettings());
            Form form = FormWith(FormType.SimpleForm, ("txtSession", FormControlType.TextBox));
            ServerSettingsCache.RemoveItem();
            form.Columns[0].Rows[0].Cells[0].CellControls.Add(new CCMControl(form.FormIdentity)
            {
                Name = "ccmLetter",
                ServerIdentity = new IntegrationSiteIdentity(),
                DataBackboneProject = new CCMProjectIdentity(),
                Template = new CCMTemplateIdentity(),
                SessionId = new MappedItem("txtSession", ParameterSource.Form),
            });

            // DeployedScript checks that the script parses.
            string script = FormScriptTests.DeployedScript(form, FormTargetDevice.Browser, true);
            // Ordinal search for the point where the script registers its OnLoadCompleted handler.
            // It is -1 if that text is absent, which the next assertion rejects.
            int loaded = script.IndexOf("thisForm.on('OnLoadCompleted'", System.StringComparison.Ordinal);
            Assert.True(loaded >= 0);
            // The session id read must appear later in the script text than the handler's
            // registration. The whole script is the failure message, so a mismatch shows what was
            // emitted.
            Assert.True(script.IndexOf(".setSessionId(this.dataHelper.retrieveData('txtSession'", System.StringComparison.Ordinal) > loaded, script);
        }
    }
}

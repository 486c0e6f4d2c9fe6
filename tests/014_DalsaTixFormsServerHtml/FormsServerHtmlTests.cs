/*
 * Drives single HTML deployers of the forms server directly, with no services: the page markup
 * deployer, a control deployer, action deployers and the theme deployer. Each test builds a
 * minimal form with MakeForm, runs one deployer, and checks the generated template or code. The
 * action tests first load a template holding only their @…Events@ placeholder. Deploy then fills
 * that slot with the action's function, and DeployClientSideScript returns the code that calls it.
 */
using DalsaTix.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Controls;
using DalsaTix.FormsServer.Html.Deployer.Themes;
using DalsaTix.FormsServer.Html.Events;
using DalsaTix.FormsServer.Html.Forms;
using DalsaTix.FormsServer.Html.Forms.Deployer;
using Xunit;

namespace Tests.FormsServerHtml
{
    public class FormsServerHtmlTests
    {
        /// <summary>
        /// Each call returns a new form with fixed identity and version 1, so tests never share
        /// state.
        /// </summary>
        private static Form MakeForm()
        {
            return new Form
            {
                FormIdentity = new FormIdentity { Id = "5F0C2D7A9B", Name = "Orders", Version = 1 },
                FormType = FormType.SimpleForm
            };
        }

        [Fact]
        public void FormDefinitionIsRenderedToAnHtmlPageThatLoadsItsScripts()
        {
            var output = new FormDeployerOutput();

            new StandardFormHtmlMarkupDeployer(output).AddHtmlTemplate(FormTargetDevice.Desktop, MakeForm());

            string html = output.Markup.Markup;
            Assert.StartsWith("<!doctype html>", html.Trim());
            // The markup keeps its @Title@ and @DeployedFormName@ placeholders at this stage.
            Assert.Contains("<title>@Title@</title>", html);
            Assert.Contains("@DeployedFormName@.formjs", html);
            Assert.Contains("@DeployedFormName@.main.formjs", html);
        }

        [Fact]
        public void HiddenControlIsRenderedToItsScriptWithItsCommonSettings()
        {
            // The name has surrounding spaces and the id a hyphen, so both get normalised in the
            // variable name.
            var rule = new HorizontalRuleControl
            {
                Id = "a1-b2",
                Name = " Rule1 ",
                Visible = false,
                Enabled = true,
                Height = 2,
                Width = 300,
                Margin = new Margin(5),
                Style = "Default",
                StyleSource = StyleSource.Library,
                Color = "#FF112233"
            };

            FormControlDeployer deployer = FormControlDeployerFactory.CreateFormControlDeployer(0, FormControlType.HorizontalRule, rule, new FormActionCollection(), MakeForm(), null, FormTargetDevice.Desktop);
            FormControlDeployerOutput output = deployer.Deploy(FormTargetDevice.Desktop, false);

            // The variable name trims the name and drops the hyphen (" Rule1 " and "a1-b2" give
            // Rule1_a1b2). The create call keeps the raw name and prefixes the raw id with an
            // underscore.
            Assert.Contains("var Rule1_a1b2 = this.controlManager.createHorizontalRule(' Rule1 ', '_a1-b2')", output.ClientSideCode.Template);
            string code = output.ClientSideCode.Code;
            Assert.Contains("Rule1_a1b2.setHeight(2);", code);
            Assert.Contains("Rule1_a1b2.setWidth(300);", code);
            // Margin(5) gives the same value on all four sides.
            Assert.Contains("Rule1_a1b2.setMargin(5, 5, 5, 5);", code);
            Assert.Contains("Rule1_a1b2.setVisible(false);", code);
            // Visible = false yields both setVisible(false) and the isUserDefinedHidden flag.
            Assert.Contains("Rule1_a1b2.isUserDefinedHidden = true;", code);
            // Enabled = true emits no setDisabled call at all.
            Assert.DoesNotContain("setDisabled", code);
            // The eight-digit color loses its first two hex digits: #FF112233 becomes #112233.
            Assert.Contains("Rule1_a1b2.setColor('#112233');", code);
            // Item holds the control's script variable name.
            Assert.Equal("Rule1_a1b2", output.ClientSideCode.Item);
        }

        [Fact]
        public void ActionIsRenderedToItsFunctionAndTheCallOfIt()
        {
            var action = new CloseAction();
            action.Identity.Name = "CloseOrder";
            action.Identity.ActionType = FormActionType.Close;
            FormEventDeployer deployer = FormEventDeployerFactory.CreateFormEventDeployer(FormActionType.Close, action, null, MakeForm(), FormTargetDevice.Desktop, null);
            var form = new FormDeployerOutput();
            // The template holds only the slot that the close action's function is written into.
            form.ClientSideCode.LoadFromTemplate("@CloseEvents@");

            // Deploy must run first to write the function; DeployClientSideScript then returns
            // only the call to it.
            deployer.Deploy(form);
            FormEventDeployerOutput call = deployer.DeployClientSideScript(null);

            string function = form.ClientSideCode.Template;
            Assert.Contains("var closeEvent_CloseOrder = function ()", function);
            Assert.Contains("Forms.MessageHelper.DisplayAlert(Forms.Constants.PRODUCT_NAME, Ext.String.format(", function);
            // The @EXCEPTION@ placeholder in the alert text must be replaced.
            Assert.DoesNotContain("@EXCEPTION@", function);
            Assert.Contains("closeEvent_CloseOrder();", call.ClientSideCode.Code);
        }

        [Fact]
        public void AnActionWhoseNameHoldsASpaceIsCalledByTheNameItsFunctionIsDefinedWith()
        {
            // A single "fr" language adds a per-language call beside the default one.
            var action = new ClearAction { Controls = new ControlIdentityCollection(), Languages = new EventLanguageCollection { new EventLanguage { Id = "fr", Language = "fr" } } };
            action.Identity.Name = "Clear order";
            FormEventDeployer deployer = FormEventDeployerFactory.CreateFormEventDeployer(FormActionType.Clear, action, null, MakeForm(), FormTargetDevice.Desktop, null);
            var form = new FormDeployerOutput();
            form.ClientSideCode.LoadFromTemplate("@ClearEvents@");

            deployer.Deploy(form);
            string call = deployer.DeployClientSideScript(null).ClientSideCode.Code;

            // The space in "Clear order" becomes an underscore in the function name.
            Assert.Contains("var clearEvent_Clear_order = function ()", form.ClientSideCode.Template);
            Assert.Contains("clearEvent_Clear_order();", call);
            // The language call appends _fr_ to the same normalised name.
            Assert.Contains("clearEvent_Clear_order_fr_();", call);
        }

        [Fact]
        public void ACustomMenuTakesTheDeclarationsAfterAnAbsoluteUrlInItsStyleSheet()
        {
            // The colon inside the url(...) value must not end the parsing, so the color
            // declaration after it is still picked up.
            var styles = new ThemeDeployer(new Theme(), ".menu { background: url(http://host/a.png); color: navy; }").DeployDefaultMenu("menu", null, "7");
            // The declaration is taken with !important added, at index 1 of the item-text rules.
            Assert.Contains("color: navy !important;", styles.NoIconMenuItemTextCss[1]);
        }

        [Fact]
        public void ACustomMenuOfAThemeWithoutAStyleSheetStillGetsItsRules()
        {
            // With a null style sheet, the menu still gets its selector rules, keyed by the suffix
            // "7".
            var styles = new ThemeDeployer(new Theme(), null).DeployDefaultMenu("menu", "menu", "7");
            Assert.Equal(".x-menu.kta-menu-body_7 .x-menu-body", styles.KtaMenuBodyCss[0]);
            // The link item-text rules hold two entries even without a style sheet.
            Assert.Equal(2, styles.NoIconMenuItemLinkItemTextCss.Count);
        }

        [Fact]
        public void AFormVariableWhoseDefaultHoldsABraceIsResetToIt()
        {
            Form form = MakeForm();
            // The default value holds braces, which must survive as a literal.
            form.FormVariables.Add(new FormVariable { Identity = new FormVariableIdentity { Name = "Note" }, VariableType = "String", Value = "{none}" });
            var action = new ResetFormVariableAction { Controls = new ControlIdentityCollection { new ControlIdentity { ControlName = "Note" } } };
            action.Identity.Name = "Reset";
            var output = new FormDeployerOutput();
            output.ClientSideCode.LoadFromTemplate("@ResetFormVariableEvents@");

            FormEventDeployerFactory.CreateFormEventDeployer(FormActionType.ResetFormVariables, action, null, form, FormTargetDevice.Desktop, null).Deploy(output);

            // The braces reach the setData call unchanged, inside single quotes.
            Assert.Contains("setData('Note',Forms.Constants.TYPE.FORM_VARIABLE.value,'{none}')", output.ClientSideCode.Template);
        }
    }
}

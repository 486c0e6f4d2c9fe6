/*
 * Builds the client-side panel definition for one form row and merges in the output of a deployer
 * for each of the row's cells. The constructor wraps every cell of the row in a FormCellDeployer
 * and records whether any cell is collapsible. Deploy first fills the row's own output through
 * three overridable steps. It then deploys each cell in order and folds the combined cell results
 * into that output. Subclasses can change the template or the cell deployer type by overriding
 * DeployClientSideCode and replacing Cells.
 */
using System;
using System.Linq;

using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Server;
using DalsaTix.Common;
using DalsaTix.Core.Model.Enumerations;

using Agility.Common.Validation;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Forms.Deployer
{
    public class FormRowDeployer
    {
        readonly string RowJS =
            "\t\t\t\t\t\t\t { " + Environment.NewLine +
            "\t\t\t\t\t\t\t\t xtype: 'panel', " + Environment.NewLine +
            "\t\t\t\t\t\t\t\t border: 0, " + Environment.NewLine +
            "\t\t\t\t\t\t\t\t style: 'background-color:transparent;', " + Environment.NewLine +
            "@Width@" +
            "\t\t\t\t\t\t\t\t layout: 'column', " + Environment.NewLine +
            "\t\t\t\t\t\t\t\t items: [ " + Environment.NewLine +
            "@Cells@ " + Environment.NewLine +
            "\t\t\t\t\t\t\t\t ] " + Environment.NewLine +
            "\t\t\t\t\t\t\t } " + Environment.NewLine;

        public FormRowDeployer(Row row, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
        {
            // Only row is checked here; form is stored as given and is read later in Deploy for
            // its layout.
            ArgumentValidator.ValidateForNotNull("row", row);
            this.Row = row;   
            this.form = form;
            this.Cells = new FormCellDeployerCollection();
            // A row with null Cells leaves an empty collection rather than null, so the loop in
            // Deploy runs zero times.
            if (row.Cells != null)
            {
                foreach (Cell cell in row.Cells)
                {
                    if (cell.Collapsible)
                    {
                        // The flag is set once and never reset, so a single collapsible cell is
                        // enough to add 30 to the row height in DeployClientSideCode.
                        hasCollapsibleCell = true;
                    }
                    this.Cells.Add(new FormCellDeployer(cell, events, form, theme, formTargetDevice));
                }

            }
        }

        public FormCellDeployerCollection Cells { get; set; }
        protected Row Row { get; set; }
        /// <summary>
        /// This field is private to this class, so a subclass that declares its own field with the
        /// same name does not see it.
        /// </summary>
        bool hasCollapsibleCell = false;
        Form form;

        public virtual FormRowDeployerOutput Deploy(string folder, DeployMode deployMode, SessionVariableCollection sessionVariables, bool isDefaultSite, LocalisationStringsCollection localisationStringsCollection, FormTargetDevice formTargetDevice, bool runtimeAssemblyOnly)
        {
            FormRowDeployerOutput output = new FormRowDeployerOutput();
           // The row-level steps run before the cells, so the row template is loaded into
           // output.ClientSideCode before any cell results are appended.
           DeployHtmlMarkup(output, deployMode, sessionVariables);
            DeployClientSideCode(output, deployMode, sessionVariables);

            DeployServerSideCode(output, deployMode, sessionVariables);

            var formOutput = new FormDeployerOutput();

            // Cells is a settable property, hence the null check even though the constructor
            // always assigns it.
            if(this.Cells != null)
            {
                foreach (FormCellDeployer cell in this.Cells)
                {
                    FormCellDeployerOutput formCellDeployerOutput = cell.Deploy(folder, deployMode, sessionVariables, isDefaultSite, localisationStringsCollection, formTargetDevice, runtimeAssemblyOnly);
                    // Each cell's markup, template, variables, code, initialization, main code and
                    // server code are concatenated in cell order into one intermediate output.
                    formOutput.Markup.Append(formCellDeployerOutput.Markup.Markup);
                    formOutput.ClientSideCode.AddToTemplate(formCellDeployerOutput.ClientSideCode.Template);
                    formOutput.ClientSideCode.AddToVariable(formCellDeployerOutput.ClientSideCode.Variable);
                    formOutput.ClientSideCode.AppendToCode(formCellDeployerOutput.ClientSideCode.Code);
                    formOutput.ClientSideCode.AppendToInitialize(formCellDeployerOutput.ClientSideCode.Initialization);
                    formOutput.ClientSideMainCode.AppendToCode(formCellDeployerOutput.ClientSideMainCode.Code);
                    formOutput.ServerSideCode.Code.Append(formCellDeployerOutput.ServerSideCode.Code);
                }
            }

            output.AddFormCellsOutput(formOutput);
            // Traditional layout gets a width of 0 and any other layout gets 100.
            output.AddPercentageWidth(form.FormLayout == FormLayout.Traditional ? 0 : 100);
            // The aggregated cell variables, code and initialization are also copied onto the
            // row's own client and server code, not only handed over through AddFormCellsOutput.
            output.ClientSideCode.AddToVariable(formOutput.ClientSideCode.Variable);
            output.ClientSideCode.AppendToCode(formOutput.ClientSideCode.Code);
            output.ClientSideMainCode.AppendToCode(formOutput.ClientSideMainCode.Code);
            output.ClientSideCode.AppendToInitialize(formOutput.ClientSideCode.Initialization);
            output.ServerSideCode.Append(formOutput.ServerSideCode.Code.ToString());            
            return output;
        }

        /// <summary>
        /// This is a hook for subclasses; the base only validates its argument and adds no markup.
        /// </summary>
        protected virtual void DeployHtmlMarkup(FormRowDeployerOutput formRowDeployerOutput, DeployMode deployMode, SessionVariableCollection sessionVariables)
        {
            ArgumentValidator.ValidateForNotNull("formRowDeployerOutput", formRowDeployerOutput);
        }

        protected virtual void DeployClientSideCode(FormRowDeployerOutput formRowDeployerOutput, DeployMode deployMode, SessionVariableCollection sessionVariables)
        {
            ArgumentValidator.ValidateForNotNull("formRowDeployerOutput", formRowDeployerOutput);
            formRowDeployerOutput.ClientSideCode.LoadFromTemplate(RowJS);
            // The value is the row height plus 30 when any cell is collapsible, formatted with the
            // invariant culture; for example, height 200 with a collapsible cell gives "230".
            formRowDeployerOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Height@", (Row.Height + (hasCollapsibleCell ? 30 : 0)).ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// This is a hook for subclasses; the base adds no server-side code.
        /// </summary>
        protected virtual void DeployServerSideCode(FormRowDeployerOutput formRowDeployerOutput, DeployMode deployMode, SessionVariableCollection sessionVariables)
        {
            ArgumentValidator.ValidateForNotNull("formRowDeployerOutput", formRowDeployerOutput);
        }
    }
}

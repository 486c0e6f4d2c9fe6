/*
 * Deploys a form row for touch targets, keeping the base Deploy pipeline but swapping in an
 * hbox-layout panel template and TouchFormCellDeployer instances for the cells. Its constructor
 * runs after the base constructor and replaces the cell collection that the base built.
 */
using System;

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
    public class TouchFormRowDeployer : FormRowDeployer
    {
        /// <summary>
        /// This field hides the base class's private flag: the base constructor sets that one, this
        /// constructor sets this one, and only this one is read by the override below.
        /// </summary>
        bool hasCollapsibleCell = false;

        /// <summary>
        /// The panel shape matches the base template, but an hbox layout with autoSize takes the
        /// place of the column layout.
        /// </summary>
        readonly string RowMobileJS =
            "\t\t\t\t\t\t\t { " + Environment.NewLine +
            "\t\t\t\t\t\t\t\t xtype: 'panel', " + Environment.NewLine +
            "\t\t\t\t\t\t\t\t border: 0, " + Environment.NewLine +
            "\t\t\t\t\t\t\t\t style: 'background-color:transparent;', " + Environment.NewLine +
            "@Width@" +
            "\t\t\t\t\t\t\t\t layout: { " + Environment.NewLine +
            "\t\t\t\t\t\t\t\t\t type: 'hbox', " + Environment.NewLine +
            "\t\t\t\t\t\t\t\t\t autoSize: true " + Environment.NewLine +
            "\t\t\t\t\t\t\t\t }, " + Environment.NewLine +
            "\t\t\t\t\t\t\t\t items: [ " + Environment.NewLine +
            "@Cells@ " + Environment.NewLine +
            "\t\t\t\t\t\t\t\t ] " + Environment.NewLine +
            "\t\t\t\t\t\t\t } " + Environment.NewLine;

        public TouchFormRowDeployer(Row row, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(row, events, form, theme, formTargetDevice)
        {
            // By this point the base constructor has already validated row and built
            // FormCellDeployer instances, which the steps below discard and rebuild.
            ArgumentValidator.ValidateForNotNull("row", row);
            this.Row = row;            
            // A fresh collection keeps the base-built cell deployers from being deployed alongside
            // the touch ones.
            this.Cells = new FormCellDeployerCollection();
            if (row.Cells != null)
            {

                foreach (Cell cell in row.Cells)
                {
                    if (cell.Collapsible)
                    {
                        hasCollapsibleCell = true;
                    }
                    this.Cells.Add(new TouchFormCellDeployer(cell, events, form, theme, formTargetDevice));
                }
            }
        }

        /// <summary>
        /// Only the template is overridden; the base Deploy still handles the cells, the width and
        /// the merging.
        /// </summary>
        protected override void DeployClientSideCode(FormRowDeployerOutput formRowDeployerOutput, DeployMode deployMode, SessionVariableCollection sessionVariables)
        {
            ArgumentValidator.ValidateForNotNull("formRowDeployerOutput", formRowDeployerOutput);
            formRowDeployerOutput.ClientSideCode.LoadFromTemplate(RowMobileJS);
            // The height rule matches the base but uses this class's own collapsible flag; for
            // example, height 150 with no collapsible cell stays "150".
            formRowDeployerOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Height@", (Row.Height + (hasCollapsibleCell ? 30 : 0)).ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}

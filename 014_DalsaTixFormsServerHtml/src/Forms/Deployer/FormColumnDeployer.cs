#region using

using System;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using System.Globalization;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using Agility.Common.Validation;
#endregion

namespace DalsaTix.FormsServer.Html.Forms.Deployer
{
    /// <summary>
    /// This class implements the FormColumnDeployer
    /// </summary>
    /// <remarks></remarks>
    public class FormColumnDeployer
    {
        #region Private Members

        private readonly string ColumnJS =
            "						 { " + Environment.NewLine +
        "							 xtype: 'panel', " + Environment.NewLine +
        "							 border: 0, " + Environment.NewLine +
        "							 layout: { " + Environment.NewLine +
        "								 autoSize: true, " + Environment.NewLine +
        "								 type: 'vbox' " + Environment.NewLine +
        "							 }, " + Environment.NewLine +
        "							 @Width@, " + Environment.NewLine +
        "							 style: 'background-color:transparent;', " + Environment.NewLine +
        "							 items: [ " + Environment.NewLine +
        "@Rows@ " + Environment.NewLine +
        "							 ] " + Environment.NewLine +
        "						 }";

        private Form form;

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FormColumnDeployer" /> class.
        /// </summary>
        /// <param name="column">The column that this control is deploying</param>
        /// <param name="events">The events definition.</param>
        /// <param name="form">The form.</param>
        /// <param name="theme">The theme.</param>
        /// <param name="formTargetDevice">The target form.</param>
        public FormColumnDeployer(FormColumn column, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
        {
            ArgumentValidator.ValidateForNotNull("column", column);

            // Rows is public and settable; subclasses replace it after this constructor has run.
            Column = column;
            this.form = form;
            Rows = new FormRowDeployerCollection();

            // Create a row deployer for each row of the column
            if (column.Rows != null)
            {
                foreach (var row in column.Rows)
                {
                    Rows.Add(new FormRowDeployer(row, events, form, theme, formTargetDevice));
                }
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the rows.
        /// </summary>
        /// <value>The rows.</value>
        public FormRowDeployerCollection Rows { get; set; }
        protected DalsaTix.Core.Model.Forms.FormColumn Column { get; set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// Deploys this Column.
        /// </summary>
        /// <param name="folder">The folder to place deployed left over content in and associate relative links with.</param>
        /// <param name="deployMode">The deploy mode.</param>
        /// <param name="sessionVariables">The session variables</param>
        /// <param name="isDefaultSite">is this the default site?</param>
        /// <param name="localisationStringsCollection">The localisation strings collection.</param>
        /// <param name="formTargetDevice">the device this form is deployed for</param>
        /// <returns>The deployer output</returns>
        /// <remarks></remarks>
        public virtual FormColumnDeployerOutput Deploy(string folder, DeployMode deployMode, SessionVariableCollection sessionVariables,
            bool isDefaultSite, LocalisationStringsCollection localisationStringsCollection, FormTargetDevice formTargetDevice, bool runtimeAssemblyOnly)
        {
            var formColumnDeployerOutput = new FormColumnDeployerOutput();

            // Markup, client and server steps run before the rows are deployed, so the column
            // template is already loaded when the row output is merged in.
            DeployHtmlMarkup(formColumnDeployerOutput, deployMode, sessionVariables);

            DeployClientSideCode(formColumnDeployerOutput, deployMode, sessionVariables);

            DeployServerSideCode(formColumnDeployerOutput, deployMode, sessionVariables);

            // Deploy the form rows
            var formRowsOutput = new FormDeployerOutput();

            // Rows can be set to null through the public setter, so it is checked here.
            if (Rows != null)
            {
                foreach (FormRowDeployer formRowDeployer in Rows)
                {
                    // get the outputs from the control deployers
                    var deployerOutput = formRowDeployer.Deploy(folder, deployMode, sessionVariables,
                        isDefaultSite, localisationStringsCollection, formTargetDevice, runtimeAssemblyOnly);
                    formRowsOutput.Markup.Append(deployerOutput.Markup.Markup);

                    // Row templates and variables are gathered separately from the column's, then
                    // the variables are appended to the column below.
                    formRowsOutput.ClientSideCode.AddToTemplate(deployerOutput.ClientSideCode.Template);
                    formRowsOutput.ClientSideCode.AddToVariable(deployerOutput.ClientSideCode.Variable);
                    formRowsOutput.ClientSideCode.AppendToCode(deployerOutput.ClientSideCode.Code);
                    formRowsOutput.ClientSideCode.AppendToInitialize(deployerOutput.ClientSideCode.Initialization);
                    formRowsOutput.ClientSideMainCode.AppendToCode(deployerOutput.ClientSideMainCode.Code);

                    formRowsOutput.ServerSideCode.Code.Append(deployerOutput.ServerSideCode.Code);
                }
            }
            // append the form rows code to this columns output
            formColumnDeployerOutput.AddFormRowsOutput(formRowsOutput);

            // append the form row client variable to the table generated by the column deployer
            formColumnDeployerOutput.ClientSideCode.AddToVariable(formRowsOutput.ClientSideCode.Variable);
            formColumnDeployerOutput.ClientSideCode.AppendToCode(formRowsOutput.ClientSideCode.Code);
            formColumnDeployerOutput.ClientSideMainCode.AppendToCode(formRowsOutput.ClientSideMainCode.Code);
            formColumnDeployerOutput.ClientSideCode.AppendToInitialize(formRowsOutput.ClientSideCode.Initialization);
            formColumnDeployerOutput.ServerSideCode.Append(formRowsOutput.ServerSideCode.Code.ToString());
            return formColumnDeployerOutput;
        }

        /// <summary>
        /// Deploys the HTML markup.
        /// </summary>
        protected virtual void DeployHtmlMarkup(FormColumnDeployerOutput formColumnDeployerOutput, DeployMode deployMode, SessionVariableCollection sessionVariables)
        {
            ArgumentValidator.ValidateForNotNull("formColumnDeployerOutput", formColumnDeployerOutput);
        }

        protected virtual void DeployClientSideCode(FormColumnDeployerOutput formColumnDeployerOutput, DeployMode deployMode, SessionVariableCollection sessionVariables)
        {
            ArgumentValidator.ValidateForNotNull("formColumnDeployerOutput", formColumnDeployerOutput);

            //generate column
            formColumnDeployerOutput.ClientSideCode.LoadFromTemplate(this.ColumnJS);
            // The template has no @ColumnHeight@ placeholder, so this replacement has no visible
            // effect.
            formColumnDeployerOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ColumnHeight@", Column.Height.ToString(CultureInfo.InvariantCulture));

            string size;
            // Absolute layouts use a pixel number, for example 200 gives "width: 200", while other
            // layouts use a quoted percentage, for example 50 gives "width: '50%'".
            if (form.FormLayout == FormLayout.Absolute)
            {
                size = string.Format(CultureInfo.InvariantCulture, "width: {0}" + Environment.NewLine, Column.Width.ToString(CultureInfo.InvariantCulture));
                formColumnDeployerOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Width@", size);
            }
            else
            {
                size = string.Format(CultureInfo.InvariantCulture, "width: '{0}%'", Column.PercentageWidth.ToString(CultureInfo.InvariantCulture));
                formColumnDeployerOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Width@", size);
            }
        }

        protected virtual void DeployServerSideCode(FormColumnDeployerOutput formColumnDeployerOutput, DeployMode deployMode, SessionVariableCollection sessionVariables)
        {
            ArgumentValidator.ValidateForNotNull("formColumnDeployerOutput", formColumnDeployerOutput);
        }
        #endregion
    }
}

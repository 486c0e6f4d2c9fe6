#region using

using DalsaTix.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.FormsServer.Html.Controls;
using DalsaTix.FormsServer.Html.Controls.MobileControls;
using Agility.Common.Validation;

#endregion using

namespace DalsaTix.FormsServer.Html.Forms.Deployer
{
    public class TouchFormColumnDeployer : FormColumnDeployer
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="TouchFormColumnDeployer" /> class.
        /// </summary>
        /// <param name="column">The column that this control is deploying</param>
        /// <param name="events">The events definition.</param>
        /// <param name="form">The form.</param>
        /// <param name="theme">The theme.</param>
        /// <param name="formTargetDevice">The target device.</param>
        public TouchFormColumnDeployer(FormColumn column, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(column, events, form, theme, formTargetDevice)
        {
            ArgumentValidator.ValidateForNotNull("column", column);

            // The base constructor already filled Rows with standard row deployers; they are
            // discarded and replaced by touch row deployers here.
            this.Rows = new FormRowDeployerCollection();

            // Create a touch row deployer for each row of the column
            if (column.Rows != null)
            {
                foreach (Row row in column.Rows)
                {
                    this.Rows.Add(new TouchFormRowDeployer(row, events, form, theme, formTargetDevice));
                }
            }
        }
        #endregion
    }
}

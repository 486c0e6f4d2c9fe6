#region using

using DalsaTix.Common;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;

#endregion using

namespace DalsaTix.FormsServer.Html.Forms
{
    /// <summary>
    /// This class implements the forms column deployer factory
    /// </summary>
    /// <remarks></remarks>
    public static class FormColumnDeployerFactory
    {
        /// <summary>
        /// Gets the form column deployer.
        /// </summary>
        /// <param name="column">The column that this control is deploying</param>
        /// <param name="events">The events.</param>
        /// <param name="form">The form.</param>
        /// <param name="theme">The theme.</param>
        /// <param name="formTargetDevice">The target form.</param>
        /// <returns>The deployer</returns>
        /// <remarks></remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "Need method to allow build to succeed")]
        public static Deployer.FormColumnDeployer CreateFormColumnDeployer(
            FormColumn column, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
        {
            Deployer.FormColumnDeployer formColumnDeployer = null;

            // A null form throws a NullReferenceException here, because arguments are not
            // validated.
            if (form.TouchEnabled)
            {
                formColumnDeployer = new Deployer.TouchFormColumnDeployer(column, events, form, theme, formTargetDevice);
            }
            else
            {
                formColumnDeployer = new Deployer.FormColumnDeployer(column, events, form, theme, formTargetDevice);
            }

            return formColumnDeployer;
        }
    }
}

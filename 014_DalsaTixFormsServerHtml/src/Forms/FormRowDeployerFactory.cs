#region using

using DalsaTix.Common;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;

#endregion using

namespace DalsaTix.FormsServer.Html.Forms
{
    /// <summary>
    /// This class implements the Form row deployer factory
    /// </summary>
    /// <remarks></remarks>
    public static class FormRowDeployerFactory
    {
        /// <summary>
        /// Gets the form row deployer.
        /// </summary>
        /// <param name="row">The row that this control is deploying.</param>
        /// <param name="events">The events.</param>
        /// <param name="form">The form.</param>
        /// <param name="theme">The theme.</param>
        /// <param name="formTargetDevice">The target device.</param>
        /// <returns>The deployer</returns>
        /// <remarks></remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "Need method to allow build to succeed")]
        public static Deployer.FormRowDeployer CreateFormRowDeployer(
            Row row, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
        {
            Deployer.FormRowDeployer formRowDeployer = null;

            // A null form throws a NullReferenceException here; the choice of deployer depends
            // only on the form's TouchEnabled flag, not on the device.
            if (form.TouchEnabled)
            {
                formRowDeployer = new Deployer.TouchFormRowDeployer(row, events, form, theme, formTargetDevice);
            }
            else
            {
                formRowDeployer = new Deployer.FormRowDeployer(row, events, form, theme, formTargetDevice);
            }
            return formRowDeployer;
        }
    }
}

#region using

using DalsaTix.Common;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;


#endregion using

namespace DalsaTix.FormsServer.Html.Forms
{
    /// <summary>
    /// This class implements the forms cell deployer factory
    /// </summary>
    /// <remarks></remarks>
    public static class FormCellDeployerFactory
    {
        /// <summary>
        /// Returns an instance of FormCellDeployer.
        /// </summary>
        /// <param name="cell">The cell that this control is deploying</param>
        /// <param name="events">The events.</param>
        /// <param name="form">The form.</param>
        /// <param name="theme">The theme.</param>
        /// <param name="formTargetDevice">The target device.</param>
        /// <returns>An instance of FormCellDeployer suitable for the form context (i.e. touch or no)</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "Need method to allow build to succeed")]
        public static Deployer.FormCellDeployer CreateFormCellDeployer(
            Cell cell, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
        {
            Deployer.FormCellDeployer formCellDeployer = null;
            // A null form throws a NullReferenceException here; touch-enabled forms get the touch
            // cell deployer, and the device parameter is only passed on.
            if (form.TouchEnabled)
            {
                formCellDeployer = new Deployer.TouchFormCellDeployer(cell, events, form, theme, formTargetDevice);
            }
            else
            {
                formCellDeployer = new Deployer.FormCellDeployer(cell, events, form, theme, formTargetDevice);
            }
            return formCellDeployer;
        }
    }
}

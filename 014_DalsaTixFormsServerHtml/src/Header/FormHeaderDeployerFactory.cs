/*
 * Chooses the header deployer for a form model: the touch variant when TouchEnabled is true, the
 * standard one otherwise.
 */
using System.Diagnostics.CodeAnalysis;

using DalsaTix.Common;
using DalsaTix.Core.Model.Forms;

namespace DalsaTix.FormsServer.Html.Header
{
    public static class FormHeaderDeployerFactory
    {
        [SuppressMessage(
            "Microsoft.Design",
            "CA1062:Validate Arguments Of Public Methods",
            Justification = "Need method to allow build to succeed")]
        public static FormHeaderDeployer CreateFormHeaderDeployer(
            Core.Model.Forms.Form formHeader,
            Core.Model.Forms.Theme theme,
            FormTargetDevice formTargetDevice)
        {
            FormHeaderDeployer formHeaderDeployer = null;

            // formHeader is read without a check, so a null model throws NullReferenceException
            // here before either constructor's validation is reached.
            if (formHeader.TouchEnabled)
            {
                formHeaderDeployer = new TouchFormHeaderDeployer(formHeader, theme, formTargetDevice);
            }
            else
            {
                formHeaderDeployer = new FormHeaderDeployer(formHeader, theme, formTargetDevice);
            }

            return formHeaderDeployer;
        }
    }
}

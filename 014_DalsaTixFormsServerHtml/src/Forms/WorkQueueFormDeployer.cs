/*
 * Wraps FormDeployer with no behaviour of its own: construction stores the form, theme and target
 * device through the base, and Deploy simply returns the base result.
 */
using System.Web;
using System.Xml.Schema;

using DalsaTix.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.FormsServer.Html.Forms.Deployer;

namespace DalsaTix.FormsServer.Html.Forms
{
    public class WorkQueueFormDeployer : FormDeployer
    {
        public WorkQueueFormDeployer(Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(form, theme, formTargetDevice) { }

        /// <summary>
        /// The override only calls the base with identical arguments, so any failure or output
        /// comes directly from FormDeployer.Deploy.
        /// </summary>
        public override FormDeployerOutput Deploy(string folder, DeployMode deployMode, SessionVariableCollection sessionVariables, bool isDefaultSite, LocalisationStringsCollection localisationStringsCollection)
        {
            return base.Deploy(folder, deployMode, sessionVariables, isDefaultSite, localisationStringsCollection);
        }
    }
}

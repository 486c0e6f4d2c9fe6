/*
 * Typed collection of FormEventDeployer items that takes all its behavior from BaseCollection and
 * adds only a parameterless constructor.
 */
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.FormsServer.Html.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events
{
    public class FormEventDeployerCollection : BaseCollection<FormEventDeployer>
    {
        public FormEventDeployerCollection()
        {
        }
    }
}

using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Forms;

namespace DalsaTix.FormsServer.Html.Events
{
    public abstract class FormEventDeployer
    {
        protected FormEventDeployer(FormAction formEvent, FormControl formControl)
        {
            FormEvent = formEvent;
            FormControl = formControl;
        }

        protected FormAction FormEvent { get; private set; }

        protected FormControl FormControl { get; private set; }

        public virtual FormEventDeployerOutput Deploy(FormDeployerOutput output)
        {
            return new FormEventDeployerOutput();
        }

        public abstract FormEventDeployerOutput DeployClientSideScript(FormDeployerOutput output);

        protected virtual void DeployServerSideCode(FormEventDeployerOutput eventDeployerOutput)
        {
        }
    }
}

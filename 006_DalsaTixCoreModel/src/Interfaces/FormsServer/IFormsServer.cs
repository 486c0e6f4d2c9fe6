/*
 * Builds a form output from a runtime form identity, a target device, an existing form and deploy
 * options.
 */
using DalsaTix.Common;
using DalsaTix.Core.Model.Forms;

namespace DalsaTix.Core.Model.Interfaces.FormsServer
{
    public interface IFormsServer
    {
        FormOutput GetForm(RuntimeFormIdentity runtimeFormIdentity, FormTargetDevice formTargetDevice, Form existForm, DeployOptions deployOptions);
    }
}

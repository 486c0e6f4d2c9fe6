using System;
using DalsaTix.Common;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Deployer;

namespace DalsaTix.FormsServer.Html.Controls
{
    public abstract class FormControlDeployer
    {
        protected FormControlDeployer(short cellOrientation, FormControl formControl, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
        {
        }

        protected FormControlDeployer(short cellOrientation, FormControl formControl, Form form, Theme theme, FormTargetDevice formTargetDevice)
        {
        }

        public virtual FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite = false)
        {
            return null;
        }
    }
}

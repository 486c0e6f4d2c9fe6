/*
 * Picks the item template deployer for a touch list control. A basic template gets
 * TouchListItemTemplateBasicDeployer; any other template, including a null one, gets the base
 * deployer, whose Deploy produces empty output.
 */
using Agility.Common.Validation;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;

namespace DalsaTix.FormsServer.Html.Controls.MobileControls
{
    public static class TouchListItemTemplateFactory
    {
        public static TouchListItemTemplateDeployer CreateTouchListItemTemplateDeployer(TouchListControl formControl, Form form)
        {
            ArgumentValidator.ValidateForNotNull("formControl", formControl);

            TouchListControl control = formControl as TouchListControl;
            TouchListItemTemplateDeployer touchListItemTemplateDeployer = null;

            // The is test is false for null, so a control without a template falls to the base
            // deployer.
            if (control.ListItemTemplate is TouchListItemTemplateBasic)
            {
                touchListItemTemplateDeployer = new TouchListItemTemplateBasicDeployer(formControl, control.ListItemTemplate, form);
            }
            else
            {
                touchListItemTemplateDeployer = new TouchListItemTemplateDeployer(formControl, control.ListItemTemplate, form);
            }

            return touchListItemTemplateDeployer;

        }
    }
}

/*
 * Gathers the JavaScript for every display rule action of a form into one block and hands it to
 * the deployer output. Nothing happens unless form.DisplayRules is non-null and the output reports
 * a display rule token. The rules are read from form.Actions in order, and each one is rendered by
 * a fresh DisplayRuleDeployer.
 */
using System.Linq;
using System.Text;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;
using Agility.Common.Validation;
using DalsaTix.FormsServer.Html.Forms;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Deployer.Events;

namespace DalsaTix.FormsServer.Html.Events
{
    public class DisplayRulesDeployer
    {

        public DisplayRulesDeployer()
        {
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "Multiple casting can be ignored for now")]
        public void Deploy(FormDeployerOutput output, Form form)
        {
            ArgumentValidator.ValidateForNotNull("output", output);
            ArgumentValidator.ValidateForNotNull("form", form);
            StringBuilder s = new StringBuilder();
            if (form.DisplayRules != null && output.DisplayRuleTokenExists())
            {
                // Actions of any other type are skipped.
                foreach (FormAction a in form.Actions)
                {
                    DisplayRuleAction dra = a as DisplayRuleAction;
                    if(dra != null)
                    {
                        var deployer = new DisplayRuleDeployer();
                        s.Append(deployer.Deploy(dra.Rule, form));
                    }
                }

                // The combined code is wrapped in a new FormDeployerOutput. That wrapper is added
                // even when no action matched, in which case its client-side code is empty.
                FormDeployerOutput uda = new FormDeployerOutput();
                uda.ClientSideCode.Append(s.ToString());
                output.AddDisplayRulesOutput(uda);
            }
        }

    }

}

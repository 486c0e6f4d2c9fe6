/*
 * Finds the action in a control's action collection whose identity name matches the given
 * identity's name, and returns null when none matches.
 */
#region Using Directives

using Agility.Common.Validation;
using DalsaTix.Core;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;

#endregion

namespace DalsaTix.FormsServer.Html.Deployer.Events
{
    public static class FormEventLookup
    {
        public static FormAction GetFormEvent(FormActionIdentity formEventIdentity, FormActionCollection controlEvents)
        {
            ArgumentValidator.ValidateForNotNull("formEventIdentity", formEventIdentity);
            ArgumentValidator.ValidateForNotNull("controlEvents", controlEvents);

            foreach (FormAction item in controlEvents)
            {
                // Only the Name of each identity is compared, with case-sensitive ordinal string
                // equality, so the first of any duplicate names wins.
                if (item.Identity.Name == formEventIdentity.Name)
                {
                    return item;
                }
            }

            return null;
        }
    }
}

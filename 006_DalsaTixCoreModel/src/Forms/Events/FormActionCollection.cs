/*
 * Holds a form's actions and decides how a new action joins them, matched by name and action type
 * through the form. A read-only action replaces any match, while an editable action is added only
 * when no match exists. Bulk removal and validation pass each item on in turn.
 */
namespace DalsaTix.Core.Model.Forms.Events
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Enumerations;

    [CollectionDataContract]
    public class FormActionCollection : BaseCollection<FormAction>
    {
        /// <summary>
        /// Adds an action under the same rule, with the action type its identity carries.
        /// </summary>
        public void Add(Form form, FormAction item)
        {
            ArgumentValidator.ValidateForNotNull("item", item);
            this.Add(form, item, item.Identity.ActionType);
        }

        public void Add(Form form, FormAction item, FormActionType actionType)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            ArgumentValidator.ValidateForNotNull("item", item);
            ArgumentValidator.ValidateForNotNull("actionType", actionType);

            // The match is looked up on the form, not in this collection.
            var existingFormAction = form.GetFormAction(item.Identity.Name, actionType);

            // The match is removed from the form's Actions before the new action is added.
            if (item.IsReadOnly)
            {
                if (existingFormAction != null)
                {
                    form.Actions.Remove(existingFormAction);
                }
                this.Add(item);
                return;
            }

            // An editable duplicate is silently dropped rather than overwriting the match.
            if (existingFormAction == null)
            {
                this.Add(item);
            }
        }

        public void RemoveItems(IEnumerable<FormAction> actions)
        {
            // A null sequence is ignored rather than rejected.
            if (actions != null)
            {
                foreach (FormAction action in actions)
                {
                    this.Remove(action);
                }
            }
        }

        public void Validate(string sessionId, ArrayList errorsList)
        {
            // Each action appends to the shared list, so errors accumulate across all actions.
            foreach (var action in this)
            {
                action.Validate(sessionId, errorsList);
            }
        }
    }
}

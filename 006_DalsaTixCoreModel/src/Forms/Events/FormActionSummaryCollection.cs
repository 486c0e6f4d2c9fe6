/*
 * A data-contract collection of FormActionSummary items, plus helpers that edit a FormEvent's
 * action list and match summaries by identity name and action type together. Add and both Remove
 * overloads change this collection. AddOrReplace and Replace rebuild formEvent.Actions as a new
 * collection in the original order and assign it back. DoesActionSummaryExist only reads
 * formEvent.Actions and ignores this collection.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Forms.Events
{
    [CollectionDataContract]
    public class FormActionSummaryCollection : BaseCollection<FormActionSummary>
    {
        #region Constructors

        public FormActionSummaryCollection()
        {
            Initialize();
        }

        /// <summary>
        /// Each summary is copied through FormActionSummary's copy constructor, in order; this path
        /// does not call Initialize.
        /// </summary>
        public FormActionSummaryCollection(FormActionSummaryCollection actionCollection)
        {
            ArgumentValidator.ValidateForNotNull("actionCollection", actionCollection);

            foreach (FormActionSummary currentAction in actionCollection)
            {
                FormActionSummary newActionSummary =
                    new FormActionSummary(currentAction);
                base.Add(newActionSummary);
            }
        }

        #endregion Constructors

        #region Public Methods

        public void Add(FormEvent formEvent, FormActionSummary actionSummary)
        {
            ArgumentValidator.ValidateForNotNull("formEvent", formEvent);
            ArgumentValidator.ValidateForNotNull("actionSummary", actionSummary);

            // The duplicate check runs against formEvent through GetFormAction, not against this
            // collection, so the summary is added here only when the event has no action with the
            // same name and type.
            if (formEvent.GetFormAction(actionSummary.Identity.Name, actionSummary.Identity.ActionType) == null)
            {
                base.Add(actionSummary);
            }
        }

        public bool DoesActionSummaryExist(FormEvent formEvent, FormActionSummary actionSummary)
        {
            ArgumentValidator.ValidateForNotNull("formEvent", formEvent);
            ArgumentValidator.ValidateForNotNull("actionSummary", actionSummary);

            foreach (FormActionSummary currentAction in formEvent.Actions)
            {
                // A match needs both Name and ActionType to be equal, so the same name with a
                // different type counts as absent.
                if (currentAction.Identity.Name == actionSummary.Identity.Name &&
                    currentAction.Identity.ActionType == actionSummary.Identity.ActionType)
                {
                    return true;
                }
            }

            return false;
        }

        public void AddOrReplace(FormEvent formEvent, FormActionSummary actionSummary)
        {
            ArgumentValidator.ValidateForNotNull("formEvent", formEvent);
            ArgumentValidator.ValidateForNotNull("actionSummary", actionSummary);

            FormActionSummaryCollection newActionsCollection = new FormActionSummaryCollection();
            bool foundInCurrentEvent = false;

            // Order is kept. For Actions [A, B, C] and a summary matching B, the result is [A, new
            // B, C]; with no match, the summary is appended after C.
            foreach (FormActionSummary currentAction in formEvent.Actions)
            {
                if (currentAction.Identity.Name == actionSummary.Identity.Name &&
                    currentAction.Identity.ActionType == actionSummary.Identity.ActionType)
                {
                    // Every matching entry is swapped, so all duplicates of the identity are
                    // replaced by the same summary instance.
                    newActionsCollection.Add(actionSummary);
                    foundInCurrentEvent = true;
                }
                else
                {
                    newActionsCollection.Add(currentAction);
                }
            }

            // Assigning a new collection replaces the event's Actions reference instead of editing
            // the old collection in place.
            formEvent.Actions = newActionsCollection;

            if (!foundInCurrentEvent)
            {
                formEvent.Actions.Add(actionSummary);
            }
        }

        public void Replace(FormEvent formEvent, FormActionSummary actionSummaryToReplace, FormActionSummary actionSummary)
        {
            ArgumentValidator.ValidateForNotNull("formEvent", formEvent);
            ArgumentValidator.ValidateForNotNull("actionSummary", actionSummary);
            ArgumentValidator.ValidateForNotNull("actionSummaryToReplace", actionSummaryToReplace);

            FormActionSummaryCollection newActionsCollection = new FormActionSummaryCollection();

            // Matching uses the identity of actionSummaryToReplace. If nothing matches, Actions
            // still gets a new collection with the same items, and actionSummary is not added.
            foreach (FormActionSummary currentAction in formEvent.Actions)
            {
                if (currentAction.Identity.Name == actionSummaryToReplace.Identity.Name &&
                    currentAction.Identity.ActionType == actionSummaryToReplace.Identity.ActionType)
                {
                    newActionsCollection.Add(actionSummary);
                }
                else
                {
                    newActionsCollection.Add(currentAction);
                }
            }

            formEvent.Actions = newActionsCollection;
        }

        public void Remove(FormEvent formEvent, FormActionSummary actionSummary)
        {
            ArgumentValidator.ValidateForNotNull("formEvent", formEvent);
            ArgumentValidator.ValidateForNotNull("actionSummary", actionSummary);

            // The item is found through formEvent.GetFormAction, but it is removed from this
            // collection, not from formEvent.Actions.
            FormActionSummary formActionSummaryToRemove =
                formEvent.GetFormAction(actionSummary.Identity.Name, actionSummary.Identity.ActionType);

            if (formActionSummaryToRemove != null)
            {
                base.Remove(formActionSummaryToRemove);
            }
        }

        /// <summary>
        /// Matching is by name alone, ignoring action type, and at most the one item Find returns
        /// is removed; when Find yields null, nothing changes.
        /// </summary>
        public void Remove(string actionName)
        {
            FormActionSummary formActionSummaryToRemove =
                Find(x => x.Identity.Name == actionName);

            if (formActionSummaryToRemove != null)
            {
                base.Remove(formActionSummaryToRemove);
            }
        }

        #endregion Public Methods

        #region Private Methods

        private void Initialize()
        {
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion Private Methods
    }
}

namespace DalsaTix.Core.Model.Forms.Events
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Else condition form action dto. This class defines the properties of Else Condition form actions.
    /// </summary>
    [DataContract]
    public class ElseConditionAction : FormAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ElseConditionAction"/> class.
        /// </summary>
        public ElseConditionAction()
            : base()
        {
            // The initializer is empty. It runs both on construction and before deserialization.
            this.Initialize();
        }

        /// <summary>
        /// Clears the control mappings in the firing conditions.
        /// </summary>
        /// <param name="controlName">Name of the control to clear from the restore data.</param>
        /// <param name="controlId">Id of the control to remove from the restore data.</param>
        /// <param name="isDelete">If control delete then disallow to remove mapping from running apply action.</param>
        /// <returns>
        /// Whether or not any control mapping was cleared.
        /// </returns>
        public override bool ClearControlMappingsInNormalFormAction(string controlName, string controlId, bool isDelete)
        {
            // This is true if any condition was blanked. Every matching condition is cleared, not
            // just the first.
            bool isApplied = false;
            // A null condition list means there is nothing to clear, and the method returns false.
            if (this.FiringCondition != null)
            {
                foreach (Condition condition in this.FiringCondition)
                {
                    // The control reference is set to empty instead of removing the condition.
                    // This keeps the list length and order unchanged.
                    if (this.IsControlUsed(condition.Id, controlName))
                    {
                        condition.Id = string.Empty;
                        isApplied = true;
                    }

                    // The value is only a control reference when its source is Form. Inline values
                    // with the same text are kept.
                    if (condition.Source == ValueSource.Form && this.IsControlUsed(condition.Value, controlName))
                    {
                        condition.Value = string.Empty;
                        isApplied = true;
                    }
                }
            }

            return isApplied;
        }

        /// <summary>
        /// Initialize the class.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// On Deserialization execute initializer.
        /// </summary>
        /// <param name="context">Streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer skips constructors, so the initializer runs here for
            // deserialized instances.
            this.Initialize();
        }
    }
}

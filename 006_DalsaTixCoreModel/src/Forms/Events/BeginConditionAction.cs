/*
 * A serializable action that carries a rule and a generated condition string, and can clear
 * references to a control from its firing conditions. ClearControlMappingsInNormalFormAction walks
 * the inherited FiringCondition list and blanks in place every Id or form-sourced Value that
 * matches the control.
 */
using System.Runtime.Serialization;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Rules;

namespace DalsaTix.Core.Model.Forms.Events
{
    [DataContract]
    public class BeginConditionAction : FormAction
    {
        #region Constructors

        public BeginConditionAction()
        {
            Initialize();
        }

        #endregion Constructors

        #region Public Properties

        [DataMember]
        public Rule RuleData { get; set; }

        [DataMember]
        public string GeneratedCondition { get; set; }

        #endregion Public Properties

        #region Public Methods

        public override bool ClearControlMappingsInNormalFormAction(string controlName,
            string controlId, bool isDelete)
        {
            // This stays false unless at least one condition field was blanked, so callers can
            // tell whether the action changed.
            bool clearedEventMap = false;

            if (FiringCondition != null)
            {
                foreach (Condition c in FiringCondition)
                {
                    if (IsControlUsed(c.Id, controlName))
                    {
                        c.Id = string.Empty;
                        clearedEventMap = true;
                    }
                    // Value is tested as a control reference only when its source is the form,
                    // while Id is tested for every condition whatever its source.
                    if (c.Source == ValueSource.Form)
                    {
                        if (IsControlUsed(c.Value, controlName))
                        {
                            c.Value = string.Empty;
                            clearedEventMap = true;
                        }
                    }
                }
            }
            return clearedEventMap;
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

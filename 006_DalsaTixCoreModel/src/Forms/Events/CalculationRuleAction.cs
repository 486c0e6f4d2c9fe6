/*
 * A serializable action holding a CalculationRule, with two overrides that scan it for form
 * controls and session variables. GetSessionAndControlNamesUsedInAction gathers names from the
 * rule's target and from its RuleData inputs into new collections handed back through the ref
 * parameters. ClearControlMappingsInNormalFormAction blanks a form-sourced target that refers to
 * the control, or else blanks the form-sourced calculation Ids that refer to it.
 */
using System.Runtime.Serialization;

using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Forms.Events
{
    [DataContract]
    public class CalculationRuleAction : FormAction
    {
        #region Constructors

        public CalculationRuleAction()
        {
            Initialize();
        }

        #endregion Constructors

        #region Public Properties

        [DataMember]
        public CalculationRule CalculationRule { get; set; }

        #endregion Public Properties

        #region Public Methods

        public override void GetSessionAndControlNamesUsedInAction(FormControlCollection formControls, ref StringCollection controlNames,
            SessionVariableCollection allSessionVariables, ref StringCollection sessionVariables)
        {
            // Both ref arguments are replaced with new empty collections, so the caller's contents
            // are discarded and the results hold only this action's names.
            controlNames = new StringCollection();
            sessionVariables = new StringCollection();

            if (CalculationRule != null)
            {
                // The target goes into at most one list: a form target passes through
                // GetNameForControl, and a site-variable target is added as stored.
                if (controlNames != null && CalculationRule.TargetSource == ValueSource.Form)
                {
                    controlNames.Add(FormConstants.GetNameForControl(CalculationRule.Target));
                }
                else if (sessionVariables != null && CalculationRule.TargetSource == ValueSource.SiteVariable)
                {
                    sessionVariables.Add(CalculationRule.Target);
                }

                if (CalculationRule.RuleData != null && CalculationRule.RuleData.RuleInputs != null &&
                    CalculationRule.RuleData.RuleInputs.Count > 0)
                {
                    foreach (RuleInput input in CalculationRule.RuleData.RuleInputs)
                    {
                        // Inputs with a null Id are skipped entirely.
                        if (input.Id != null)
                        {
                            // Any scope other than the five excluded ones counts as a control
                            // input. For example, a SiteVariable input skips this branch and goes
                            // to the session list, while a Form or Inline input goes into neither
                            // list.
                            if (controlNames != null &&
                                input.Scope != SourceControlType.SiteVariable &&
                                input.Scope != SourceControlType.Form &&
                                input.Scope != SourceControlType.FormVariable &&
                                input.Scope != SourceControlType.Inline &&
                                input.Scope != SourceControlType.None)
                            {
                                controlNames.Add(FormConstants.GetNameForControl(input.Id));
                            }
                            else if (sessionVariables != null && input.Scope == SourceControlType.SiteVariable)
                            {
                                sessionVariables.Add(input.Id);
                            }
                        }
                    }
                }
            }
        }

        public override bool ClearControlMappingsInNormalFormAction(string controlName,
            string controlId, bool isDelete)
        {
            bool clearedEventMap = false;

            // The branches are exclusive: when the form target matches and is blanked, the
            // calculations are left untouched in that call.
            if (CalculationRule != null && CalculationRule.TargetSource == ValueSource.Form &&
                IsControlUsed(CalculationRule.Target, controlName))
            {
                CalculationRule.Target = string.Empty;
                clearedEventMap = true;
            }
            else if (CalculationRule != null)
            {
                // Calculations is enumerated with no null check, so it must be non-null whenever
                // CalculationRule is set and the target did not match.
                foreach (Calculation c in CalculationRule.Calculations)
                {

                    // A matching Id is blanked only when that calculation's source is the form.
                    if (IsControlUsed(c.Id, controlName))
                    {
                        if (c.Source == ValueSource.Form)
                        {
                            c.Id = string.Empty;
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

/*
 * Holds a DisplayRule for a form action and reports or removes the form controls that rule refers
 * to. GetSessionAndControlNamesUsedInAction looks up each Id from the true and false display
 * settings, and from rule inputs with qualifying scopes, among the form's controls. It collects
 * the names of the controls it finds. ClearControlMappingsInNormalFormAction deletes display
 * settings and conditions that IsControlUsed ties to a control name, and returns whether anything
 * was removed. Initialize runs from the constructor and again before deserialization.
 */
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Variables;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Events {
  [DataContract]
  public class DisplayRuleAction : FormAction {
    public DisplayRuleAction() {
      Initialize();
    }

    [DataMember]
    public DisplayRule Rule { get; set; }

    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Validated")]
    public override void GetSessionAndControlNamesUsedInAction(FormControlCollection formControls, ref StringCollection controlNames, SessionVariableCollection allSessionVariables, ref StringCollection sessionVariables) {
      // Both ref collections are replaced with new empty ones, so whatever the caller passed in is
      // discarded; if formControls or Rule is null they come back empty.
      controlNames = new StringCollection();
      sessionVariables = new StringCollection();

      if (formControls != null && controlNames != null && this.Rule != null) {
        if (this.Rule.DisplaySettings != null) {
          foreach (DisplaySetting display in this.Rule.DisplaySettings) {
            // Each setting Id is turned into a control name by FormConstants.GetNameForControl and
            // matched case-insensitively; settings whose control is not found on the form add
            // nothing.
            FormControl sourceControl = formControls.Find(item => string.Equals(item.Name, FormConstants.GetNameForControl(display.Id), StringComparison.OrdinalIgnoreCase));
            if (sourceControl != null) {
              controlNames.Add(sourceControl.Name);
            }
          }
        }

        if (this.Rule.DisplaySettingsFalse != null) {
          foreach (DisplaySetting display in this.Rule.DisplaySettingsFalse) {
            FormControl sourceControl = formControls.Find(item => string.Equals(item.Name, FormConstants.GetNameForControl(display.Id), StringComparison.OrdinalIgnoreCase));
            if (sourceControl != null) {
              controlNames.Add(sourceControl.Name);
            }
          }
        }

        if (this.Rule.RuleData != null && this.Rule.RuleData.RuleInputs != null && this.Rule.RuleData.RuleInputs.Count > 0) {
          foreach (RuleInput input in this.Rule.RuleData.RuleInputs) {
            // Inputs with site-variable, form, form-variable, inline or no scope are skipped, as
            // are inputs without an Id; only the rest are looked up as controls.
            if (input.Id != null && controlNames != null && input.Scope != SourceControlType.SiteVariable && input.Scope != SourceControlType.Form && input.Scope != SourceControlType.FormVariable
              && input.Scope != SourceControlType.Inline && input.Scope != SourceControlType.None) {
              FormControl sourceControl = formControls.Find(item => string.Equals(item.Name, FormConstants.GetNameForControl(input.Id), StringComparison.OrdinalIgnoreCase));
              if (sourceControl != null) {
                controlNames.Add(sourceControl.Name);
              }
            }
          }
        }
      }
    }

    public override bool ClearControlMappingsInNormalFormAction(string controlName, string controlId, bool isDelete) {
      bool affected = false;
      if (this.Rule != null) {
        if (this.Rule.DisplaySettings != null) {
          // affected starts from whether any true-branch setting was removed; the later ternaries
          // can only raise it to true and never reset it to false.
          affected = this.Rule.DisplaySettings.RemoveAll(x => IsControlUsed(x.Id, controlName)) != 0;
        }
        if (this.Rule.DisplaySettingsFalse != null) {
          affected = this.Rule.DisplaySettingsFalse.RemoveAll(x => IsControlUsed(x.Id, controlName)) != 0 ? true : affected;
        }

        if (this.Rule.Conditions != null) {
          // A condition is removed when its Id matches the control, or when its Source is Form and
          // its Value matches the control.
          affected = this.Rule.Conditions.RemoveAll(cond => IsControlUsed(cond.Id, controlName) || (cond.Source == ValueSource.Form && IsControlUsed(cond.Value, controlName))) != 0 ? true : affected;
        }
      }

      return affected;
    }

    #region Private Methods

    /// <summary>
    /// Empty, but called from both the constructor and OnDeserializing because data-contract
    /// deserialization does not run constructors.
    /// </summary>
    private void Initialize() {
    }

    #endregion Private Methods

    #region De-serialization

    [OnDeserializing]
    private void OnDeserializing(StreamingContext context) {
      Initialize();
    }

    #endregion De-serialization
  }
}

/*
 * Finds which session variables a form's actions read or write, walking the form's Actions
 * collection and turning each session-sourced reference into a SessionVariableAssociation tagged
 * with the action's identity name and the requested form factor. The main walker checks the action
 * type and hands off to small per-type extractors that return plain name lists. Actions of any
 * other type fall back to a scan of method parameters, their subfields, embedded query XML and
 * nested member trees. Alongside it sit a recursive search for a control type through columns,
 * rows, cells and tab pages, a resolver that maps a dotted field name to its bound control's type,
 * and a helper that feeds capture-view controls into string-id mapping.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Linq;

using DalsaTix.Common;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Properties;
using DalsaTix.Integration.Common.Xml;

using Newtonsoft.Json;

using DalsaTix.Core.Model.Rules;

namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    /// Defines a form.
    /// </summary>
    public partial class Form : IRepositoryPersistable, IXmlConvertible
    {
        /// <summary>
        /// Checks if the input control type is used in the collection of
        /// input columns passed
        /// </summary>
        /// <param name="formColumnCollection">Input form columns collection</param>
        /// <param name="formControl">Form control to check</param>
        /// <returns>True or False</returns>
        private bool IsformcontrolTypeUsed(FormColumnCollection formColumnCollection, FormControlType formControl)
        {
            // Search is depth-first and stops at the first match, so the cost depends on how early
            // the control type appears; an empty collection returns false.
            foreach (FormColumn column in formColumnCollection)
            {
                foreach (Row row in column.Rows)
                {
                    foreach (Cell cell in row.Cells)
                    {
                        foreach (FormControl control in cell.CellControls)
                        {
                            // A direct match wins before any tab inspection, so a tab control is
                            // itself found when the requested type is Tab or TouchTab.
                            if (control.ControlType == formControl)
                            {                                
                                return true;
                            }
                            else if (control.ControlType == FormControlType.Tab || control.ControlType == FormControlType.TouchTab)
                            {
                                // Both Tab and TouchTab controls are handled as TabControl so
                                // their pages can be searched the same way as the top-level
                                // layout.
                                TabControl tab = control as TabControl;
                                // A tab control with no page collection contributes nothing and
                                // the scan moves on to the next control.
                                if (tab.Tabs != null)
                                {
                                    foreach (TabControlItem tabItem in tab.Tabs)
                                    {
                                        // Each tab page holds its own column collection, so the
                                        // same method recurses into it; tabs nested inside tabs
                                        // are reached the same way to any depth.
                                        if (IsformcontrolTypeUsed(tabItem.Columns, formControl))
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Reached only when no control in any column, row, cell or nested tab page has the
            // requested type.
            return false;
        }

         /// <summary>
        /// Form variable field can contain well formed array objects. For example :
        /// output_fields1.output_fields2.output_fields3
        /// This method will return type of the member which is bound to the first control
        /// in the chain.
        /// </summary>
        /// <param name="fieldName">Input design field name</param>
        /// <param name="control">The form control on which binding exists</param>
        /// <returns>Type of the bound member or null</returns>
        private string InternalGetFieldType(string fieldName, FormControl control)
        {
            // e.g. repeatingFieldControl
            // e.g. repeatingFieldControl.fieldControl
            var field = string.Empty;
            // Marks a dotted name; splitting a string that contains a dot always yields at least
            // two parts, so any name with a dot is treated as an array reference.
            var isArray = false;
            if (fieldName.IndexOf(".", StringComparison.OrdinalIgnoreCase) > -1)
            {
                var fields = fieldName.Split('.');
                // Only the segment before the first dot is matched against the control name;
                // deeper segments are not examined here.
                field = fields[0];
                if (fields.Length > 1)
                    isArray = true;
            }

            // Comparisons ignore case, so a field 'Grid1.colA' matches a control named 'GRID1'.
            // The checks run in order and the first that matches decides the result.
            if (string.Compare(control.Name, field, StringComparison.OrdinalIgnoreCase) == 0 && IsDropdownControl(control.ControlType))
            {
                return control.ControlType.ToString();
            }
            // For a table control a dotted name such as 'grid1.colA' refers to one of its columns
            // and yields the literal 'column', while the bare control reference yields the control
            // type name.
            if (string.Compare(control.Name, field, StringComparison.OrdinalIgnoreCase) == 0 && IsTableControl(control.ControlType))
            {
                if (isArray)
                    return "column";
                return control.ControlType.ToString();
            }
            if (string.Compare(control.Name, field, StringComparison.OrdinalIgnoreCase) == 0 && control.ControlType == FormControlType.ResourceTree)
            {
                return control.ControlType.ToString();
            }
            // A dotted reference into a TouchList yields 'StoreItem', the type of its entries,
            // instead of the control type.
            if (string.Compare(control.Name, field, StringComparison.OrdinalIgnoreCase) == 0 && control.ControlType == FormControlType.TouchList)
            {
                if (isArray)
                    return "StoreItem";

                return control.ControlType.ToString();
            }
            // Any other control type only counts when the name is dotted; a plain reference to it
            // falls through to null.
            if (string.Compare(control.Name, field, StringComparison.OrdinalIgnoreCase) == 0 & isArray)
            {
                return control.ControlType.ToString();
            }
            // Null tells the caller that this control is not the one bound to the field.
            return null;
        }


        /// <summary>
        /// Builds a fresh collection on each call and caches nothing on the form, so callers can
        /// run it once per form factor; every association carries the factor passed in, Unknown by
        /// default. Each action goes to exactly one branch: the type checks are tried in order and
        /// only actions matching none of them have their method parameters scanned.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "needed")]
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "Need to refactor")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Ok")]
        private SessionVariableAssociationCollection GetAllSessionVariablesUsedInFormActions(FormTargetDevice formFactor = FormTargetDevice.Unknown)
        {
            var sessionVariablesUsedInForm = new SessionVariableAssociationCollection();

            foreach (FormAction formAction in Actions)
            {
                if (formAction is RedirectAction)
                {
                    RedirectAction rvAction = formAction as RedirectAction;
                    // A redirect with no target adds nothing; otherwise the variables are those
                    // embedded in the target page URL, as returned by the URL extraction helper.
                    if (rvAction.Redirect != null)
                    {
                        StringCollection variablesInPageNavigationUrl = ExtractVariableNamesFromEmbeddedPageNavigationUrl(rvAction.Redirect.Page);
                        foreach (string variable in variablesInPageNavigationUrl)
                        {
                            // Every association records the owning action's identity name in
                            // AssociationInfo together with the caller's form factor, the same
                            // shape used in every branch below.
                            sessionVariablesUsedInForm.AddUniqueSessionAssociation(new SessionVariableAssociation()
                            {
                                Name = variable,
                                AssociationInfo = formAction.Identity.Name,
                                FormFactor = formFactor

                            });
                        }
                    }
                }
                else if (formAction is BeginConditionAction)
                {
                    BeginConditionAction beginConditionAction = formAction as BeginConditionAction;
                    // The helper itself copes with a missing firing condition or rule data and
                    // returns an empty list in that case.
                    StringCollection variablesInSet = GetSessionVariablesUsedInBeginCondition(beginConditionAction);
                    foreach (string variable in variablesInSet)
                    {
                        sessionVariablesUsedInForm.AddUniqueSessionAssociation(new SessionVariableAssociation()
                        {
                            Name = variable,
                            AssociationInfo = formAction.Identity.Name,
                            FormFactor = formFactor
                        });
                    }
                }
                else if (formAction is CalculationRuleAction)
                {
                    CalculationRuleAction calcRuleAction = formAction as CalculationRuleAction;
                    // The helper reports the calculation target, rule inputs and calculations that
                    // come from site variables, each turned into its own association here.
                    StringCollection variablesInSet = GetSesssionVariablesUsedInCalcRuleAction(calcRuleAction);
                    foreach (string variable in variablesInSet)
                    {
                        sessionVariablesUsedInForm.AddUniqueSessionAssociation(new SessionVariableAssociation()
                        {
                            Name = variable,
                            AssociationInfo = formAction.Identity.Name,
                            FormFactor = formFactor
                        });
                    }
                }
                else if (formAction is SetDeviceAction)
                {
                    SetDeviceAction setDeviceAction = formAction as SetDeviceAction;
                    // Only a device type read from the session is recorded; a literal or null
                    // device type adds nothing.
                    if (setDeviceAction.DeviceType != null && setDeviceAction.DeviceType.Source == ParameterSource.Session)
                    {
                        sessionVariablesUsedInForm.AddUniqueSessionAssociation(new SessionVariableAssociation()
                        {
                            Name = setDeviceAction.DeviceType.Name,
                            AssociationInfo = formAction.Identity.Name,
                            FormFactor = formFactor
                        });
                    }
                }
                else if (formAction is MessageBoxAction)
                {
                    MessageBoxAction messageBoxAction = formAction as MessageBoxAction;
                    // Title, message text, prompt default and prompt input are each reported
                    // separately by the helper, so one message box can add up to four
                    // associations.
                    StringCollection variablesInSet = GetSesssionVariablesUsedInMessageBoxAction(messageBoxAction);
                    foreach (string variable in variablesInSet)
                    {
                        sessionVariablesUsedInForm.AddUniqueSessionAssociation(new SessionVariableAssociation()
                        {
                            Name = variable,
                            AssociationInfo = formAction.Identity.Name,
                            FormFactor = formFactor
                        });
                    }
                }
                else if (formAction is DisplayRuleAction)
                {
                    DisplayRuleAction displayRuleAction = formAction as DisplayRuleAction;
                    // Each link of the rule chain may be missing, so all three are checked before
                    // the inputs are read; only inputs scoped as site variables are recorded, by
                    // their Id.
                    if (displayRuleAction.Rule != null && displayRuleAction.Rule.RuleData != null && displayRuleAction.Rule.RuleData.RuleInputs != null)
                    {
                        foreach (RuleInput ruleInput in displayRuleAction.Rule.RuleData.RuleInputs.Where(x => x.Scope == SourceControlType.SiteVariable))
                        {
                            sessionVariablesUsedInForm.AddUniqueSessionAssociation(new SessionVariableAssociation()
                            {
                                Name = ruleInput.Id,
                                AssociationInfo = formAction.Identity.Name,
                                FormFactor = formFactor
                            });
                        }
                    }
                }
                else if (formAction is MFPScanAction)
                {
                    MFPScanAction mfpScanAction = formAction as MFPScanAction;
                    // Folder and document ids are checked separately, so a scan action can add
                    // zero, one or two associations.
                    if (mfpScanAction.FolderId != null && mfpScanAction.FolderId.Source == ParameterSource.Session)
                    {
                        sessionVariablesUsedInForm.AddUniqueSessionAssociation(new SessionVariableAssociation()
                        {
                            Name = mfpScanAction.FolderId.Name,
                            AssociationInfo = formAction.Identity.Name,
                            FormFactor = formFactor
                        });
                    }
                    if (mfpScanAction.DocumentId != null && mfpScanAction.DocumentId.Source == ParameterSource.Session)
                    {
                        sessionVariablesUsedInForm.AddUniqueSessionAssociation(new SessionVariableAssociation()
                        {
                            Name = mfpScanAction.DocumentId.Name,
                            AssociationInfo = formAction.Identity.Name,
                            FormFactor = formFactor
                        });
                    }
                }
                else if (formAction is MFPPrintAction)
                {
                    MFPPrintAction mfpPrintAction = formAction as MFPPrintAction;
                    // Document name and document URL are independent; each is recorded only when
                    // it is sourced from the session.
                    if (mfpPrintAction.DocumentName != null && mfpPrintAction.DocumentName.Source == ParameterSource.Session)
                    {
                        sessionVariablesUsedInForm.AddUniqueSessionAssociation(new SessionVariableAssociation()
                        {
                            Name = mfpPrintAction.DocumentName.Name,
                            AssociationInfo = formAction.Identity.Name,
                            FormFactor = formFactor
                        });
                    }
                    if (mfpPrintAction.DocumentUrl != null && mfpPrintAction.DocumentUrl.Source == ParameterSource.Session)
                    {
                        sessionVariablesUsedInForm.AddUniqueSessionAssociation(new SessionVariableAssociation()
                        {
                            Name = mfpPrintAction.DocumentUrl.Name,
                            AssociationInfo = formAction.Identity.Name,
                            FormFactor = formFactor
                        });
                    }
                }
                else if (formAction is FormVariantAction)
                {
                    FormVariantAction setFormVariantAction = formAction as FormVariantAction;
                    // The variant name is checked as well, so a session-sourced variant with no
                    // name is skipped.
                    if (setFormVariantAction.FormVariant != null && setFormVariantAction.FormVariant.Name != null && setFormVariantAction.FormVariant.Source == ParameterSource.Session)
                    {
                        sessionVariablesUsedInForm.AddUniqueSessionAssociation(new SessionVariableAssociation()
                        {
                            Name = setFormVariantAction.FormVariant.Name,
                            AssociationInfo = formAction.Identity.Name,
                            FormFactor = formFactor
                        });
                    }
                }
                else if (formAction.Method.Parameters != null)
                {
                    foreach (Parameter parameter in formAction.Method.Parameters)
                    {
                        // One parameter can contribute through several of the checks below at
                        // once: its own field, embedded query XML, its subfield and its member
                        // tree.
                        if (parameter.ParamSource == ParameterSource.Session)
                        {
                            sessionVariablesUsedInForm.AddUniqueSessionAssociation(new SessionVariableAssociation()
                            {
                                Name = parameter.Field,
                                AssociationInfo = formAction.Identity.Name,
                                FormFactor = formFactor
                            });
                        }
                        // The type test is exact, so only a DBQueryAction itself, not a subclass,
                        // has its dasXml parameter parsed.
                        if (parameter.Name == "dasXml" && formAction.GetType() == typeof(DBQueryAction))
                        {
                            string dataManipulationXml = parameter.Value;
                            XDocument dataManipulationDoc = !string.IsNullOrEmpty(dataManipulationXml) ? XmlHelper.GetXDocument(dataManipulationXml) : null;
                            // The value is parsed only when non-empty; the text of the
                            // connectionstringvariable element under the datamanipulationstmt root
                            // is recorded as a variable name, and a document without that element
                            // adds nothing.
                            if (dataManipulationDoc != null && dataManipulationDoc.Element("datamanipulationstmt").Element("connectionstringvariable") != null)
                            {
                                string connectionStringVariable = dataManipulationDoc.Element("datamanipulationstmt").Element("connectionstringvariable").Value;
                                sessionVariablesUsedInForm.AddUniqueSessionAssociation(new SessionVariableAssociation()
                                {
                                    Name = connectionStringVariable,
                                    AssociationInfo = formAction.Identity.Name,
                                    FormFactor = formFactor
                                });
                            }
                        }
                        if (!string.IsNullOrEmpty(parameter.SubfieldSource))
                        {
                            // Subfield sources are plain strings compared without regard to case,
                            // so 'session' and 'SESSION' both match.
                            if (string.Compare(parameter.SubfieldSource, "Session", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                sessionVariablesUsedInForm.AddUniqueSessionAssociation(new SessionVariableAssociation()
                                {
                                    Name = parameter.Subfield,
                                    AssociationInfo = formAction.Identity.Name,
                                    FormFactor = formFactor
                                });
                            }
                            if (string.Compare(parameter.SubfieldSource, "Expression", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                // For an expression subfield the Subfield text is JSON for a Rule;
                                // every rule input Id is recorded with no scope filter, unlike the
                                // display-rule branch above.
                                Rule filterRule = JsonConvert.DeserializeObject<Rule>(parameter.Subfield);
                                foreach (RuleInput ruleInput in filterRule.RuleInputs)
                                {
                                    sessionVariablesUsedInForm.AddUniqueSessionAssociation(new SessionVariableAssociation()
                                    {
                                        Name = ruleInput.Id,
                                        AssociationInfo = formAction.Identity.Name,
                                        FormFactor = formFactor
                                    });
                                }
                            }
                        }
                        if (parameter.Member != null && parameter.Member.Count > 0)
                        {
                            // Member trees are walked recursively into the same result collection,
                            // tagged with this action and form factor.
                            GetSessionVariablesMappedToParameterMembers(parameter.Member, sessionVariablesUsedInForm, formAction, formFactor);
                        }
                    }
                }
            }

            // Entries follow the order of Actions and, within one action, the order of the checks
            // above.
            return sessionVariablesUsedInForm;
        }
        /// <summary>
        /// Gathers variable names from a begin-condition action's firing conditions and rule data;
        /// a null action yields an empty list. Names are added with AddUniqueString, so a variable
        /// used in several conditions is listed once.
        /// </summary>
        private StringCollection GetSessionVariablesUsedInBeginCondition(BeginConditionAction beginConditionAction)
        {
            StringCollection sessionVariables = new StringCollection();
            if (beginConditionAction != null && beginConditionAction.FiringCondition != null)
            {
                foreach (Condition condition in beginConditionAction.FiringCondition)
                {
                    // A condition can reference a site variable on either side: by its Id when the
                    // compared control is a site variable, and by its Value when the comparison
                    // value comes from one; both may apply to the same condition.
                    if (condition != null && condition.ControlType == SourceControlType.SiteVariable)
                    {
                        sessionVariables.AddUniqueString(condition.Id);
                    }
                    if (condition != null && condition.Source == ValueSource.SiteVariable)
                    {
                        sessionVariables.AddUniqueString(condition.Value);
                    }
                }
            }
            if (beginConditionAction != null && beginConditionAction.RuleData != null)
            {
                // All rule inputs are taken as they are, without checking their scope.
                foreach (RuleInput input in beginConditionAction.RuleData.RuleInputs)
                {
                    sessionVariables.AddUniqueString(input.Id);
                }
            }
            return sessionVariables;
        }
        /// <summary>
        /// Collects the calculation target when it is a site variable, rule inputs scoped as site
        /// variables, and calculations sourced from site variables; an action without a calculation
        /// rule yields an empty list.
        /// </summary>
        private StringCollection GetSesssionVariablesUsedInCalcRuleAction(CalculationRuleAction calcRuleAction)
        {
            StringCollection variables = new StringCollection();
            if (calcRuleAction.CalculationRule != null && calcRuleAction.CalculationRule.TargetSource == ValueSource.SiteVariable)
            {
                variables.Add(calcRuleAction.CalculationRule.Target);
            }
            // Inputs are read only when the rule, its data and a non-empty input list all exist;
            // null entries inside the list are skipped.
            if ((calcRuleAction.CalculationRule != null) && (calcRuleAction.CalculationRule.RuleData != null) && (calcRuleAction.CalculationRule.RuleData.RuleInputs != null) && (calcRuleAction.CalculationRule.RuleData.RuleInputs.Count > 0))
            {
                foreach (RuleInput input in calcRuleAction.CalculationRule.RuleData.RuleInputs)
                {
                    if (input != null && input.Scope == SourceControlType.SiteVariable)
                    {
                        variables.Add(input.Id);
                    }
                }
            }
            // Calculations are checked independently of the inputs, so a variable used as both an
            // input and a calculation source is added once per use.
            if ((calcRuleAction.CalculationRule != null) && (calcRuleAction.CalculationRule.Calculations != null))
            {
                foreach (Calculation calc in calcRuleAction.CalculationRule.Calculations)
                {
                    if (calc != null && calc.Source == ValueSource.SiteVariable)
                    {
                        variables.Add(calc.Id);
                    }
                }
            }
            return variables;
        }
        /// <summary>
        /// Each of the four message box parts is recorded when it reads from either the plain or
        /// the secure session; parts left null are skipped. Unlike the device, scan and print
        /// branches, SecureSession counts here.
        /// </summary>
        private StringCollection GetSesssionVariablesUsedInMessageBoxAction(MessageBoxAction messageBoxAction)
        {
            StringCollection variables = new StringCollection();
            // Check title source
            if (messageBoxAction.Title != null)
            {
                if (messageBoxAction.Title.Source == ParameterSource.Session || messageBoxAction.Title.Source == ParameterSource.SecureSession)
                {
                    variables.Add(messageBoxAction.Title.Name);
                }
            }
            // Check MessageText
            if (messageBoxAction.MessageText != null)
            {
                if (messageBoxAction.MessageText.Source == ParameterSource.Session || messageBoxAction.MessageText.Source == ParameterSource.SecureSession)
                {
                    variables.Add(messageBoxAction.MessageText.Name);
                }
            }
            // Check PromptDefaultValue
            if (messageBoxAction.PromptDefaultValue != null)
            {
                if (messageBoxAction.PromptDefaultValue.Source == ParameterSource.Session || messageBoxAction.PromptDefaultValue.Source == ParameterSource.SecureSession)
                {
                    variables.Add(messageBoxAction.PromptDefaultValue.Name);
                }
            }
            // Check PromptInput
            if (messageBoxAction.PromptInput != null)
            {
                if (messageBoxAction.PromptInput.Source == ParameterSource.Session || messageBoxAction.PromptInput.Source == ParameterSource.SecureSession)
                {
                    variables.Add(messageBoxAction.PromptInput.Name);
                }
            }
            return variables;
        }
        /// <summary>
        /// Flattens every control in the capture view's columns, then lets the child-control helper
        /// add their string ids to the given mapping collection.
        /// </summary>
        private void PopulateStringMappingsForCaptureControls(CaptureVariablesView captureVariablesView, StringMappingEntityCollection newStringMappingEntityCollection)
        {
            FormControlCollection controlCollection = GetAllControlsInColumns(captureVariablesView.Columns);
            PopulateStringIdsForChildControls(controlCollection, newStringMappingEntityCollection);
        }
        /// <summary>
        /// Walks a member tree depth-first, recording each session-sourced member's Field against
        /// the same action and form factor; null members are skipped.
        /// </summary>
        private void GetSessionVariablesMappedToParameterMembers(MemberCollection members, SessionVariableAssociationCollection sessionVariablesUsedInForm, FormAction formAction, FormTargetDevice formfactor)
        {
            foreach (Member member in members)
            {
                if (member != null && member.MemberSource == ParameterSource.Session)
                {
                    sessionVariablesUsedInForm.AddUniqueSessionAssociation(new SessionVariableAssociation()
                    {
                        Name = member.Field,
                        AssociationInfo = formAction.Identity.Name,
                        FormFactor = formfactor
                    });
                }
                // Sub-members are visited whether or not their parent was recorded, so a session
                // variable deep inside a literal member is still found.
                if (member != null && member.SubMember != null && member.SubMember.Count > 0)
                {
                    GetSessionVariablesMappedToParameterMembers(member.SubMember, sessionVariablesUsedInForm, formAction, formfactor);
                }
            }
        }
    }
}

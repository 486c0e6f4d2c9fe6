/*
 * Updates the variable type of a rule's inputs to match system fields, then returns the rule
 * serialized as XML. For each input, JobVariableProcessor.ProcessPotentialFieldId is run on the
 * input's id. When that yields a field id without an underscore, the matching variable in vars
 * decides which field collection to search. Folder variables use folderFields and every other
 * variable uses documentFields. When no variable matches, folder fields are tried first and then
 * document fields. Inputs with no match keep their current type.
 */
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Variables;
using System.Collections.Generic;
using System.Linq;

namespace DalsaTix.Core.Rules
{
    public class RuleUpgrader
    {
        /// <summary>
        /// Updates the folder and doc system field type.
        /// </summary>
        /// <param name="vars">The vars.</param>
        /// <param name="folderFields">The folder fields.</param>
        /// <param name="documentFields">The document fields.</param>
        /// <param name="rule">The rule.</param>
        /// <returns>Return the xml Content of rule.</returns>
        public string UpdateFolderAndDocSystemFieldType(List<VariableSummary> vars, FieldSummaryCollection folderFields, FieldSummaryCollection documentFields, Rule rule)
        {
            ArgumentValidator.ValidateForNotNull("vars", vars);
            ArgumentValidator.ValidateForNotNull("rule", rule);

            foreach (RuleInput ruleInput in rule.RuleInputs)
            {
                string id = ruleInput.Id;
                string fieldId = string.Empty;
                // id and fieldId are passed by ref, so afterwards id is the value matched against
                // variable ids. An input is handled only when this call leaves fieldId non-empty.
                JobVariableProcessor.ProcessPotentialFieldId(ruleInput.BaseVariableType, ref id, ref fieldId);
                // A field id containing an underscore is skipped entirely, so its type is never
                // changed.
                bool isUserGroupFieldId = fieldId.Contains('_');
                if (!string.IsNullOrEmpty(fieldId) && !isUserGroupFieldId)
                {
                    // If vars holds several variables with the same id, only the first one decides
                    // which collection is searched.
                    var variableSummary = vars.FirstOrDefault(x => x.Identity.Id == id);
                    FieldSummary fs = null;
                    if (variableSummary != null)
                    {
                        if (variableSummary.VariableType == VariableType.FolderVariable)
                        {
                            fs = Model.Constants.CaptureConfigurationConstants.GetMappedSystemField(ruleInput.Id, id, folderFields);
                        }
                        else
                        {
                            fs = Model.Constants.CaptureConfigurationConstants.GetMappedSystemField(ruleInput.Id, id, documentFields);
                        }
                    }
                    else
                    {
                        // when job receiver execute rule at this time we don't have variables so we check both table does it variable is system field or not
                        fs = Model.Constants.CaptureConfigurationConstants.GetMappedSystemField(ruleInput.Id, id, folderFields);
                        if (fs == null)
                        {
                            fs = Model.Constants.CaptureConfigurationConstants.GetMappedSystemField(ruleInput.Id, id, documentFields);
                        }
                    }

                    // With no mapped system field the input's VariableType stays as it was.
                    if (fs != null)
                    {
                        ruleInput.VariableType = fs.FieldType;
                    }
                }
            }
            // The inputs were changed in place, so the caller's Rule object carries the new types
            // as well as the returned XML.
            string rules = XmlConverter.ConvertToXml(rule);
            return rules;
        }
    }
}

/*
 * Upgrades stored rules of every RuleEditorType from their old text form to the current rule
 * format and writes changed rules back through UpgradeWriter. UpgradeOldRules walks the enum, and
 * UpgradeOldRulesOfType loads each type's RuleMetaData through UpgradeReader and passes it to a
 * routine for that type; forms rules instead load whole forms and form templates from the
 * repositories. Several routines call TryParseRuleToNewFormat first and upgrade only when it
 * throws InvalidOperationException. Rules that convert but leave the parser invalid are recorded
 * in Errors. An exception while converting a rule is rethrown, so one failing rule stops its type
 * and, through UpgradeOldRules, every type after it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Rules;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Integration.Garrotix;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Upgrade;
using DalsaTix.Integration.Common.ErrorHandling;
using DalsaTix.Integration.Common.Xml;

namespace DalsaTix.Core.Upgrades
{
    /// <summary>
    /// Holds one Errors collection that every upgrade routine on this instance adds to, so a caller
    /// can read all validation problems after one or more upgrade calls.
    /// </summary>
    [DataContract]
    public class RuleUpgrader
    {
        public RuleUpgrader()
        {
            // Starts with an empty collection so the routines can add to Errors without a null
            // check.
            this.Errors = new RuleValidationErrorCollection();
        }

        /// <summary>
        /// Only the no-exception path of BuildRuleValidationError adds to this collection, and
        /// nothing here clears it, so errors pile up across calls on the same instance.
        /// </summary>
        public RuleValidationErrorCollection Errors { get; set; }

        /// <summary>
        /// Runs the per-type upgrade for each value of RuleEditorType in enum order. There is no
        /// catch here, so an exception rethrown for one type skips all the types after it.
        /// </summary>
        public void UpgradeOldRules()
        {
            foreach (RuleEditorType ruleEditorType in Enum.GetValues(typeof(RuleEditorType)))
            {
                this.UpgradeOldRulesOfType(ruleEditorType);
            }
        }

        /// <summary>
        /// Runs one upgrade pass for a single rule type, logging Info002 when it finishes and
        /// Exception012 before rethrowing any exception. Types that no switch case names still log
        /// Info002 without doing any work.
        /// </summary>
        public void UpgradeOldRulesOfType(RuleEditorType ruleEditorType)
        {
            try
            {
                UpgradeReader upgradeReader = new UpgradeReader();
                // The reader is created fresh for each type, and its result decides whether there
                // is anything to upgrade.
                RuleMetaDataCollection rulesMetaData = upgradeReader.GetRulesOfType(ruleEditorType);
                // Forms rules are exempt from the empty check because UpgradeFormsRules ignores
                // this metadata and loads forms from the form repository itself.
                if (ruleEditorType != RuleEditorType.FormsRule)
                {
                    if (rulesMetaData == null || rulesMetaData.Count <= 0)
                    {
                        Logger.Log(LogMessage.Info003, LogCategory.Information, new object[] { ruleEditorType });
                        return;
                    }
                }

                // Picks the upgrade routine by editor type. Condition-style and XML-parameter
                // types share UpgradeRules, which then tells them apart by each rule's own
                // RuleType.
                switch (ruleEditorType)
                {
                    case RuleEditorType.TaskRule:
                    case RuleEditorType.ExecutionRule:
                    case RuleEditorType.QueryRule:
                    case RuleEditorType.ExpressionRule:
                    case RuleEditorType.SignDocumentsActivityUpdateRule:
                    case RuleEditorType.SupportingInfoRule:
                    case RuleEditorType.IntegrationQueryRule:
                    case RuleEditorType.IntegrationRestServiceRule:
                        this.UpgradeRules(rulesMetaData);
                        break;
                    case RuleEditorType.PreconditionRule:
                        this.UpgradePreconditions(rulesMetaData);
                        break;
                    case RuleEditorType.SkinRule:
                        this.UpgradeSkinRules(rulesMetaData);
                        break;
                    case RuleEditorType.PredictiveModelRule:
                        this.UpgradePredictiveModels(rulesMetaData);
                        break;
                    // No metadata is passed, because forms and form templates are read and written
                    // as whole objects instead of as rule rows.
                    case RuleEditorType.FormsRule:
                        this.UpgradeFormsRules();
                        break;
                    // UpgradeEmailRule edits the scripts in memory and never writes them. They
                    // reach storage only when UpgradeRules then finds a script still in the old
                    // format and writes it.
                    case RuleEditorType.SourceEmailAttributesRule:
                        this.UpgradeEmailRule(rulesMetaData);
                        this.UpgradeRules(rulesMetaData);
                        break;
                }

                // Logged only when the selected routine returns without throwing.
                Logger.Log(LogMessage.Info002, LogCategory.Information, new object[] { ruleEditorType });
            }
            catch (System.Exception ex)
            {
                // Logged with the type and message before the exception is rethrown unchanged, so
                // the caller still sees the original failure.
                Logger.Log(LogMessage.Exception012, LogCategory.Exception, new object[] { ruleEditorType, ex.Message });
                throw;
            }
        }

        /// <summary>
        /// Upgrades the rule-bearing actions of a form and of its mobile and tablet variants,
        /// returning the flag the parser sets when something changed. The one flag goes by ref
        /// through up to three UpdateFormActionsRules calls, and parser errors go into Errors.
        /// isImport is passed through unchanged.
        /// </summary>
        public bool UpdateFormActions(ConditionRuleParser conditionRuleParser, Model.Forms.Form form, bool isImport = false)
        {
            ArgumentValidator.ValidateForNotNull(nameof(conditionRuleParser), conditionRuleParser);
            ArgumentValidator.ValidateForNotNull(nameof(form), form);

            bool formUpgraded = false;
            // A layout with no actions is skipped before GetFormActions is called, and again when
            // none of its actions is one of the four rule-bearing types.
            if (form.Actions.Count > 0)
            {
                var formActions = this.GetFormActions(form);
                if (formActions != null && formActions.Count() > 0)
                {
                    // The filtered sequence is lazy, so the Count check above and this call each
                    // enumerate form.Actions.
                    conditionRuleParser.UpdateFormActionsRules(formActions, form, this.Errors, ref formUpgraded, isImport);
                }
            }
            // The mobile and tablet layouts are optional; a null variant is skipped, and otherwise
            // it is handled like the main form.
            if (form.MobileForm != null && form.MobileForm.Actions.Count > 0)
            {
                var formActions = this.GetFormActions(form.MobileForm);
                if (formActions != null && formActions.Count() > 0)
                {
                    conditionRuleParser.UpdateFormActionsRules(formActions, form.MobileForm, this.Errors, ref formUpgraded, isImport);
                }
            }
            if (form.TabletForm != null && form.TabletForm.Actions.Count > 0)
            {
                var formActions = this.GetFormActions(form.TabletForm);
                if (formActions != null && formActions.Count() > 0)
                {
                    conditionRuleParser.UpdateFormActionsRules(formActions, form.TabletForm, this.Errors, ref formUpgraded, isImport);
                }
            }
            return formUpgraded;
        }

        /// <summary>
        /// Re-checks the display rules of document or folder forms against the form's controls and
        /// swaps in the upgraded rule data when the parser reports a change. upgradeForm is shared
        /// with the caller, so it may already be true on entry.
        /// </summary>
        public void EvaluateAndUpgradeDocumentFolderFormRules(Model.Forms.Form form, ref bool upgradeForm)
        {
            ArgumentValidator.ValidateForNotNull(nameof(form), form);
            if (form.FormType.IsDocumentOrFolderForm() && form.Actions.Count > 0)
            {
                // Only DisplayRule actions are handled here; each one is cast to DisplayRuleAction
                // below.
                var displayRuleActions = form.Actions.Where(x => x.Identity.ActionType == FormActionType.DisplayRule);
                if (displayRuleActions.Count() > 0)
                {
                    // The control list is built once per form and reused for every display rule,
                    // because each rule is checked against the same controls.
                    FormControlCollection allControls = form.GetAllControlsOfForm(true, false);
                    foreach (FormAction action in displayRuleActions)
                    {
                        DisplayRuleAction displayRuleAction = action as DisplayRuleAction;
                        if (displayRuleAction.Rule != null && displayRuleAction.Rule.RuleData != null)
                        {
                            ConditionRuleParser parser = new ConditionRuleParser();
                            // The parser reads upgradeForm by ref and may set it, which tells the
                            // caller the form needs saving.
                            Rule ruleData = parser.VerifyAndUpgradeFormActionRuleData(displayRuleAction.Rule.RuleData, allControls, false, ref upgradeForm);
                            // The flag is shared across the loop, so once one action sets it, each
                            // later action also has its RuleData replaced by the parser's result.
                            if (upgradeForm)
                            {
                                displayRuleAction.Rule.RuleData = ruleData;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Upgrades a batch of rules according to each rule's own RuleType. XML parameter rules and
        /// Sign Documents settings have their own paths. Every other rule is test-parsed, and only
        /// rules whose parse throws InvalidOperationException are upgraded and written. One parser
        /// instance is shared by all the condition rules in the batch.
        /// </summary>
        private void UpgradeRules(RuleMetaDataCollection rulesMetaData)
        {
            ConditionRuleParser parser = new ConditionRuleParser();
            foreach (RuleMetaData ruleMetaData in rulesMetaData)
            {
                // These rules use Xml and are not conditional rules. So can't use the condition parser
                // They must be deserialized and upgraded differently
                if (ruleMetaData.RuleType == RuleEditorType.ExpressionRule ||
                    ruleMetaData.RuleType == RuleEditorType.SupportingInfoRule ||
                    ruleMetaData.RuleType == RuleEditorType.IntegrationQueryRule ||
                    ruleMetaData.RuleType == RuleEditorType.IntegrationRestServiceRule)
                {
                    // continue skips the condition-parser path below, which these XML scripts
                    // would not pass.
                    this.ReadRuleFromXmlAndUpgrade(ruleMetaData);
                    continue;
                }

                // Sign Documents settings are deserialized from the script and their document
                // templates converted in place, and the settings are then written back as XML.
                if (ruleMetaData.RuleType == RuleEditorType.SignDocumentsActivityUpdateRule)
                {
                    try
                    {
                        // Sign Documents settings are no longer a sequence of rule parameters
                        SignDocumentsActivitySettings settings = (SignDocumentsActivitySettings)XmlConverter.ConvertFromXml(ruleMetaData.Rule.Script, typeof(SignDocumentsActivitySettings));
                        ConditionRuleParser ruleParser = new ConditionRuleParser();
                        // A null result or templates already in the new format need no work, so
                        // the rule is neither rewritten nor written.
                        if (settings == null || ruleParser.AreDocumentTemplatesInNewFormat(settings))
                        {
                            continue;
                        }
                        ruleParser.UpgradeSignDocActivityDocumentTemplatesToRuleObjects(settings);
                        // The script is replaced only after the conversion, so the stored XML
                        // holds the converted templates.
                        ruleMetaData.Rule.Script = XmlConverter.ConvertToXml(settings);

                        // ruleParser performed the conversion above, so its IsValid reflects
                        // this conversion.
                        if (!ruleParser.IsValid)
                        {
                            this.BuildRuleValidationError(ruleMetaData);
                        }

                        // Update the Rule
                        UpgradeWriter upgradeWriter = new UpgradeWriter();
                        upgradeWriter.UpgradeRuleOfType(ruleMetaData);
                    }
                    catch (System.Exception ex)
                    {
                        this.BuildRuleValidationError(ruleMetaData, ex);
                    }
                }
                else
                {
                    // Exceptions other than InvalidOperationException are not caught here, so they
                    // leave UpgradeRules and end the run for this type.
                    try
                    {
                        // Try parsing the new rule to ensure that it is already upgraded
                        parser.TryParseRuleToNewFormat(ruleMetaData.Rule.Script);
                    }
                    catch (InvalidOperationException)
                    {
                        // Only rules that failed the new-format parse reach here, so rules already
                        // upgraded are never rewritten.
                        this.ValidateAndUpgradeRule(parser, ruleMetaData);
                    }
                }
            }
        }

        /// <summary>
        /// Upgrades one condition rule: placeholders found in the old script become RuleInputs, the
        /// parser rewrites the script using them, and the rule is written even if the parser ends
        /// invalid. A conversion exception goes to BuildRuleValidationError, which rethrows it.
        /// </summary>
        private void ValidateAndUpgradeRule(ConditionRuleParser parser, RuleMetaData ruleMetaData)
        {
            try
            {
                // The inputs must be taken from the old script before it is replaced on the next
                // line, because UpgradeRule needs them.
                ruleMetaData.Rule.RuleInputs = this.GetPlaceholdersFromCondition(ruleMetaData.Rule.Script);
                // The parser keeps an IsValid state from this call, which the check below reads.
                ruleMetaData.Rule.Script = parser.UpgradeRule(ruleMetaData.Rule.Script, ruleMetaData.Rule.RuleInputs, ruleMetaData.RuleType);

                if (!parser.IsValid)
                {
                    this.BuildRuleValidationError(ruleMetaData);
                }

                // Update the Rule
                UpgradeWriter upgradeWriter = new UpgradeWriter();
                ruleMetaData.RuleType = ruleMetaData.RuleType;
                // The rule is written even when a validation error was just recorded, so the
                // stored script is always the converted text.
                upgradeWriter.UpgradeRuleOfType(ruleMetaData);
            }
            catch (System.Exception ex)
            {
                this.BuildRuleValidationError(ruleMetaData, ex);
            }
        }

        /// <summary>
        /// Records or escalates a rule that could not be upgraded. With no exception it adds a
        /// RuleValidationError naming the process and node and carrying the unterminated-text
        /// message. With an exception it throws a system exception built from it, so callers that
        /// pass ex never get control back.
        /// </summary>
        private void BuildRuleValidationError(RuleMetaData ruleMetaData, System.Exception ex = null)
        {
            // This is to handle the scenario, when it is not possible to upgrade the rule at all we should log an error. (eg: when the rule contains unterminated string as described in #26993)
            ProcessReader reader = new ProcessReader();
            // The process and node lookup runs on both paths, even when an exception will be
            // thrown. The last argument is true only for task rules.
            ProcessActivityIdentity processActivity = reader.GetProcessAndNodeName(ruleMetaData.ProcessIdentity, ruleMetaData.NodeId, ruleMetaData.RuleType == RuleEditorType.TaskRule);

            // The no-exception path is used when the parser finished but reported the rule
            // invalid.
            if (ex is null)
            {
                RuleValidationError ruleValidationError = new RuleValidationError();
                ruleValidationError.ProcessIdentity.Id = processActivity.ProcessId;
                ruleValidationError.ProcessIdentity.Name = processActivity.ProcessName;
                ruleValidationError.ProcessIdentity.Version = processActivity.Version;
                ruleValidationError.NodeIdentity.Id = processActivity.NodeId;
                ruleValidationError.NodeIdentity.Name = processActivity.ActivityName;
                if (ruleMetaData.RuleType == RuleEditorType.TaskRule)
                {
                    ruleValidationError.NodeIdentity.NodeType = NodeType.Task;
                }
                ruleValidationError.ErrorMessage = string.Format(CultureInfo.CurrentCulture, ErrorStringResources.InvalidRuleUnterminatedText);
                this.Errors.Add(ruleValidationError);
                return;
            }

            // Every catch block that hands its exception to this method ends up rethrowing, which
            // aborts the batch that rule belongs to.
            throw ExceptionHandler.CreateSystemException(ex);
        }

        /// <summary>
        /// Upgrades each non-blank precondition script that fails the new-format parse. Blank or
        /// whitespace scripts are skipped without a parse, and a single parser is shared across the
        /// batch.
        /// </summary>
        private void UpgradePreconditions(RuleMetaDataCollection rulesMetaData)
        {
            ConditionRuleParser parser = new ConditionRuleParser();
            foreach (RuleMetaData ruleMetaData in rulesMetaData)
            {
                if (!string.IsNullOrWhiteSpace(ruleMetaData.Rule.Script))
                {
                    try
                    {
                        // Try parsing the new rule to ensure that it is already upgraded
                        parser.TryParseRuleToNewFormat(ruleMetaData.Rule.Script);
                    }
                    catch (InvalidOperationException)
                    {
                        this.ValidateAndUpgradePrecondition(parser, ruleMetaData);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds a precondition's rule text on its Rule object, then serializes that whole Rule
        /// to XML and stores the XML as the rule's Script. The rule type is forced to
        /// PreconditionRule before writing. Any exception goes to BuildRuleValidationError, which
        /// rethrows it.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "object is properly disposed")]
        private void ValidateAndUpgradePrecondition(ConditionRuleParser parser, Model.Rules.RuleMetaData ruleMetaData)
        {
            try
            {
                // This must run before serialization, because the parser fills in the Rule object
                // that the serializer then writes out.
                parser.BuildRuleTextForPrecondition(ruleMetaData.Rule);
                // The serializer is built from the runtime type, so a derived Rule type keeps its
                // own members in the XML.
                XmlSerializer xmlSerializer = new XmlSerializer(ruleMetaData.Rule.GetType());
                using (StringWriter stringWriter = new StringWriter(CultureInfo.InvariantCulture))
                {
                    using (XmlWriter xmlWriter = XmlWriter.Create(stringWriter))
                    {
                        xmlSerializer.Serialize(xmlWriter, ruleMetaData.Rule);
                        ruleMetaData.Rule.Script = stringWriter.ToString();
                    }
                }

                if (!parser.IsValid)
                {
                    this.BuildRuleValidationError(ruleMetaData);
                }

                // Update the Rule
                UpgradeWriter upgradeWriter = new UpgradeWriter();
                // Set explicitly so the writer stores the rule under the precondition type
                // whatever the metadata held.
                ruleMetaData.RuleType = RuleEditorType.PreconditionRule;
                upgradeWriter.UpgradeRuleOfType(ruleMetaData);
            }
            catch (System.Exception ex)
            {
                this.BuildRuleValidationError(ruleMetaData, ex);
            }
        }

        /// <summary>
        /// Scans a condition for identifiers and returns each one the parser accepts as a variable,
        /// as a RuleInput. For "Amount &gt; 10 AND #[Status]#" the markers are stripped first,
        /// giving "Amount &gt; 10 AND Status ". "Amount" and "Status" are candidates; the digits in
        /// "10" never set isValid, and AND is dropped by name. Each candidate is kept only if the
        /// character ending it passes ValidOperatorOrSpace and IsValidVariable accepts it. An empty
        /// or null condition returns an empty collection.
        /// </summary>
        private RuleInputCollection GetPlaceholdersFromCondition(string conditionText)
        {
            RuleInputCollection ruleInputs = new RuleInputCollection();

            if (!string.IsNullOrEmpty(conditionText))
            {
                // Fixup Expression Variables - a space can not be a part of variable name. So following regular expression is used to remove all spaces from Expression variables.
                ConditionRuleParser parser = new ConditionRuleParser();
                // Spaces are removed from expression variable names before scanning, because a
                // space would split one name into two tokens.
                conditionText = parser.FixupExpressionVariables(conditionText);

                // Remove the #[ from the beginning of the placeholder name
                conditionText = conditionText.Replace("#[", string.Empty);

                // Remove the ]# from the end of the placholder name
                conditionText = conditionText.Replace("]#", string.Empty);
                // The added trailing space gives the last identifier a following character, which
                // sends it through the flush branch below.
                conditionText = conditionText.PadRight(conditionText.Length + 1, ' ');
                char[] ruleCharList = conditionText.ToCharArray();
                StringBuilder builder = new StringBuilder();
                bool isValid = false;
                // Toggled at each double quote, so letters and digits inside a string literal are
                // never gathered as identifiers.
                bool isInsideString = false;
                for (int i = 0; i < ruleCharList.Length; i++)
                {
                    // A dot extends a name only after a letter has started it, so "Order.Total"
                    // stays one token while a leading dot does not start one.
                    if (StringHelper.ValidAlpha(conditionText[i]) || (conditionText[i] == '.' && isValid))
                    {
                        if (!isInsideString)
                        {
                            isValid = true;
                            builder.Append(conditionText[i].ToString());
                            continue;
                        }
                    }
                    // Digits are appended whether or not a name has started, but they alone never
                    // set isValid, so a bare number is cleared at the next separator without
                    // becoming an input.
                    if (char.IsNumber(conditionText[i]) && !isInsideString)
                    {
                        builder.Append(conditionText[i].ToString());
                    }
                    else
                    {
                        // A quote only flips the string state; it does not flush the builder.
                        if (conditionText[i].CompareTo('"') == 0)
                        {
                            isInsideString = !isInsideString;
                        }
                        else
                        {
                            // Any other character ends the current token, which is tested and then
                            // cleared whether or not it is kept.
                            string ruleItemName = builder.ToString();
                            // Logical operators and boolean literals are dropped
                            // case-insensitively, along with anything Enums.IsKeyword reports.
                            if (isValid &&
                                !Enums.IsKeyword(ruleItemName) &&
                                (StringHelper.ValidOperatorOrSpace(conditionText[i]) || i == ruleCharList.Length) &&
                                string.Compare(ruleItemName, "AND", StringComparison.OrdinalIgnoreCase) != 0 &&
                                string.Compare(ruleItemName, "OR", StringComparison.OrdinalIgnoreCase) != 0 &&
                                string.Compare(ruleItemName, "NOT", StringComparison.OrdinalIgnoreCase) != 0 &&
                                string.Compare(ruleItemName, "True", StringComparison.OrdinalIgnoreCase) != 0 &&
                                string.Compare(ruleItemName, "False", StringComparison.OrdinalIgnoreCase) != 0)
                            {
                                // The marker token is replaced with a dot before the name is
                                // checked, so a name containing it is stored with a dot in its
                                // place.
                                ruleItemName = ruleItemName.Replace("_3056B503785B4162AB112D9C72F58E08_", ".");
                                if (parser.IsValidVariable(ruleItemName))
                                {
                                    RuleInput ruleInput = new RuleInput();
                                    ruleInput.Id = ruleItemName;
                                    if (!ruleInputs.Contains(ruleInput))
                                    {
                                        ruleInputs.Add(ruleInput);
                                    }
                                }
                            }
                            // The builder and isValid are reset after every separator so the next
                            // token starts clean.
                            builder.Remove(0, builder.Length);
                            isValid = false;
                        }
                    }
                }
            }

            return ruleInputs;
        }

        /// <summary>
        /// Upgrades each skin rule whose script fails the new-format parse, using one shared
        /// parser. Other exceptions from the parse are not caught here.
        /// </summary>
        private void UpgradeSkinRules(RuleMetaDataCollection rulesMetaData)
        {
            ConditionRuleParser parser = new ConditionRuleParser();
            foreach (RuleMetaData ruleMetaData in rulesMetaData)
            {
                try
                {
                    // Try parsing the new rule to ensure that it is already upgraded
                    parser.TryParseRuleToNewFormat(ruleMetaData.Rule.Script);
                }
                catch (InvalidOperationException)
                {
                    this.ValidateAndUpgradeSkinRules(parser, ruleMetaData);
                }
            }
        }

        /// <summary>
        /// Rebuilds a skin rule from the criterion in its old XML, replaces ruleMetaData.Rule with
        /// the result, serializes that into its Script, and writes it as a SkinRule. Unlike the
        /// other routines, a failure here becomes a user exception naming the skin instead of going
        /// through BuildRuleValidationError.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "object is properly disposed")]
        private void ValidateAndUpgradeSkinRules(ConditionRuleParser parser, RuleMetaData ruleMetaData)
        {
            try
            {
                SkinRuleEntity skinRuleEntity = (SkinRuleEntity)XmlConverter.ConvertFromXml(ruleMetaData.Rule.Script, typeof(SkinRuleEntity));

                // The whole Rule object is replaced, so only what GetSkinRuleFromCriterion sets is
                // kept from here on.
                ruleMetaData.Rule = parser.GetSkinRuleFromCriterion(skinRuleEntity.criterion);

                XmlSerializer xmlSerializer = new XmlSerializer(ruleMetaData.Rule.GetType());
                using (StringWriter stringWriter = new StringWriter(CultureInfo.InvariantCulture))
                {
                    using (XmlWriter xmlWriter = XmlWriter.Create(stringWriter))
                    {
                        xmlSerializer.Serialize(xmlWriter, ruleMetaData.Rule);
                        ruleMetaData.Rule.Script = stringWriter.ToString();
                    }
                }

                if (!parser.IsValid)
                {
                    this.BuildRuleValidationError(ruleMetaData);
                }

                // Update the Rule
                UpgradeWriter upgradeWriter = new UpgradeWriter();
                ruleMetaData.RuleType = RuleEditorType.SkinRule;
                upgradeWriter.UpgradeRuleOfType(ruleMetaData);
            }
            catch (System.Exception ex)
            {
                // This also catches an exception from BuildRuleValidationError above, so a failed
                // lookup surfaces as this skin error.
                throw ExceptionHandler.CreateUserException(ErrorCode.Unhandled004, null, ruleMetaData.SkinVersion, ruleMetaData.SkinName, ex.Message);
            }
        }

        /// <summary>
        /// Moves each predictive model's score-rule criteria into RuleData and stores the model
        /// without the criteria. Blank scripts and models with no criteria are left alone and not
        /// written. A model written this way has no criteria in its XML, so a later run leaves it
        /// untouched.
        /// </summary>
        private void UpgradePredictiveModels(RuleMetaDataCollection rulesMetaData)
        {
            ConditionRuleParser parser = new ConditionRuleParser();
            foreach (RuleMetaData ruleMetaData in rulesMetaData)
            {
                if (!string.IsNullOrWhiteSpace(ruleMetaData.Rule.Script))
                {
                    try
                    {
                        PredictiveModelEntity predictiveModel = (PredictiveModelEntity)XmlConverter.ConvertFromXml(ruleMetaData.Rule.Script, typeof(PredictiveModelEntity));

                        // Each link is checked because a model may have no score rules, a null
                        // criterion list, or an empty one.
                        if (predictiveModel.ScoreRules != null && predictiveModel.ScoreRules.Criterion != null && predictiveModel.ScoreRules.Criterion.Count > 0)
                        {
                            predictiveModel.ScoreRules.RuleData = parser.GetRuleFromCriterion(predictiveModel.ScoreRules.Criterion);

                            // Remove the criteria
                            XmlAttributeOverrides attrOverrides = new XmlAttributeOverrides();
                            XmlAttributes conditionAttr = new XmlAttributes();

                            // Ignore the Conditions property
                            conditionAttr.XmlIgnore = true;
                            // XmlIgnore on ProcessScoreRuleData.Criterion keeps the criteria out
                            // of the new XML, so only the converted RuleData is stored.
                            attrOverrides.Add(typeof(ProcessScoreRuleData), "Criterion", conditionAttr);

                            // The overrides apply only to this serialization; the in-memory model
                            // still holds its criteria.
                            ruleMetaData.Rule.Script = XmlConverter.ConvertToXml(predictiveModel, attrOverrides);

                            if (!parser.IsValid)
                            {
                                this.BuildRuleValidationError(ruleMetaData);
                            }

                            // Update the Rule
                            UpgradeWriter upgradeWriter = new UpgradeWriter();
                            upgradeWriter.UpgradeRuleOfType(ruleMetaData);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        this.BuildRuleValidationError(ruleMetaData, ex);
                    }
                }
            }
        }

        /// <summary>
        /// Deserializes a script into the parameters object and sends it to the handler for its
        /// RuleType. A failure to deserialize is not caught here, so it leaves UpgradeRules.
        /// </summary>
        private void ReadRuleFromXmlAndUpgrade(RuleMetaData ruleMetaData)
        {
            // Each handler below reads the same deserialized object and, for the types that change
            // it, serializes it back into the Script.
            parameters paramMappings = (parameters)XmlConverter.ConvertFromXml(ruleMetaData.Rule.Script, typeof(parameters));

            if (ruleMetaData.RuleType == RuleEditorType.ExpressionRule)
            {
                this.UpgradeExpressionRule(paramMappings, ruleMetaData);
                return;
            }

            if (ruleMetaData.RuleType == RuleEditorType.SupportingInfoRule)
            {
                this.UpgradeSupportingInfoRules(paramMappings, ruleMetaData);
                return;
            }

            // Integration query rules get no already-upgraded check here:
            // ValidateRuleAndConvertToNewFormat is run on each one, and the result is always
            // written.
            if (ruleMetaData.RuleType == RuleEditorType.IntegrationQueryRule)
            {
                try
                {
                    ConditionRuleParser parser = new ConditionRuleParser();
                    parser.ValidateRuleAndConvertToNewFormat(paramMappings);

                    ruleMetaData.Rule.Script = this.ConvertParametersToXml(paramMappings);

                    if (!parser.IsValid)
                    {
                        this.BuildRuleValidationError(ruleMetaData);
                    }

                    // Update the Rule
                    UpgradeWriter upgradeWriter = new UpgradeWriter();
                    upgradeWriter.UpgradeRuleOfType(ruleMetaData);
                }
                catch (System.Exception ex)
                {
                    this.BuildRuleValidationError(ruleMetaData, ex);
                }
            }
            else if (ruleMetaData.RuleType == RuleEditorType.IntegrationRestServiceRule)
            {
                this.UpgradeRestServiceRule(paramMappings, ruleMetaData);
            }
        }

        /// <summary>
        /// Upgrades the condition held in the first parameter named "customerData", using the
        /// values listed under the "variables" parameter as its inputs. The rule is written only
        /// when that condition fails the new-format parse. Other parameter names are passed over.
        /// </summary>
        private void UpgradeSupportingInfoRules(parameters paramMappings, RuleMetaData ruleMetaData)
        {
            foreach (Parameter parameter in paramMappings.param)
            {
                if (parameter.Name == "customerData")
                {
                    // The input list comes from a separate parameter, and the first SubMember of
                    // each of its members holds the input's Id.
                    Parameter parameterVariables = paramMappings.param.Find(i => i.Name == "variables");
                    RuleInputCollection ruleInputs = new RuleInputCollection();
                    foreach (Member customerDataMember in parameterVariables.Member)
                    {
                        RuleInput ruleInput = new RuleInput();
                        // Unlike GetPlaceholdersFromCondition, this adds inputs without a Contains
                        // check, so repeated names are added again.
                        ruleInput.Id = customerDataMember.SubMember[0].Value;
                        ruleInputs.Add(ruleInput);
                    }

                    ConditionRuleParser parser = new ConditionRuleParser();
                    try
                    {
                        // Try parsing the new rule to ensure that it is already upgraded
                        parser.TryParseRuleToNewFormat(parameter.Value);
                    }
                    catch (InvalidOperationException)
                    {
                        this.ValidateAndUpgradeSupportingInfo(paramMappings, ruleMetaData, parameter, ruleInputs, parser);

                        UpgradeWriter upgradeWriter = new UpgradeWriter();
                        upgradeWriter.UpgradeRuleOfType(ruleMetaData);

                    }
                    // Stops after the first customerData parameter, so only one condition per rule
                    // is upgraded.
                    break;
                }
            }
        }

        /// <summary>
        /// Rewrites the supporting-info condition in place on its Parameter and re-serializes the
        /// whole parameters object into the rule's Script. Writing is left to the caller. A
        /// conversion exception goes to BuildRuleValidationError, which rethrows it.
        /// </summary>
        private void ValidateAndUpgradeSupportingInfo(parameters paramMappings, RuleMetaData ruleMetaData, Parameter param, RuleInputCollection ruleInputs, ConditionRuleParser parser)
        {
            try
            {
                param.Value = parser.UpgradeRule(param.Value, ruleInputs, RuleEditorType.SupportingInfoRule);

                ruleMetaData.Rule.Script = this.ConvertParametersToXml(paramMappings);
                if (!parser.IsValid)
                {
                    this.BuildRuleValidationError(ruleMetaData);
                }
            }
            catch (System.Exception ex)
            {
                this.BuildRuleValidationError(ruleMetaData, ex);
            }
        }

        /// <summary>
        /// Upgrades each calculation in an expression rule by position: param[1] holds the members,
        /// member 1 lists the input variables, and member 2 lists the calculations. Each
        /// calculation's first SubMember holds its code, which is upgraded in place only when it
        /// fails the new-format parse. The script is then re-serialized and written, even when no
        /// calculation changed.
        /// </summary>
        private void UpgradeExpressionRule(parameters paramMappings, RuleMetaData ruleMetaData)
        {
            // Only the second parameter for expression rule needs to be updated.
            ConditionRuleParser parser = new ConditionRuleParser();
            // These fixed indexes assume the old expression layout; a shorter list throws, and the
            // exception is not caught here.
            var parameters = paramMappings.param[1].Member;
            Member memberVariables = parameters[1];
            Member memberCalculations = parameters[2];

            // First update all the input variables into collection
            RuleInputCollection ruleInputs = new RuleInputCollection();
            foreach (Member variable in memberVariables.SubMember)
            {
                RuleInput ruleInput = new RuleInput();
                // The first SubMember of each variable entry holds the input's Id.
                ruleInput.Id = variable.SubMember[0].Value;
                ruleInputs.Add(ruleInput);
            }

            foreach (Member calculation in memberCalculations.SubMember)
            {
                Member memberVariableName = calculation.SubMember[0];

                try
                {
                    // Try parsing the new rule to ensure that it is already upgraded
                    parser.TryParseRuleToNewFormat(memberVariableName.Value);
                }
                catch (InvalidOperationException)
                {
                    this.ValidateAndUpgradeExpression(parser, ruleInputs, memberVariableName, ruleMetaData);
                }
            }

            // The rule is re-serialized after all calculations, because each upgrade only changed
            // a Member value inside paramMappings.
            UpgradeWriter upgradeWriter = new UpgradeWriter();
            ruleMetaData.Rule.Script = this.ConvertParametersToXml(paramMappings);
            upgradeWriter.UpgradeRuleOfType(ruleMetaData);
        }

        private void ValidateAndUpgradeExpression(ConditionRuleParser parser, RuleInputCollection ruleInputs, Member memberCalculationCode, RuleMetaData ruleMetaData)
        {
            try
            {
                memberCalculationCode.Value = parser.UpgradeRule(memberCalculationCode.Value, ruleInputs, RuleEditorType.ExpressionRule);

                if (!parser.IsValid)
                {
                    this.BuildRuleValidationError(ruleMetaData);
                }
            }
            catch (System.Exception ex)
            {
                this.BuildRuleValidationError(ruleMetaData, ex);
            }
        }

        /// <summary>
        /// Converts REST service parameters in place, records an error if the parser ends invalid,
        /// then re-serializes and writes the rule in every case. A conversion exception goes to
        /// BuildRuleValidationError, which rethrows it.
        /// </summary>
        private void UpgradeRestServiceRule(parameters paramMappings, RuleMetaData ruleMetaData)
        {
            try
            {
                ConditionRuleParser parser = new ConditionRuleParser();
                parser.UpgradeRestServiceParameters(paramMappings);
                if (!parser.IsValid)
                {
                    this.BuildRuleValidationError(ruleMetaData);
                }

                UpgradeWriter upgradeWriter = new UpgradeWriter();
                ruleMetaData.Rule.Script = this.ConvertParametersToXml(paramMappings);
                upgradeWriter.UpgradeRuleOfType(ruleMetaData);
            }
            catch (System.Exception ex)
            {
                this.BuildRuleValidationError(ruleMetaData, ex);
            }
        }

        /// <summary>
        /// Serializes a parameters object and returns just the parameters element's XML without the
        /// xsd and xsi namespace declarations that XmlSerializer adds to the root. Returning
        /// OuterXml of the element also drops any XML declaration from the output.
        /// </summary>
        private string ConvertParametersToXml(parameters parameters)
        {
            string ruleText = XmlConverter.ConvertToXml(parameters);
            XmlDocument doc = XmlHelper.GetXmlDocument(ruleText, null);
            var parameterStartElement = doc.SelectSingleNode("//parameters");

            // Remove namespace attributes
            XmlAttribute attr = (XmlAttribute)parameterStartElement.Attributes["xmlns:xsd"];
            XmlAttribute attr2 = (XmlAttribute)parameterStartElement.Attributes["xmlns:xsi"];
            parameterStartElement.Attributes.Remove(attr);
            parameterStartElement.Attributes.Remove(attr2);
            // OuterXml is taken after the attributes are removed, so the returned text no longer
            // has them.
            return parameterStartElement.OuterXml.ToString();
        }

        /// <summary>
        /// Upgrades rules inside every stored form and form template. Capture forms also have
        /// "System.String" variables changed to the Text type. A form or template is saved only
        /// when something changed. One parser, loaded with the session variables, serves every form
        /// and template.
        /// </summary>
        private void UpgradeFormsRules()
        {
            IUpgradeRepository formRepo = RepositoryFactory.CreateUpgradeRepository();
            IFormRepository formRepository = RepositoryFactory.CreateFormRepository();
            // The empty string collection and flags ask the repository for full forms, whose
            // actions and variables this upgrade reads and edits.
            var fullForms = formRepository.GetForms2(new Model.StringCollection(), null, true, true);
            IVariableRepository variableRepository = RepositoryFactory.CreateVariableRepository();
            SessionVariableCollection sessionVariables = new SessionVariableCollection();
            sessionVariables = variableRepository.GetSessionVariables(null);

            ConditionRuleParser conditionRuleParser = new ConditionRuleParser();
            // The parser needs the session variables before any form action is upgraded.
            conditionRuleParser.SessionVariables = sessionVariables;

            if (fullForms != null && fullForms.Count > 0)
            {
                foreach (var form in fullForms)
                {
                    bool isFormUpgradeRequired = false;
                    // Change Form Variables Type
                    if (form.FormType.IsCaptureForm())
                    {
                        foreach (var formVariable in form.FormVariables)
                        {
                            // Change variable of type string to Text
                            if (formVariable.VariableType.ToString() == "System.String")
                            {
                                // The type name is compared as text and replaced with the Text
                                // enum's name, and the form is marked for saving.
                                formVariable.VariableType = FormVariableType.Text.ToString();
                                isFormUpgradeRequired = true;
                            }
                        }
                    }

                    // Actions are checked for every form, capture or not, and either kind of
                    // change triggers one save below.
                    bool isActionFormUpgrade = this.UpdateFormActions(conditionRuleParser, form);

                    if (isActionFormUpgrade || isFormUpgradeRequired)
                    {
                        formRepo.UpdateFormData(form);
                    }
                }
            }

            // Templates get only the action upgrade, applied to their FormData, and are saved
            // through their own repository call.
            var formTemplates = formRepository.GetFormTemplates2();
            if (formTemplates != null && formTemplates.Count > 0)
            {
                foreach (var formTemplate in formTemplates)
                {
                    bool isActionFormUpgrade = this.UpdateFormActions(conditionRuleParser, formTemplate.FormData);

                    if (isActionFormUpgrade)
                    {
                        formRepo.UpdateFormTemplateData(formTemplate);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a lazy filter over the form's actions for the four types whose rules the parser
        /// upgrades. Each enumeration re-reads form.Actions.
        /// </summary>
        private IEnumerable<FormAction> GetFormActions(Model.Forms.Form form)
        {
            return form.Actions.Where(x => x.Identity.ActionType == FormActionType.RuleAction ||
                                         x.Identity.ActionType == FormActionType.DisplayRule ||
                                         x.Identity.ActionType == FormActionType.SetFormVariableValueAction ||
                                         x.Identity.ActionType == FormActionType.LookupAction);
        }

        /// <summary>
        /// Runs each rule's script through UpdateEmailNodeXml, using one parser for the whole
        /// batch. Results stay in memory for UpgradeRules to write.
        /// </summary>
        private void UpgradeEmailRule(RuleMetaDataCollection rules)
        {
            ConditionRuleParser parser = new ConditionRuleParser();
            foreach (var rule in rules)
            {
                try
                {
                    // The script is replaced before the IsValid check, so an invalid result is
                    // kept and the error is recorded beside it.
                    rule.Rule.Script = parser.UpdateEmailNodeXml(rule.Rule.Script);
                    if (!parser.IsValid)
                    {
                        this.BuildRuleValidationError(rule);
                    }
                }
                catch (System.Exception ex)
                {
                    this.BuildRuleValidationError(rule, ex);
                }
            }
        }
    }
}

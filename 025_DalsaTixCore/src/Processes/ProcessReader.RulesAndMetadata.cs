/*
 * Collects the document types a process can produce, finds which document groups and folder types
 * refer to a business rule, and passes many process lookups through to the process repository.
 * Most methods check their arguments, open a TransactionScope with
 * TransactionScopeOption.Suppress, call a newly created process repository, complete the scope and
 * return the result. GetDocumentTypesForProcess, GetExtractionGroupsAssociatedWithBusinessRule and
 * GetFoldersAssociatedWithBusinessRule use a CaptureConfigurationReader instead and walk the
 * loaded capture models. The folder search uses GetSubfolderTypesRuleValidators and
 * ValidatorsUsedinBuinessRule to go down every level of child folder types. Each match is recorded
 * under the top-level folder type.
 */
using System;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Activities.CaptureActivities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Variables;
using Action = DalsaTix.Core.Model.Capture.Action;
using Capture = DalsaTix.Core.Capture;
using FolderType = DalsaTix.Core.Model.Capture.FolderType;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
using MappedItemIdentity = DalsaTix.Core.Model.MappedItemIdentity;

namespace DalsaTix.Core.Processes
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
    public partial class ProcessReader
    {
        /// <summary>
        /// Gathers classification group identities from the process capture settings and from the
        /// capture nodes of the process. If it finds at least one, it returns the document type
        /// with the fixed id below, when that type exists, followed by the document types of each
        /// group. If no group is found, it returns an empty collection.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        public DocumentTypeCollection GetDocumentTypesForProcess(ProcessIdentity processIdentity)
        {
            DocumentTypeCollection documentTypeCollection = new DocumentTypeCollection();
            // This collection is filled first by the capture settings and then by the node loop,
            // and it decides whether any document types are loaded at all.
            ClassificationGroupIdentityCollection classificationGroupIdentities = new ClassificationGroupIdentityCollection();
            ProcessReader processReader = new ProcessReader();
            ProcessCaptureSettings processCaptureSettings = processReader.GetProcessCaptureSettings(processIdentity);
            // A group counts only if it is non-null and its Id is not blank, so a settings group
            // whose Id is whitespace is skipped.
            if ((processCaptureSettings.ClassificationGroup != null) && !String.IsNullOrWhiteSpace(processCaptureSettings.ClassificationGroup.Id))
            {
                // The collection is still empty at this point, so plain Add is enough; the node
                // cases below use AddUnique when they add more groups.
                classificationGroupIdentities.Add(processCaptureSettings.ClassificationGroup);
            }
            Process process = processReader.GetProcess(processIdentity, false);
            foreach (Node processNode in process.Nodes)
            {
                // Validation, scan, separation-classification and document-review capture nodes
                // are handled the same way, by reading their own ClassificationGroup. Composite
                // activities are searched through their actions, and every other node type is
                // ignored.
                switch (processNode.NodeType)
                {
                    case NodeType.ValidationCaptureActivity:
                        var validationCaptureActivity = processNode as ValidationCaptureActivity;
                        if ((validationCaptureActivity.ClassificationGroup != null) && !String.IsNullOrWhiteSpace(validationCaptureActivity.ClassificationGroup.Id))
                        {
                            classificationGroupIdentities.AddUnique(validationCaptureActivity.ClassificationGroup);
                        }
                        break;
                    case NodeType.ScanCaptureActivity:
                        var scanCaptureActivity = processNode as ScanCaptureActivity;
                        if ((scanCaptureActivity.ClassificationGroup != null) && !String.IsNullOrWhiteSpace(scanCaptureActivity.ClassificationGroup.Id))
                        {
                            classificationGroupIdentities.AddUnique(scanCaptureActivity.ClassificationGroup);
                        }
                        break;
                    case NodeType.SeparationClassificationCaptureActivity:
                        var separationClassificationCaptureActivity = processNode as SeparationClassificationCaptureActivity;
                        if ((separationClassificationCaptureActivity.ClassificationGroup != null) && !String.IsNullOrWhiteSpace(separationClassificationCaptureActivity.ClassificationGroup.Id))
                        {
                            classificationGroupIdentities.AddUnique(separationClassificationCaptureActivity.ClassificationGroup);
                        }
                        break;
                    case NodeType.DocumentReviewCaptureActivity:
                        var documentReviewCaptureActivity = processNode as DocumentReviewCaptureActivity;
                        if ((documentReviewCaptureActivity.ClassificationGroup != null) && !String.IsNullOrWhiteSpace(documentReviewCaptureActivity.ClassificationGroup.Id))
                        {
                            classificationGroupIdentities.AddUnique(documentReviewCaptureActivity.ClassificationGroup);
                        }
                        break;
                    case NodeType.CompositeActivity:
                        var compositeActivity = processNode as CompositeActivity;
                        // A composite activity adds groups only when its settings are
                        // CompositeCaptureActivitySettings. Other composite activities add
                        // nothing.
                        if ((compositeActivity != null) && (compositeActivity.ActivitySettings is CompositeCaptureActivitySettings))
                        {
                            Actions compositeActivityActions = ((CompositeCaptureActivitySettings)(compositeActivity.ActivitySettings)).Actions;
                            if (compositeActivityActions != null)
                            {
                                foreach (Action action in compositeActivityActions)
                                {
                                    // Only SeparationClassificationCapture actions add a group
                                    // here, and the only check is that the group is non-null, with
                                    // no blank-Id check. An action group with an empty Id is
                                    // therefore still collected.
                                    if ((action.ActionType == CpuServerActionType.SeparationClassificationCapture) && (action.SeparationClassificationCaptureActivitySettings.ClassificationGroup != null))
                                    {
                                        classificationGroupIdentities.AddUnique(action.SeparationClassificationCaptureActivitySettings.ClassificationGroup);
                                    }
                                }
                            }
                        }
                        break;
                }
            }
            // With no groups, even the fixed-id document type is left out. For example, a process
            // whose settings group is null and that has no capture nodes returns an empty
            // collection.
            if (classificationGroupIdentities.Count > 0)
            {
                DocumentTypeIdentity unclassifiedDocumentTypeIdentity = new DocumentTypeIdentity();
                // The fixed id is looked up before any group, so when the type exists it is always
                // the first entry of the result.
                unclassifiedDocumentTypeIdentity.Id = "298D0A0CFE2342A4BB66E240E9E2967D";
                Capture.CaptureConfigurationReader captureConfigurationReader = new Capture.CaptureConfigurationReader();
                DocumentType unclassifiedDocumentTypeResult = captureConfigurationReader.GetDocumentType(unclassifiedDocumentTypeIdentity);
                // A missing fixed-id type is skipped quietly, and the group document types are
                // still added.
                if(unclassifiedDocumentTypeResult != null)
                {
                documentTypeCollection.Add(unclassifiedDocumentTypeResult);
                }
                foreach (ClassificationGroupIdentity classificationGroupIdentity in classificationGroupIdentities)
                {
                    // Version is set to 0 on each collected identity before its document types are
                    // requested.
                    classificationGroupIdentity.Version = 0;
                    DocumentTypeCollection classificationGroupDocumentTypes = captureConfigurationReader.GetDocumentTypes(classificationGroupIdentity);
                    // Results are appended in collection order, so the capture-settings group,
                    // when present, comes before the groups found on nodes. AddRange does not
                    // check for types that also appear under another group.
                    documentTypeCollection.AddRange(classificationGroupDocumentTypes);
                }
            }
            return documentTypeCollection;
        }

        /// <summary>
        /// Returns the process rules of the given editor type. The empty collection made first is
        /// replaced by whatever the repository returns.
        /// </summary>
        public RuleMetaDataCollection GetRulesOfType(ProcessIdentity processIdentity, RuleInputCollection allVariables,
                                                     RuleEditorType ruleType)
        {
            var rules = new RuleMetaDataCollection();
            // The scope is requested with TransactionScopeOption.Suppress, so the repository read
            // runs outside any ambient transaction. Complete is called before the using block
            // disposes the scope. The same pattern repeats in the pass-through methods below.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                rules = RepositoryFactory.CreateProcessRepository().GetRules(processIdentity, allVariables, ruleType);
                transactionScope.Complete();
            }
            return rules;
        }

        /// <summary>
        /// Shortens a dotted database version to its first part plus a shortened second part. For
        /// example, "2.345678" becomes "2.3" and "10.5" stays "10.5".
        /// </summary>
        public string GetMajorMinorDBVersion(string databaseVersion)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("databaseVersion", databaseVersion);
            var versionParts = databaseVersion.Split('.');
            string buildVersion = string.Empty;
            // Only a version with exactly two parts and a six-character second part is cut down to
            // that part's first character.
            if (versionParts.Length == 2 && versionParts[1].Length == 6)
            {
                buildVersion = versionParts[1].Substring(0, 1);
            }
            else
            {
                // In every other case the second part is kept whole.
                buildVersion = versionParts[1];
            }

            // Any parts after the second are dropped, so "1.2.3" becomes "1.2".
            databaseVersion = versionParts[0] + "." + buildVersion;
            return databaseVersion;
        }

        /// <summary>
        /// Gets the unique name the repository holds for the process, without checking the identity
        /// first.
        /// </summary>
        public string GetUniqueProcessName(ProcessIdentity processIdentity)
        {
            string uniqueProcessName = null;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                uniqueProcessName = RepositoryFactory.CreateProcessRepository().GetUniqueProcessName(processIdentity);
                transactionScope.Complete();
            }
            return uniqueProcessName;
        }

        /// <summary>
        /// Gets the process and node name for a node of the process; isDecisionNode is passed to
        /// the repository unchanged. The identity and its Id are checked before any scope is
        /// opened.
        /// </summary>
        public ProcessActivityIdentity GetProcessAndNodeName(ProcessIdentity processIdentity, Int16 nodeId, bool isDecisionNode)
        {
            var result = new ProcessActivityIdentity();
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                result = RepositoryFactory.CreateProcessRepository().GetProcessAndNodeName(processIdentity, nodeId, isDecisionNode);
                transactionScope.Complete();
            }
            return result;
        }

        /// <summary>
        /// Returns nothing and fills the collection the caller passes in. The caller owns that
        /// collection, and it must not be null.
        /// </summary>
        public void GetProcessAssociationsWithServerVariables(ProcessIdentity processIdentity, VariableAssociationCollection serverVariableAssociations)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateForNotNull("serverVaraibleAssoications", serverVariableAssociations);
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                RepositoryFactory.CreateProcessRepository().GetProcessAssociationsWithServerVariables(processIdentity, serverVariableAssociations);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Gets the integration sites linked to the process, straight from the repository.
        /// </summary>
        public IntegrationSiteIdentityCollection GetAssociatedIntegrations(ProcessIdentity processIdentity)
        {
            var integrationSites = new IntegrationSiteIdentityCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                integrationSites = RepositoryFactory.CreateProcessRepository().GetAssociatedIntegrations(processIdentity);
                transactionScope.Complete();
            }
            return integrationSites;
        }

        /// <summary>
        /// Asks the repository whether the given reference id and type are used in a process, and
        /// returns its answer.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InForms")]
        public bool IsReferenceUsedInProcess(string referenceId, Int16 referenceType)
        {
            bool isReferenceUsed = false;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                isReferenceUsed = RepositoryFactory.CreateProcessRepository().IsReferenceUsedInProcess(referenceId, referenceType);
                transactionScope.Complete();
            }
            return isReferenceUsed;
        }

        /// <summary>
        /// Only custom formatters are requested, because FieldFormatterType.Custom is always passed
        /// to the repository.
        /// </summary>
        public FormatterIdentityCollection GetFormattersAssociatedWithBusinessRule(BusinessRuleIdentity businessRuleIdentity)
        {
            var formatters = new FormatterIdentityCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                formatters = RepositoryFactory.CreateProcessRepository().GetFormattersAssociatedWithBusinessRule(businessRuleIdentity, FieldFormatterType.Custom);
                transactionScope.Complete();
            }
            return formatters;
        }

        /// <summary>
        /// Looks through every active document group for document types whose field validators or
        /// document validators refer to the given rule. It returns the identities of the groups it
        /// finds.
        /// </summary>
        public DocumentGroupIdentityCollection GetExtractionGroupsAssociatedWithBusinessRule(BusinessRuleIdentity businessRuleIdentity)
        {
            ArgumentValidator.ValidateForNotNull("businessRuleIdentity", businessRuleIdentity);
            DocumentGroupIdentityCollection documentGroups = new DocumentGroupIdentityCollection();
            Capture.CaptureConfigurationReader captureConfigurationReader = new Capture.CaptureConfigurationReader();
            DocumentGroupFilter documentGroupFilter = new DocumentGroupFilter();
            documentGroupFilter.Status = CaptureItemStatus.Active;
            DocumentGroupSummaryCollection documentGroupSummaries = captureConfigurationReader.GetDocumentGroups(documentGroupFilter);
            // The summaries carry only identities, so each group is loaded in full to reach its
            // document types and validators.
            foreach (DocumentGroupSummary documentGroupSummary in documentGroupSummaries)
            {
                DocumentGroup documentGroup = captureConfigurationReader.GetDocumentGroup(documentGroupSummary.Identity);
                foreach (DocumentType documentType in documentGroup.DocumentTypes)
                {
                    // Field validators are filtered by FieldValidatorType.BusinessRule and then
                    // compared by rule Id, ignoring case.
                    foreach (FieldValidator documentGroupFieldValidator in documentType.FieldValidators.FindAll(x => x.FieldValidatorType == FieldValidatorType.BusinessRule))
                    {
                        BusinessRuleFieldValidator businessRuleFieldValidator = documentGroupFieldValidator as BusinessRuleFieldValidator;
                        if (String.Equals(businessRuleIdentity.Id, businessRuleFieldValidator.BusinessRule.Id, StringComparison.OrdinalIgnoreCase))
                        {
                            // AddUnique keeps a group listed once even when several of its
                            // document types or validators use the rule. For example, a group with
                            // two matching document types yields one entry.
                            documentGroups.AddUnique(documentGroupSummary.Identity);
                        }
                    }
                    // Only document validators that are BusinessRuleDocumentValidator and have a
                    // non-null rule take part. Other validator types are skipped by the null
                    // check.
                    foreach (DocumentValidator documentValidator in documentType.DocumentTypeValidator.DocumentValidators)
                    {
                        BusinessRuleDocumentValidator businessRuleDocumentValidator = documentValidator as BusinessRuleDocumentValidator;
                        if (businessRuleDocumentValidator != null && businessRuleDocumentValidator.BusinessRule != null && String.Equals(businessRuleIdentity.Id, businessRuleDocumentValidator.BusinessRule.Id, StringComparison.OrdinalIgnoreCase))
                        {
                            documentGroups.AddUnique(documentGroupSummary.Identity);
                        }
                    }
                }
            }
            return documentGroups;
        }

        /// <summary>
        /// Looks through every active folder type, including all nested child folder types, for
        /// field or folder validators that refer to the given rule. It returns the identities of
        /// the matching top-level folder types.
        /// </summary>
        public FolderTypeIdentityCollection GetFoldersAssociatedWithBusinessRule(BusinessRuleIdentity businessRuleIdentity)
        {
            ArgumentValidator.ValidateForNotNull("businessRuleIdentity", businessRuleIdentity);
            FolderTypeIdentityCollection folderTypes = new FolderTypeIdentityCollection();
            Capture.CaptureConfigurationReader captureConfigurationReader = new Capture.CaptureConfigurationReader();
            FolderTypeFilter folderTypeFilter = new FolderTypeFilter();
            folderTypeFilter.Status = CaptureItemStatus.Active;
            FolderTypeSummaryCollection folderTypeSummaries = captureConfigurationReader.GetFolderTypes(folderTypeFilter);
            foreach (FolderTypeSummary folderTypeSummary in folderTypeSummaries)
            {
                FolderType folderType = captureConfigurationReader.GetFolderType(folderTypeSummary.Identity);
                // Checks the top-level folder's own validators; a match records this folder's
                // identity.
                ValidatorsUsedinBuinessRule(folderType, folderTypes, businessRuleIdentity, folderType.Identity);
                // The top-level identity is passed down, so a rule used only in a nested subfolder
                // still reports the top-level folder type that contains it.
                GetSubfolderTypesRuleValidators(folderType.ChildFolderTypes, folderTypes, businessRuleIdentity, folderType.Identity);
            }
            return folderTypes;
        }

        /// <summary>
        /// Visits the child folder types depth first, down every level. Every match is recorded
        /// under folderTypeIdentity, the top-level folder identity passed in, and never under the
        /// child's own identity.
        /// </summary>
        public void GetSubfolderTypesRuleValidators(FolderTypeCollection folderTypes, FolderTypeIdentityCollection folderTypeIdentities,
                                                    BusinessRuleIdentity businessRuleIdentity, FolderTypeIdentity folderTypeIdentity)
        {
            ArgumentValidator.ValidateForNotNull("folderTypes", folderTypes);
            ArgumentValidator.ValidateForNotNull("businessRuleIdentity", businessRuleIdentity);
            Capture.CaptureConfigurationReader captureConfigurationReader = new Capture.CaptureConfigurationReader();
            foreach (FolderType folderType in folderTypes)
            {
                // Each child is loaded again by identity so that its full validators and children
                // are available for the check.
                FolderType subFolder = captureConfigurationReader.GetFolderType(folderType.Identity);
                ValidatorsUsedinBuinessRule(subFolder, folderTypeIdentities, businessRuleIdentity, folderTypeIdentity);
                // Recursion stops at folder types with no children.
                if (subFolder.ChildFolderTypes.Count > 0)
                {
                    GetSubfolderTypesRuleValidators(subFolder.ChildFolderTypes, folderTypeIdentities, businessRuleIdentity, folderTypeIdentity);
                }
            }
        }

        /// <summary>
        /// Gets the classification group the repository holds as the skin override for the node, or
        /// null if the repository returns none.
        /// </summary>
        public MappedItemIdentity GetSkinOverrideClassificationGroup(ProcessIdentity processIdentity, Int16 nodeId, string skinId)
        {
            MappedItemIdentity classificationGroupIdentity = null;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                classificationGroupIdentity = RepositoryFactory.CreateProcessRepository().GetSkinOverrideClassificationGroup(processIdentity, nodeId, skinId);
                transactionScope.Complete();
            }
            return classificationGroupIdentity;
        }

        /// <summary>
        /// Gets the access tokens of the process from the repository.
        /// </summary>
        public ResourceAccessCollection GetProcessAccessTokens(ProcessIdentity processIdentity)
        {
            var resourceAccesses = new ResourceAccessCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                resourceAccesses = RepositoryFactory.CreateProcessRepository().GetProcessAccessTokens(processIdentity);
                transactionScope.Complete();
            }
            return resourceAccesses;
        }

        /// <summary>
        /// Asks the repository whether the process is synchronous and returns its answer.
        /// </summary>
        public bool IsSynchronousProcess(ProcessIdentity processIdentity)
        {
            bool isSync = false;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                isSync = RepositoryFactory.CreateProcessRepository().IsSynchronousProcess(processIdentity);
                transactionScope.Complete();
            }
            return isSync;
        }

        /// <summary>
        /// Both identities must be non-null; the repository decides whether the form is used by an
        /// activity of the process.
        /// </summary>
        public bool IsActivityFormInUse(FormIdentity formIdentity, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processActivity", processIdentity);
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
            bool isFormInUse = false;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                isFormInUse = RepositoryFactory.CreateProcessRepository().IsActivityFormInUse(formIdentity, processIdentity);
                transactionScope.Complete();
            }
            return isFormInUse;
        }

        /// <summary>
        /// Passes the candidate items to the repository, which returns the ones that are not used
        /// by the process.
        /// </summary>
        public ProcessItemCollection GetProcessUnusedItems(ProcessIdentity processIdentity, ProcessItemCollection processItems)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("processItems", processItems);
            ProcessItemCollection unusedItems = null;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                unusedItems = RepositoryFactory.CreateProcessRepository().GetProcessUnusedItems(processIdentity, processItems);
                transactionScope.Complete();
            }
            return unusedItems;
        }
        /// <summary>
        /// Same checks as GetProcessUnusedItems, but asks the repository about the skin of the
        /// process.
        /// </summary>
        public ProcessItemCollection GetSkinUnusedItems(ProcessIdentity processIdentity, ProcessItemCollection processItems)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("processItems", processItems);
            ProcessItemCollection unusedItems = null;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                unusedItems = RepositoryFactory.CreateProcessRepository().GetSkinUnusedItems(processIdentity, processItems);
                transactionScope.Complete();
            }
            return unusedItems;
        }

        /// <summary>
        /// The returned value is the repository's answer for the case identity and event name; the
        /// starting false is always overwritten.
        /// </summary>
        public bool IsEventInUseInCaseOrFragments(CaseIdentity caseIdentity, string eventName)
        {
            ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("eventName", eventName);
            bool canUseEvent = false;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                canUseEvent = RepositoryFactory.CreateProcessRepository().IsEventInUseInCaseOrFragments(caseIdentity, eventName);
                transactionScope.Complete();
            }
            return canUseEvent;
        }

        /// <summary>
        /// Gets metadata for all the given processes in one repository call; the collection must
        /// not be null.
        /// </summary>
        public ProcessMetadataCollection GetProcessMetadata(ProcessIdentityCollection processIdentities)
        {
            ArgumentValidator.ValidateForNotNull("processIdentities", processIdentities);
            ProcessMetadataCollection processMetadataCollection = null;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                processMetadataCollection = RepositoryFactory.CreateProcessRepository().GetProcessMetadata(processIdentities);
                transactionScope.Complete();
            }

            return processMetadataCollection;
        }

        /// <summary>
        /// Copies the access scope from the rule parameter whose Name equals the variable's Id,
        /// using exact case-sensitive comparison. If no parameter matches, the variable is left
        /// unchanged.
        /// </summary>
        private void SetVariableAccessScope(Variable variable, BusinessRule rule)
        {
            ParameterDetails ruleVariable = null;
            // Inputs are searched first.
            if (rule.ReleaseRuleData.Inputs.Count > 0)
            {
                ruleVariable = rule.ReleaseRuleData.Inputs.Find(delegate(ParameterDetails var)
                {
                    return var.Name == variable.Identity.Id;
                });
            }
            // Outputs are searched only if no input matched, so an input wins when both lists have
            // the same name.
            if (ruleVariable == null && rule.ReleaseRuleData.Outputs.Count > 0)
            {
                ruleVariable = rule.ReleaseRuleData.Outputs.Find(delegate(ParameterDetails var)
                {
                    return var.Name == variable.Identity.Id;
                });
            }

            if (ruleVariable != null)
            {
                variable.VariableAccessScope = ruleVariable.VariableAccessScope;
            }
        }

        /// <summary>
        /// Adds folderTypeIdentity once if the folder type has a business-rule field validator or a
        /// BusinessRuleFolderValidator that refers to the rule, with Ids compared ignoring case.
        /// The identity added is the one passed in, not folderType.Identity.
        /// </summary>
        private void ValidatorsUsedinBuinessRule(FolderType folderType, FolderTypeIdentityCollection folderTypeIdentities, BusinessRuleIdentity businessRuleIdentity, FolderTypeIdentity folderTypeIdentity)
        {
            // Only field validators of type BusinessRule are looked at, and their rule Id is
            // compared directly.
            foreach (FieldValidator folderFieldValidator in folderType.FieldValidators.FindAll(x => x.FieldValidatorType == FieldValidatorType.BusinessRule))
            {
                BusinessRuleFieldValidator businessRuleFieldValidator = folderFieldValidator as BusinessRuleFieldValidator;
                if (String.Equals(businessRuleIdentity.Id, businessRuleFieldValidator.BusinessRule.Id, StringComparison.OrdinalIgnoreCase))
                {
                    folderTypeIdentities.AddUnique(folderTypeIdentity);
                }
            }
            foreach (FolderValidator folderValidator in folderType.FolderValidatorCollection)
            {
                BusinessRuleFolderValidator businessRuleFolderValidator = folderValidator as BusinessRuleFolderValidator;
                // Folder validators count only if they are BusinessRuleFolderValidator with a rule
                // whose Id is not empty.
                if (businessRuleFolderValidator != null && businessRuleFolderValidator.BusinessRule != null && !String.IsNullOrEmpty(businessRuleFolderValidator.BusinessRule.Id) && String.Equals(businessRuleIdentity.Id, businessRuleFolderValidator.BusinessRule.Id, StringComparison.OrdinalIgnoreCase))
                {
                    folderTypeIdentities.AddUnique(folderTypeIdentity);
                }
            }
        }
    }
}

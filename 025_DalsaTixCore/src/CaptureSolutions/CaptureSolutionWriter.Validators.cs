/*
 * Updates a document group's document types from a capture solution and fills a process definition
 * with capture settings and nodes. For each document type whose id appears in the solution, the
 * fields of its first field group are matched by name to solution fields. Matched fields take the
 * solution's display name, type and flags, a formatter looked up on the server, and a generated
 * standard or date validator, and then the solution's own validator identities are appended. A
 * second pass sets verification defaults on the same matched fields. The process side applies
 * classification, scan, separation, duration and form settings, and appends a create-sub-job node
 * to a node chain that the caller passes in by reference.
 */
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Server;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using DalsaTix.Core.Model.Variables;
using SourceVariableType = DalsaTix.Core.Model.Enumerations.VariableType;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Activities;
using DocumentField = DalsaTix.Core.Model.CaptureSolutions.DocumentField;

namespace DalsaTix.Core.CaptureSolutions
{
    /// <summary>
    /// Provides mechanisms for outputting a capture solutions to a writable XML file.
    /// </summary>
    public partial class CaptureSolutionWriter
    {
        /// <summary>
        /// Perform field formatter and validator update from solution object
        /// </summary>
        /// <param name="captureSolution">Capture solution for update</param>
        /// <param name="documentGroup">The document group to update</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void UpdateFieldFormattersAndValidators(CaptureSolution captureSolution, DocumentGroup documentGroup)
        {
            // Document types with no matching solution document type, or with no field groups, are
            // left completely unchanged, including their validator lists.
            foreach (var docType in documentGroup.DocumentTypes)
            {
                var fieldValidators = docType.FieldValidators;

                // Document types are matched by id, and fields are matched by name further down.
                // Only the first match is used, so a duplicate id or name in the solution is
                // ignored.
                var solutionDocType = captureSolution.DocumentTypes.FirstOrDefault(dt => dt.Id == docType.Identity.Id);
                if (solutionDocType != null && docType.FieldGroups.Count > 0)
                {
                    // The validator list of an updated document type is emptied, so only
                    // validators created in this pass remain.
                    fieldValidators.Clear();
                    // Only the first field group is synchronised. Fields in any later group keep
                    // their display name, formatter and validators as they were.
                    var fields = docType.FieldGroups[0].Fields;
                    var solutionFields = solutionDocType.Fields;

                    var serverReader = new ServerReader();
                    // The date formatter is resolved once per updated document type. It is used
                    // only for date fields whose own formatter is not a date formatter, so that
                    // their date validator still gets a date formatter identity.
                    var standardDateFormatter = serverReader.GetFieldFormatters(captureSolution.CategoryIdentity).FirstOrDefault(ff => ff.FormatterType == (short)FieldFormatterType.Date);
                    if (standardDateFormatter == null)
                    {
                        // If the solution's category has no date formatter, the lookup is repeated
                        // in a fixed category identity named with the localised default category
                        // name. If that also finds none, the date validators get no formatter
                        // identity.
                        standardDateFormatter = serverReader.GetFieldFormatters(new CategoryIdentity("201F370CA5164F76ADDD8EEEFF666AF7", Strings.GetString(StringName.WelcomeDocument_DefaultCategoryNameKey))).FirstOrDefault(ff => ff.FormatterType == (short)FieldFormatterType.Date);
                    }

                    foreach (var docTypeField in fields)
                    {
                        var solutionField = solutionFields.FirstOrDefault(f => f.Name == docTypeField.Name);

                        // Fields with no solution counterpart keep their current settings and
                        // validators untouched.
                        if (solutionField != null)
                        {
                            docTypeField.DisplayName = solutionField.DisplayName;

                            // Both lists are emptied before they are rebuilt. A rerun therefore
                            // replaces the previous generated validator identities and formatter
                            // inputs instead of adding to them. Null lists are skipped here and
                            // created later only if something is added.
                            docTypeField.Validators?.Clear();
                            docTypeField.FormatterInputs?.Clear();

                            docTypeField.FieldType = solutionField.FieldType;
                            docTypeField.IsOptional = !solutionField.Mandatory;
                            docTypeField.AlwaysValid = solutionField.AlwaysValid;
                            docTypeField.RequireManualFieldConfirmation = solutionField.RequireManualFieldConfirmation;

                            // These start as "no formatter". A field without a formatter id then
                            // reaches the date branch with type None, which makes it use the
                            // standard date formatter.
                            var formatterType = FieldFormatterType.None;
                            FormatterIdentity formatterIdentity = null;

                            // When the solution field has no formatter id, docTypeField.Formatter
                            // is not touched and keeps whatever value it already had.
                            if (solutionField.FormatterIdentity != null &&
                                !string.IsNullOrEmpty(solutionField.FormatterIdentity.Id))
                            {
                                var formatter = serverReader.GetFieldFormatter(solutionField.FormatterIdentity);
                                formatterType = formatter.FormatterType;
                                formatterIdentity = formatter.Identity;
                                docTypeField.Formatter = formatterIdentity;

                                // Because FormatterInputs was cleared above, a business-rule
                                // formatter ends up with exactly one input after this step. That
                                // input is a non-inline string named FIELDTEXT, whose value is the
                                // field's own identity id.
                                if (formatterType == FieldFormatterType.BusinessRule)
                                {
                                    if (docTypeField.FormatterInputs == null)
                                    {
                                        docTypeField.FormatterInputs =
                                            new BusinessRuleFormatterInputCollection();
                                    }

                                    var input = new BusinessRuleFormatterInput
                                    {
                                        BusinessRuleInputName = "FIELDTEXT",
                                        InputType = SimpleVariableType.String,
                                        IsInline = false,
                                        Value = docTypeField.Identity.Id
                                    };

                                    docTypeField.FormatterInputs.Add(input);
                                }
                            }

                            FieldValidator validator = null;
                            // A date field with no days-before or days-after check gets no
                            // generated validator, but it still receives the solution's existing
                            // validators below.
                            if (solutionField.FieldType == CaptureFieldType.Date)
                            {
                                if (NeedDateValidator(solutionField))
                                {
                                    validator = CreateDateValidator(solutionField);

                                    // Example: a date field whose chosen formatter is a text
                                    // formatter gets the standard date formatter on its validator.
                                    // A date field whose formatter is itself a date formatter
                                    // keeps that formatter.
                                    if (formatterType != FieldFormatterType.Date)
                                    {
                                        formatterIdentity = standardDateFormatter?.Identity;
                                    }

                                    if (formatterIdentity != null &&
                                        !string.IsNullOrEmpty(formatterIdentity.Id))
                                    {
                                        ((DateValidator)validator).FormatterIdentity = formatterIdentity;
                                    }
                                }
                            }
                            else if (solutionField.FieldType == CaptureFieldType.Text)
                            {
                                // A text field with no length limit and no character sets gets no
                                // generated validator.
                                if (NeedStandardValidator(solutionField))
                                {
                                    validator = CreateStandardValidator(solutionField);
                                }
                            }
                            else
                            {
                                // Fields of any other type stop here. They keep empty validator
                                // and formatter-input lists, and the solution's existing
                                // validators are not added to them either.
                                continue;
                            }

                            if (validator != null)
                            {
                                // The validator object itself goes into the document type's shared
                                // list. The field only holds its identity, so the two lists stay
                                // linked by the generated GUID.
                                fieldValidators.Add(validator);

                                if (docTypeField.Validators == null)
                                {
                                    docTypeField.Validators = new ValidatorIdentityCollection();
                                }

                                docTypeField.Validators.Add(validator.Identity);
                            }

                            // Add existing validator/s
                            if (solutionField.Validators != null)
                            {
                                if (docTypeField.Validators == null)
                                {
                                    docTypeField.Validators = new ValidatorIdentityCollection();
                                }

                                // The appended identities are not added to the document type's
                                // validator list, which was cleared above. They are expected to
                                // refer to validators defined elsewhere. The generated validator,
                                // if any, always comes first in the field's list.
                                docTypeField.Validators.AddRange(solutionField.Validators);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets field verification mode to defaults for fields that are included in the solution.
        /// </summary>
        /// <param name="captureSolution">Capture solution for update</param>
        /// <param name="documentGroup">The document group to update</param>
        private void SetFieldVerificationDefaults(CaptureSolution captureSolution, DocumentGroup documentGroup)
        {
            // This pass uses the same id and name matching and the same first-field-group limit as
            // the formatter and validator update. It therefore touches exactly the fields that
            // were synchronised there.
            foreach (var docType in documentGroup.DocumentTypes)
            {
                var solutionDocType = captureSolution.DocumentTypes.FirstOrDefault(dt => dt.Id == docType.Identity.Id);
                if (solutionDocType != null && docType.FieldGroups.Count > 0)
                {
                    var fields = docType.FieldGroups[0].Fields;
                    var solutionFields = solutionDocType.Fields;

                    foreach (var docTypeField in fields)
                    {
                        var solutionField = solutionFields.FirstOrDefault(f => f.Name == docTypeField.Name);
                        if (solutionField != null)
                        {
                            // Every matched field is shown in verification, must be verified, and
                            // may be edited there. Any verification settings it had before are
                            // overwritten.
                            docTypeField.Verification.IsVerificationDisplayField = true;
                            docTypeField.Verification.VerificationMode = CaptureFieldVerificationMode.Verify;
                            docTypeField.Verification.CanChangeFieldValue = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether a standard validator is needed to validate the field content.
        /// </summary>
        /// <param name="solutionField">The solution field.</param>
        /// <returns><c>true</c> if a standard validator is needed to validate the field content</returns>
        private bool NeedStandardValidator(DocumentField solutionField)
        {
            // A validator is needed as soon as any one of the four constraints is set. The checks
            // are independent, so their order does not change the result.
            if (solutionField.HasMinLength)
            {
                return true;
            }

            if (solutionField.HasMaxLength)
            {
                return true;
            }

            // An empty string counts the same as null, meaning no character set.
            if (!string.IsNullOrEmpty(solutionField.AllowedCharacters))
            {
                return true;
            }

            if (!string.IsNullOrEmpty(solutionField.RestrictedCharacters))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Creates a validator to validate fields.
        /// </summary>
        /// <param name="solutionField">The solution field.</param>
        /// <returns>A validator.</returns>
        private FieldValidator CreateStandardValidator(DocumentField solutionField)
        {
            // A new GUID is generated on every call, so each rewrite of the solution gives the
            // validator a fresh identity. An optional field is allowed to be empty. Each
            // character-set restriction is switched on exactly when its set is non-empty, matching
            // the rule in NeedStandardValidator.
            var result = new StandardValidator
            {
                Identity = {Name = solutionField.Name, Id = BinaryConverter.GenerateGuid()},
                FieldValidatorType = FieldValidatorType.Standard,
                AllowEmptyField = !solutionField.Mandatory,
                CheckForMinimumLength = solutionField.HasMinLength,
                CheckForMaximumLength = solutionField.HasMaxLength,
                MinimumLength = (int) solutionField.MinFieldLength,
                MaximumLength = (int) solutionField.MaxFieldLength,
                RestrictAllowedCharacterSet = !string.IsNullOrEmpty(solutionField.AllowedCharacters),
                AllowedCharacterSet = solutionField.AllowedCharacters,
                DefineRestrictedCharacterSet = !string.IsNullOrEmpty(solutionField.RestrictedCharacters),
                RestrictedCharacterSet = solutionField.RestrictedCharacters
            };

            return result;
        }

        /// <summary>
        /// Determines whether a date validator is needed to validate the field content.
        /// </summary>
        /// <param name="solutionField">The solution field.</param>
        /// <returns><c>true</c> if a date validator is needed to validate the field content</returns>
        private bool NeedDateValidator(DocumentField solutionField)
        {
            // Either a before-reference check or an after-reference check is enough to need a date
            // validator. The reference date alone does not create one.
            if (solutionField.HasDaysBeforeReference)
            {
                return true;
            }

            if (solutionField.HasDaysAfterReference)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Creates a validator to validate fields.
        /// </summary>
        /// <param name="solutionField">The solution field.</param>
        /// <returns>A validator.</returns>
        private FieldValidator CreateDateValidator(DocumentField solutionField)
        {
            // When no reference date is given, today's date is stored as the fixed date, even if
            // the reference type is Today. Both day counts are copied whether or not their check
            // flags are set.
            var result = new DateValidator
            {
                Identity = {Name = solutionField.Name, Id = BinaryConverter.GenerateGuid()},
                FieldValidatorType = FieldValidatorType.Date,
                AllowEmptyField = !solutionField.Mandatory,
                ReferenceDateType = solutionField.IsReferenceToday ? ReferenceDateType.Today : ReferenceDateType.FixedDate,
                ReferenceFixedDate = solutionField.ReferenceDate ?? DateTime.Today,
                CheckBeforeReferenceDate = solutionField.HasDaysBeforeReference,
                NoOfDaysBeforeReferenceDate = solutionField.DaysBeforeReference,
                CheckAfterReferenceDate = solutionField.HasDaysAfterReference,
                NoOfDaysAfterReferenceDate = solutionField.DaysAfterReference
            };

            return result;
        }

        /// <summary>
        /// Prepare capture solution items
        /// </summary>
        /// <param name="captureSolution">Capture solution object</param>
        /// <param name="resourceIdentity">For setting resources, if they need it</param>
        /// <param name="folderOrDocumentVariable">Identity of variable which the CreateSubJob will need. This is existing CreateSubFolder node / mapping / variable which want to re-use</param>
        /// <param name="createNewJobFormIdentity">Identity of CNJ form which will be passed to node definition</param>
        /// <param name="process">Process definition in which to place new nodes</param>
        /// <param name="fieldDataFormatVariable">An existing field data format variable identity</param>
        private void PrepareSolutionItems(
            CaptureSolution captureSolution,
            ResourceIdentity resourceIdentity,
            Variable folderOrDocumentVariable,
            FormIdentity createNewJobFormIdentity,
            ref Model.Processes.Process process,
            Variable fieldDataFormatVariable)
        {
            // The solution, resource identity, both variables and the process are required. The
            // new-job form identity may be null, in which case no form is set.
            ArgumentValidator.ValidateForNotNull("captureSolution", captureSolution);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("folderOrDocumentVariable", folderOrDocumentVariable);
            ArgumentValidator.ValidateForNotNull("fieldDataFormatVariable", fieldDataFormatVariable);
            ArgumentValidator.ValidateForNotNull("process", process);

            // Apply classification group
            if (!string.IsNullOrEmpty(captureSolution.ClassificationGroupIdentity.Id))
            {
                process.Data.ClassificationGroup = captureSolution.ClassificationGroupIdentity;
            }

            // Node generation, the default scan profile, expected duration and the new-job form
            // are applied only when the workflow is not customised. Separation and custom scan
            // profile settings below apply in both cases.
            if (captureSolution.CustomizeWorkflow == false)
            {
                // Add generated data export node as well
                GenerateNodesForQuickCaptureProcess(captureSolution, folderOrDocumentVariable, ref process, fieldDataFormatVariable);

                // Update scan profiles
                if (captureSolution.ImportScanVrsProfileIdentity.Id == null ||
                    (captureSolution.ImportScanVrsProfileIdentity.Id != null && captureSolution.ImportScanVrsProfileIdentity.Id == "278985F37644523ADBA102221A49357E"))
                {
                    // Set Automatic Device Scan Profile if it is using default VRS scan profile.
                    // This is setting it as a default scan profile for the generated process.
                    //   If people need a different set up, they can replace with custom one.
                    ScanVrsProfileIdentity defaultScanProfileIdentity = QuickCaptureScanProfileIdentity();
                    // A new collection replaces any scan profiles already on the process. The same
                    // identity becomes the device scan profile, so the two stay consistent.
                    process.Data.Settings.CaptureProcessSettings.ScanVrsProfiles = new ScanVrsProfileIdentityCollection();
                    process.Data.Settings.CaptureProcessSettings.ScanVrsProfiles.Add(defaultScanProfileIdentity);
                    process.Data.Settings.CaptureProcessSettings.DeviceScanVrsProfile = defaultScanProfileIdentity;
                }

                // Apply expected duration
                process.ProcessSummary.ExpectedDuration = GenerateDuration(captureSolution.ExpectedDuration);
                // The same duration value, derived from the solution's expected duration, is
                // written to both the process summary and the process data.
                process.Data.ExpectedDuration = GenerateDuration(captureSolution.ExpectedDuration);

                // Apply CNJ form
                if (createNewJobFormIdentity != null)
                {
                    process.Data.CnjFormIdentity = createNewJobFormIdentity;
                }
            }

            // The same separation profile is used for both ordinary separation and device
            // separation. A null id leaves both settings as they were.
            if(captureSolution.SeparationProfileIdentity.Id != null)
            {
                process.Data.Settings.CaptureProcessSettings.SeparationProfile = captureSolution.SeparationProfileIdentity;
                process.Data.Settings.CaptureProcessSettings.DeviceSeparationProfile = captureSolution.SeparationProfileIdentity;
            }

            // A solution-specific scan profile replaces the list and the device profile even when
            // the workflow is customised. With a customised workflow and the default or a null id,
            // the scan profiles are not changed at all.
            if (captureSolution.ImportScanVrsProfileIdentity.Id != null && captureSolution.ImportScanVrsProfileIdentity.Id != "278985F37644523ADBA102221A49357E")
            {
                process.Data.Settings.CaptureProcessSettings.ScanVrsProfiles = new ScanVrsProfileIdentityCollection();
                process.Data.Settings.CaptureProcessSettings.ScanVrsProfiles.Add(captureSolution.ImportScanVrsProfileIdentity);
                process.Data.Settings.CaptureProcessSettings.DeviceScanVrsProfile = captureSolution.ImportScanVrsProfileIdentity;
            }
        }

        /// <summary>
        /// Creates an automatic node that starts a new job of the given workflow and links it after
        /// previousNode. On return, origins holds only the new node and previousNode is the new
        /// node, so the next call chains after it. The new node is not added to processNodes here;
        /// the caller must add the last node of the chain itself.
        /// </summary>
        private CreateSubJobActivity AddCaptureCreateSubJobNode(short nodeIndex, Variable folderOrDocumentVariable, ref NodeSummaryCollection origins, ref Node previousNode, NodeCollection processNodes, ProcessIdentity userOperationWorkflow)
        {
            var createCaptureSubJobNode = new CreateSubJobActivity();

            // Instantiate Node
            createCaptureSubJobNode.Identity = new NodeIdentity();
            // The caller supplies the node index, which becomes the node's id within the process.
            // It must therefore be unique among the process nodes.
            createCaptureSubJobNode.Identity.Id = nodeIndex;
            createCaptureSubJobNode.Identity.Name = userOperationWorkflow.Name;
            createCaptureSubJobNode.Identity.NodeType = NodeType.CreateSubJobActivity;
            createCaptureSubJobNode.NodeType = NodeType.CreateSubJobActivity;
            createCaptureSubJobNode.Priority = 1;
            createCaptureSubJobNode.CreateJobType = CreateJobType.CreateNewJob;

            // Setup the new Job Type and Create Sub Job Process
            createCaptureSubJobNode.CreateSubJobProcess = new ProcessIdentity();
            createCaptureSubJobNode.CreateSubJobProcess.Id = userOperationWorkflow.Id;

            var processReader = new ProcessReader();
            // The sub-job always targets the highest version of the workflow that has Active
            // status.
            createCaptureSubJobNode.CreateSubJobProcess.Version = processReader.GetProcessMaxVersion(createCaptureSubJobNode.CreateSubJobProcess, ProcessStatusType.Active);
            string processName;
            string categoryName;
            bool isRestricted = false;

            VariableCollection initVariablesList = processReader.GetInitVarList(createCaptureSubJobNode.CreateSubJobProcess, true, true, isRestricted, out processName, out categoryName, false, true);
            Variable folderInitVariable = null;
            short folderVariableCount = 0;
            // The started workflow must declare exactly one folder initial variable, because the
            // input mapping below is built from it.
            initVariablesList.ForEach(initVariable =>
            {
                if (initVariable.VariableType == SourceVariableType.Folder)
                {
                    folderInitVariable = initVariable;
                    folderVariableCount++;
                }
            });
            // Both zero and several folder variables raise the same user error. In the
            // single-variable case, folderInitVariable is therefore never null below.
            if (folderVariableCount != 1)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.UserErrorTooManyParameterVariables, null);
            }

            createCaptureSubJobNode.SecurityLevel = 10;
            createCaptureSubJobNode.SkillLevel = 10;
            createCaptureSubJobNode.Resources = SetupAutomaticActivityResources();
            createCaptureSubJobNode.Colour = "#FFE3EDF3";
            createCaptureSubJobNode.DesignTimeType = 16;
            createCaptureSubJobNode.Automatic = true;
            createCaptureSubJobNode.InputVariables = new VariableCollection();
            createCaptureSubJobNode.InputMappedVariables = new VariableMappingCollection();

            // The single input mapping pairs the sub-workflow's folder parameter with the caller's
            // variable.
            var createCaptureSubJobMapping = new DalsaTix.Core.Model.Variables.VariableMapping();
            createCaptureSubJobMapping.SourceVariable = new VariableSummary();
            createCaptureSubJobMapping.SourceVariable.Dynamic = false;
            createCaptureSubJobMapping.SourceVariable.Entity = null;
            createCaptureSubJobMapping.SourceVariable.Grouping = null;
            createCaptureSubJobMapping.SourceVariable.Identity = new VariableIdentity();
            // The source side copies only the id and display name of the sub-workflow variable and
            // clears its name, owner and version. The target side copies the whole identity of the
            // caller's variable.
            createCaptureSubJobMapping.SourceVariable.Identity.Id = folderInitVariable.Identity.Id;
            createCaptureSubJobMapping.SourceVariable.Identity.DisplayName = folderInitVariable.Identity.DisplayName;
            createCaptureSubJobMapping.SourceVariable.Identity.Name = null;
            createCaptureSubJobMapping.SourceVariable.Identity.OwnerId = null;
            createCaptureSubJobMapping.SourceVariable.Identity.Version = 0;
            createCaptureSubJobMapping.SourceVariable.Value = null;
            createCaptureSubJobMapping.SourceVariable.VariableBaseType = DalsaTix.Core.Model.Enumerations.VariableBaseType.Parameter;
            createCaptureSubJobMapping.SourceVariable.VariableType = SourceVariableType.Folder;
            createCaptureSubJobMapping.TargetVariable = new VariableSummary();
            createCaptureSubJobMapping.TargetVariable.Dynamic = false;
            createCaptureSubJobMapping.TargetVariable.Entity = null;
            createCaptureSubJobMapping.TargetVariable.Grouping = null;
            createCaptureSubJobMapping.TargetVariable.Identity = new VariableIdentity();
            createCaptureSubJobMapping.TargetVariable.Identity.Id = folderOrDocumentVariable.Identity.Id;
            createCaptureSubJobMapping.TargetVariable.Identity.DisplayName = folderOrDocumentVariable.Identity.DisplayName;
            createCaptureSubJobMapping.TargetVariable.Identity.Name = folderOrDocumentVariable.Identity.Name;
            createCaptureSubJobMapping.TargetVariable.Identity.OwnerId = folderOrDocumentVariable.Identity.OwnerId;
            createCaptureSubJobMapping.TargetVariable.Identity.Version = folderOrDocumentVariable.Identity.Version;
            createCaptureSubJobMapping.TargetVariable.Value = null;
            createCaptureSubJobMapping.TargetVariable.VariableBaseType = DalsaTix.Core.Model.Enumerations.VariableBaseType.Parameter;
            // The target is typed as a string parameter, while the source is typed as a folder.
            createCaptureSubJobMapping.TargetVariable.VariableType = SourceVariableType.String;
            createCaptureSubJobNode.InputMappedVariables.Add(createCaptureSubJobMapping);

            createCaptureSubJobNode.OutputMappedVariables = new VariableMappingCollection();
            // The new node takes over the incoming origins collection as its own origins. A fresh
            // collection containing only this node is then handed back through the ref parameter,
            // to serve as the next node's origins.
            createCaptureSubJobNode.Origins = origins;
            origins = new NodeSummaryCollection();
            origins.Add(new NodeSummary()
            {
                Identity = createCaptureSubJobNode.Identity
            });
            // This forward link, added to the previous node's destinations, is the counterpart of
            // the origins entry, so the chain can be walked in both directions.
            previousNode.Destinations.Add(new NodeSummary()
            {
                Identity = createCaptureSubJobNode.Identity
            });
            // The previous node is added now that its destinations are complete. Adding it earlier
            // would give the process a node without its link to this one.
            processNodes.Add(previousNode);
            previousNode = createCaptureSubJobNode;
            return createCaptureSubJobNode;
        }
    }
}

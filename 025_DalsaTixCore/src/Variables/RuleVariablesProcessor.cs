namespace DalsaTix.Core.Variables {
    using Agility.Common.Validation;
    using DalsaTix.Common.Rules;
    using DalsaTix.Core.Capture;
    using DalsaTix.Core.Checklists;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Capture;
    using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
    using DalsaTix.Core.Model.Checklists;
    using DalsaTix.Core.Model.Constants;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Rules;
    using DalsaTix.Core.Model.Security;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Processes;
    using DalsaTix.Core.Reporting;
    using DalsaTix.Core.Users;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Core logic for processing rule variables.
    /// </summary>
    public class RuleVariablesProcessor {
        /// <summary>
        /// Ctor
        /// </summary>
        public RuleVariablesProcessor() {
            AllVariables = new VariableCollection();
            CaptureVariables = new VariableCollection();
            DocumentTypes = new DocumentTypeCollection();
            FolderTypes = new FolderTypeCollection();
            TestRules = new Model.Rules.TestRules();
        }

        /// <summary>
        /// All Variables
        /// </summary>
        public VariableCollection AllVariables { get; set; }
        /// <summary>
        /// Contain Capture variables
        /// </summary>
        public VariableCollection CaptureVariables { get; set; }
        /// <summary>
        /// All document types of the process.
        /// </summary>
        public DocumentTypeCollection DocumentTypes { get; set; }

        /// <summary>
        /// All Folder Types
        /// </summary>
        public FolderTypeCollection FolderTypes { get; set; }

        public Model.Rules.TestRules TestRules { get; set; }

        /// <summary>
        /// Get the variables available for the process.
        /// Includes all private, public variables and Capture variables.
        /// </summary>
        /// <param name="processIdentity">process internal identity</param>
        public void PopulateRuleVariables(ProcessIdentity processIdentity) {
            // The collection is replaced at the start, so repeated calls never add variables
            // twice.
            AllVariables = new VariableCollection();

            // Validation runs after the reset, so a null identity still leaves AllVariables empty.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // In-memory test assemblies take their variables from TestRules instead of the
            // variable store, and skip the linked-case lookup.
            if (!TestRules.InMemoryAssembly) {
                AddVariables(processIdentity.Id, processIdentity.Version);

                //if the map is associated with any case then add the variables from case
                var reader = new ProcessReader();
                var caseId = reader.GetAssociatedCaseIdAndVersionOfMap(processIdentity);
                if (caseId != null) // case variables for map are there only if process belongs to a case
                {
                    // When the map's case ID matches the process ID, the case's variables were
                    // already added above, so they are not loaded a second time.
                    if (!string.Equals(caseId.CaseId, processIdentity.Id, StringComparison.OrdinalIgnoreCase)) {
                        AddVariables(caseId.CaseId, caseId.Version);
                    }
                }
            } else {
                AllVariables.AddRange(TestRules.InputVariables);
            }

            // Capture variables are taken from AllVariables, so this must come after process and
            // case variables are loaded and before server variables are added, which are therefore
            // never treated as capture variables.
            PopulatecaptureVariables();

            //add server and server public variables.
            AddVariables(GlobalSettings.ServerId, 0);
        }

        /// <summary>
        /// Get the variables available for the process.
        /// Includes all private, public variables and Capture variables.
        /// </summary>
        /// <param name="nodeInputVars">rule input variables of linkagegate</param>
        /// <returns>the list of variables referenced in the gate conjuncts</returns>
        public VariableCollection ProcessRuleInputs(RuleInputCollection nodeInputVars) {
            // A null input list gives an empty collection instead of an exception.
            if (nodeInputVars == null) {
                return new VariableCollection();
            }

            var processVariables = new VariableCollection();
            // When AllVariables is null, the result is empty even for non-null inputs.
            if (AllVariables != null) {
                // Get the variables referenced in the conjunction from the variables of process map
                foreach (var ruleInput in nodeInputVars) {
                    Variable variable = null;
                    // Event names and error codes are built here and never looked up in
                    // AllVariables; an event always has value 0.
                    if (RuleFormatter.IsEventName(ruleInput.Id)) {
                        variable = new Variable {
                            Identity = new VariableIdentity {
                                Id = ruleInput.Id
                            },
                            VariableType = VariableType.Event,
                            Value = 0
                        };
                    } else if (RuleFormatter.IsErrorCode(ruleInput.Id)) {
                        variable = new Variable {
                            Identity = new VariableIdentity {
                                Id = ruleInput.Id
                            },
                            VariableType = VariableType.ErrorCode,
                            Value = RuleFormatter.GetErrorCodeId(ruleInput.Id)
                        };
                    } else {
                        // Only the input ID is trimmed for this lookup.
                        variable = AllVariables.FindVariable(ruleInput.Id.Trim());
                    }
                    // Unresolved IDs may be capture fields named with the pattern capture-variable
                    // ID, underscore, field ID, optionally followed by underscore and an attribute
                    // ID.
                    if (variable == null) // if it is not found in all variables will have to search differently for Document and Folder Fields.
                    {
                        //assuming only one capture variable of either type is tied to the linkage gate.
                        foreach (var docOrFolder in CaptureVariables) {
                            var @var = new VariableIdentity {
                                Id = ruleInput.Id
                            };

                            // returns true if document/folder system field is found and tries to add it to @var parameter
                            if (!ProcessDocumentFolderSystemField(docOrFolder, @var, AllVariables)) {
                                //returns true if either document or folder field is found and tries to add it.
                                ProcessDocumentFolderFieldOrFieldAttributes(docOrFolder, @var);
                            }
                            // Each capture variable in the loop overwrites this result, so a
                            // later capture variable that finds nothing can reset it to null.
                            variable = AllVariables.Find(x => ruleInput.Id.Trim() == x.Identity.Id.Trim());
                        }
                    }

                    // Anything still unresolved becomes a placeholder typed from the rule input;
                    // it is added to AllVariables only if no entry already has the same trimmed
                    // ID.
                    if (variable == null) {
                        variable = new Variable {
                            Identity = new VariableIdentity {
                                Id = ruleInput.Id
                            },
                            VariableType = ruleInput.VariableType
                        };
                        // The null-conditional trims keep entries without an ID from throwing
                        // during this check.
                        if (AllVariables.Find(x => ruleInput.Id?.Trim() == x.Identity.Id?.Trim()) == null) {
                            AllVariables.Add(variable);
                        }
                    }

                    if (processVariables != null) {
                        processVariables.Add(variable);
                    }
                }
            }
            return processVariables;
        }

        /// <summary>
        /// Processes document and folder fields. Al the nested fields
        /// of the selected Document/folder type are added to process variables
        /// </summary>
        /// <param name="processVariables"></param>
        public void ProcessDocumentAndFolderFields(VariableCollection processVariables) {
            if (processVariables != null) {
                VariableCollection variableCollection = new VariableCollection();
                foreach (var variable in processVariables) {
                    // Only capture variables expand; any variable that is not of folder type is
                    // treated as a document type.
                    if (variable.IsCaptureVariable) //check if the variable is capture variable
                    {
                        //check if it is document or Folder variable
                        CaptureVariableType docOrFolder = CaptureVariableType.DocumentType;
                        if (variable.VariableType == VariableType.FolderType) {
                            docOrFolder = CaptureVariableType.FolderType;
                        }

                        //get the Folder Id or Document Id from variable
                        string id = CaptureVariableProcessor.GetTypeIdFromCaptureVariable(docOrFolder, variable.Value.ToString());
                        CaptureConfigurationReader reader = new CaptureConfigurationReader();
                        FieldGroupCollection fieldGroupCollection = new FieldGroupCollection();

                        //retrieve src or dest Folder fields of transferred Variable
                        if (docOrFolder == CaptureVariableType.FolderType) {
                            FolderTypeIdentity folderTypeIdentity = new FolderTypeIdentity {
                                Id = id
                            };
                            // A folder or document type that is not found leaves no field groups,
                            // like PopulatecaptureVariables, which skips missing types.
                            fieldGroupCollection = reader.GetFolderType(folderTypeIdentity)?.FieldGroups;
                        }

                        //retrieve src or dest document fields of transferred Variable
                        if (docOrFolder == CaptureVariableType.DocumentType) {
                            DocumentTypeIdentity documentTypeIdentity = new DocumentTypeIdentity();
                            documentTypeIdentity.Id = id;
                            fieldGroupCollection = reader.GetDocumentType(documentTypeIdentity)?.FieldGroups;
                        }
                        if (fieldGroupCollection != null) {
                            foreach (FieldGroup fieldGroup in fieldGroupCollection) {
                                foreach (CaptureField field in fieldGroup.Fields) {
                                    Variable newvariable = new Variable();
                                    // Field variables are named with the capture-variable ID, an
                                    // underscore and the field ID; for example variable Doc1 and
                                    // field Amount give Doc1_Amount.
                                    newvariable.Identity.Id = variable.Identity.Id + "_" + field.Identity.Id;
                                    newvariable.VariableType = VariableConverter.GetCaptureFieldTypeAsVariableType(field.FieldType);
                                    variableCollection.Add(newvariable);
                                }
                            }
                        }
                    }
                }
                // New field variables are gathered separately and added after the loop, because
                // adding to the collection while it is being enumerated would throw.
                processVariables.AddRange(variableCollection);
            }
        }

        /// <summary>
        /// Get all the variables defined for the process.
        /// Includes the variables of server.
        /// </summary>
        /// <param name="ownerId"></param>
        /// <param name="version"></param>
        private void AddVariables(string ownerId, double version) {
            VariableReader variableReader = new VariableReader();
            ProcessSummary processSummary = new ProcessSummary(
                        new ProcessIdentity {
                            Id = ownerId,
                            Version = version,
                            Name = string.Empty,
                        });
            // Loads the variables stored for the owner ID and version; the name is left empty
            // because only the ID and version are set for this lookup.
            var variables = variableReader.GetProcessVariables(processSummary, DataFormat.Xml, true, false, true, false, false);
            AllVariables.AddRange(variables);
        }

        /// <summary>
        /// populate the capture related variables for the process and
        /// gets respective capture types for that variable.
        /// </summary>
        private void PopulatecaptureVariables() {
            // All three collections are rebuilt on each call, so types from an earlier process are
            // not kept.
            CaptureVariables = new VariableCollection();
            DocumentTypes = new DocumentTypeCollection();
            FolderTypes = new FolderTypeCollection();
            var list = AllVariables.FindAll(x => x.IsCaptureVariable);
            CaptureVariables.AddRange(list);

            var reader = new CaptureConfigurationReader();

            // Retrieve all document and folder types of the process.
            foreach (Variable variable in CaptureVariables) {
                // Any capture variable that is not of folder type is treated as a document type,
                // as in ProcessDocumentAndFolderFields.
                if (variable.VariableType == VariableType.FolderType) {
                    FolderTypeIdentity folderTypeIdentity = new FolderTypeIdentity();
                    string id = CaptureVariableProcessor.GetTypeIdFromCaptureVariable(CaptureVariableType.FolderType, variable.Value.ToString());
                    folderTypeIdentity.Id = id;
                    FolderType folderType = reader.GetFolderType(folderTypeIdentity);
                    // Types that cannot be found are skipped, so later field matching for that
                    // variable finds no field groups.
                    if (folderType != null) {
                        FolderTypes.Add(folderType);
                    }
                } else {
                    DocumentTypeIdentity documentTypeIdentity = new DocumentTypeIdentity();
                    //G-842 09/08/2011: Added get document type id from document
                    string id = CaptureVariableProcessor.GetTypeIdFromCaptureVariable(CaptureVariableType.DocumentType, variable.Value.ToString());
                    documentTypeIdentity.Id = id;
                    DocumentType documentType = reader.GetDocumentType(documentTypeIdentity);
                    if (documentType != null) {
                        DocumentTypes.Add(documentType);
                    }
                }
            }
        }

        /// <summary>
        /// Process document and Folder field and fieldattributes by either
        /// checking if nodeInputVar is a Document/Folder Field or folder field attribute. if found add it as a Variable
        /// </summary>
        /// <param name="documentOrFolderVariable">Either a document or folder variable</param>
        /// <param name="nodeInputVar">var that needs to be added to process variables</param>
        /// <returns></returns>
        private bool ProcessDocumentFolderFieldOrFieldAttributes(Variable documentOrFolderVariable, VariableIdentity nodeInputVar) {
            var captureFieldPrefix = documentOrFolderVariable.Identity.Id + "_";
            FieldGroupCollection fieldGroups = new FieldGroupCollection();

            //Depending on whether it is Doc/Folder variable or not get respective fieldattributes from configs
            FieldAttributeCollection fieldAttributes;
            var reader = new CaptureConfigurationReader();
            if (documentOrFolderVariable.VariableType == VariableType.FolderType) {
                string id = CaptureVariableProcessor.GetTypeIdFromCaptureVariable(CaptureVariableType.FolderType, documentOrFolderVariable.Value.ToString());
                // Uses the types cached by PopulatecaptureVariables, which must run first; with an
                // empty cache, only attribute lookups happen, and no fields are matched.
                FolderType folderTypes = FolderTypes.FirstOrDefault(x => x.Identity.Id == id);
                if (folderTypes != null) {
                    fieldGroups = folderTypes.FieldGroups;
                }

                fieldAttributes = reader.GetFolderTypeFieldAttributes();
            } else {
                string id = CaptureVariableProcessor.GetTypeIdFromCaptureVariable(CaptureVariableType.DocumentType, documentOrFolderVariable.Value.ToString());
                DocumentType documentTypes = DocumentTypes.FirstOrDefault(x => x.Identity.Id == id);
                if (documentTypes != null) {
                    fieldGroups = documentTypes.FieldGroups;
                }

                fieldAttributes = reader.GetDocumentTypeFieldAttributes();
            }

            if (fieldGroups != null) {
                foreach (FieldGroup fieldGroup in fieldGroups) {
                    foreach (CaptureField field in fieldGroup.Fields) {
                        //add fieldAttribute variables
                        if (captureFieldPrefix + field.Identity.Id == nodeInputVar.Id) {
                            var newvariable = new Variable();
                            newvariable.Identity.Id = captureFieldPrefix + field.Identity.Id;
                            newvariable.VariableType = VariableConverter.GetCaptureFieldTypeAsVariableType(field.FieldType);
                            AllVariables.Add(newvariable);
                            return true;
                        } else {
                            // Attribute variables extend the field name with another underscore;
                            // for example Doc1_Amount_Confidence.
                            var fieldAttributeVarPrefix = captureFieldPrefix + field.Identity.Id + "_";
                            var fieldAttribute = fieldAttributes.FirstOrDefault(x => fieldAttributeVarPrefix + x.Id == nodeInputVar.Id);
                            if (fieldAttribute != null)
                            {
                                var newVariable = new Variable();
                                newVariable.Identity.Id = fieldAttributeVarPrefix + fieldAttribute.Id;
                                newVariable.VariableType = VariableConverter.GetCaptureFieldTypeAsVariableType(fieldAttribute.AttributeType); ;
                                // This is added without a duplicate check, so resolving the same
                                // input again adds a second entry.
                                AllVariables.Add(newVariable);
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Process document and Folder system fields. Checks if the variable is a system field
        /// returns Variable
        /// </summary>
        /// <param name="documentOrFolderVariable">Either a document or folder variable</param>
        /// <param name="var">var that needs to be added to process variables</param>
        /// <param name="processVariables">All process variables</param>
        /// <returns></returns>
        private bool ProcessDocumentFolderSystemField(Variable documentOrFolderVariable, VariableIdentity @var, VariableCollection processVariables) {
            CaptureFieldCollection systemFields = documentOrFolderVariable.VariableType == VariableType.FolderType ? CaptureConfigurationConstants.GetFolderTypeSystemFields() : CaptureConfigurationConstants.GetDocumentTypeSystemFields();
            var fieldVarPrefix = documentOrFolderVariable.Identity.Id + "_";
            // System fields come from fixed constant lists rather than from the configured type,
            // so they match even when the type lookup failed.
            var field = systemFields.FirstOrDefault(x => fieldVarPrefix + x.Identity.Id == @var.Id);
            if (field != null) {
                var newvar = new Variable();
                newvar.Identity.Id = @var.Id;
                newvar.VariableType = VariableConverter.GetCaptureFieldTypeAsVariableType(field.FieldType);
                // The new variable is added to the collection passed in, which callers here give
                // as AllVariables; it is not returned to the caller.
                processVariables.Add(newvar);
                return true;
            }
            return false;
        }
    }
}

/*
 * Manages the documents attached to a job and checks them against a document-set definition kept
 * in a data model. In that model, each document type is a LocalGroup field with Local DOCTYPEID
 * and DESCRIPTION sub-fields, and the rules sit under a field named "Rules_" plus the process id.
 * The add, remove, update and public evaluate calls first confirm the job is live. Add and update
 * also match the supplied fields to the model and convert their values, then write through
 * JobWriter; every one of these paths ends by asking JobReader to reevaluate awaiting
 * preconditions. Evaluation builds one CalculationNode per rule, fills its inputs from the job,
 * the job's document set, the case, the case's document set and the server, runs the nodes in
 * order under ExitIfTrue/ContinueIfFalse, and saves the status. The documentSet and
 * documentSetProcessIdentity fields are shared state: several methods reload documentSet, and the
 * process identity is resolved from the job only while it is still null.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.BusinessRules;
using DalsaTix.Core.CalculationNode;
using DalsaTix.Core.DataModel;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Calculations;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.DocumentSet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Rules;
using DalsaTix.Core.Server;
using DalsaTix.Core.Variables;
using Newtonsoft.Json;

#endregion


namespace DalsaTix.Core.DocumentSet
{
    using CalculationNode = DalsaTix.Core.Model.Calculations.CalculationNode;
    using DataModel = DalsaTix.Core.Model.Server.DataModel;
    using JobDocumentCollection = DalsaTix.Core.Model.DocumentSet.JobDocumentCollection;
    using CalculationScript = DalsaTix.Core.Model.Calculations.CalculationScript;
    using CalculationScriptCollection = DalsaTix.Core.Model.Calculations.CalculationScriptCollection;
    using JobDocumentRule = DalsaTix.Core.Model.DocumentSet.JobDocumentRule;

    /// <summary>
    /// This class is used for processing the document sets(MetaData and Rules).
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "It is required")]
    public class DocumentSetProcessor
    {
        /// <summary>
        /// The document set
        /// </summary>
        private DataModel documentSet;

        /// <summary>
        /// The document set process identity
        /// </summary>
        private ProcessIdentity documentSetProcessIdentity;

        /// <summary>
        /// The job variables
        /// </summary>
        private VariableCollection jobVariables;

        /// <summary>
        /// Gets the document set document types.
        /// </summary>
        /// <value>The document set document types.</value>
        public DataModelFieldCollection DocumentSetDocumentTypes
        {
            // Builds a new collection on every read from the top-level fields of documentSet. It
            // depends on documentSet having been assigned, either by the three-argument
            // constructor or by a method that loads or sets the model, such as GetJobDocumentSet
            // or GetVariablesUsedInRules.
            get
            {
                DataModelFieldCollection docTypes = new DataModelFieldCollection();

                this.documentSet.Data.Fields.ForEach(field =>
                {
                    // Only Global and LocalGroup fields are kept. Top-level fields of any other
                    // scope, such as Local, are left out of the result.
                    if (field.Scope == DalsaTix.Core.Model.Enumerations.DataModelScope.Global || field.Scope == DalsaTix.Core.Model.Enumerations.DataModelScope.LocalGroup)
                    {
                        docTypes.Add(field);
                    }
                });

                return docTypes;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentSetProcessor"/> class.
        /// </summary>
        public DocumentSetProcessor()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentSetProcessor"/> class.
        /// </summary>
        /// <param name="documentSet">The document set.</param>
        /// <param name="documentSetProcessIdentity">The document set process identity.</param>
        /// <param name="jobVariables">The job variables.</param>
        public DocumentSetProcessor(DataModel documentSet, ProcessIdentity documentSetProcessIdentity, VariableCollection jobVariables)
        {
            // The model passed here is kept only until a method reloads documentSet.
            // GetJobDocumentSet, GetDocumentTypeName and PopulateAndValidateDocumentAndFields
            // replace it unconditionally.
            this.documentSet = documentSet;
            // A non-null identity here means GetDocumentSetDataModel never calls
            // ReadProcessIdAndVersion. The same process id and version are then used for every job
            // this instance handles.
            this.documentSetProcessIdentity = documentSetProcessIdentity;
            // When non-null, PopulateJobVariables uses this collection instead of reading the
            // job's variables from the store. Evaluations made by this instance then see these
            // values rather than the stored ones.
            this.jobVariables = jobVariables;
        }

        /// <summary>
        /// Gets the job document set.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <returns>Returns the job document set.</returns>
        public JobDocumentSet GetJobDocumentSet(JobIdentity jobIdentity)
        {
            // Combines the documents stored for the job with the document-type definitions in the
            // model. The result lists both types that have documents and types the model defines
            // with none attached. It also carries the saved rule status, with rule names
            // translated to display names.
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            JobDocumentSet jobDocumentSet = new JobDocumentSet();
            JobReader jobReader = new JobReader();
            // Being live decides two things: whether the result is flagged editable, and whether
            // GetDocumentSetDataModel reads the process id from the live or the archive database
            // when it still has to resolve it.
            var isLiveJob = jobReader.IsJobIdExistsInLiveDB(jobIdentity);
            jobDocumentSet.isEditable = isLiveJob;
            // The stored documents arrive grouped by document type id. The names, descriptions and
            // field definitions of those types are filled in from the model below.
            jobDocumentSet.JobDocuments = jobReader.GetJobDocumentSetDocuments(jobIdentity);

            // Overwrites any model set earlier on this instance. When documentSetProcessIdentity
            // was still null, it also sets it, which ExtractDisplayNames relies on further down.
            this.documentSet = GetDocumentSetDataModel(jobIdentity, isLiveJob);

            this.documentSet.Data.Fields.ForEach(field =>
            {
                // Only top-level LocalGroup fields describe document types. A group without a
                // DOCTYPEID sub-field is skipped entirely by the check below.
                if (field.Scope == DataModelScope.LocalGroup) // This row contains the document type.
                {
                    // Both lookups need Local scope and an exact, case-sensitive sub-field name. A
                    // sub-field named "DocTypeId" would not be found.
                    var docTypeIdField = field.SubFields.Find(subField => subField.Scope == DataModelScope.Local && subField.Identity.Name == "DOCTYPEID");
                    var descriptionField = field.SubFields.Find(subField => subField.Scope == DataModelScope.Local && subField.Identity.Name == "DESCRIPTION");
                    if (docTypeIdField != null)
                    {
                        bool documentTypeFound = false;
                        jobDocumentSet.JobDocuments.ForEach(jobDocumentSetDocumentType =>
                        {
                            // Matching is by string equality between the stored type id and the
                            // text of the DOCTYPEID default value. For example, a stored id "7"
                            // matches a default value of the integer 7, because 7.ToString() is
                            // "7".
                            if (jobDocumentSetDocumentType.DocumentSetDocType.DocumentSetDocTypeIdentity.Id == docTypeIdField.DefaultValue.ToString())
                            {
                                jobDocumentSetDocumentType.DocumentSetDocType.DocumentSetDocTypeIdentity.Name = field.Identity.Name; // The name of the doc type is in the datamodel field name.
                                jobDocumentSetDocumentType.DocumentSetDocType.DocumentSetDocTypeIdentity.DisplayName = field.Identity.DisplayName;
                                jobDocumentSetDocumentType.DocumentSetDocType.Description = descriptionField.DefaultValue.ToString();
                                // Only nested LocalGroup sub-fields become field definitions of
                                // the document type. The Local DOCTYPEID and DESCRIPTION
                                // sub-fields are metadata about the type and are not listed as
                                // fields.
                                field.SubFields.ForEach(subField =>
                                {
                                    if (subField.Scope == DataModelScope.LocalGroup)
                                    {
                                        DocumentSetDocTypeField docSetField = new DocumentSetDocTypeField
                                        {
                                            Name = subField.Identity.Name,
                                            FieldType = DalsaTix.Core.Model.Enumerations.Enums.GetDocumentSetFieldTypeFromDataModelFieldType(subField.Type),
                                            DisplayName = subField.Identity.DisplayName
                                        };
                                        jobDocumentSetDocumentType.DocumentSetDocType.Fields.Add(docSetField);
                                    }
                                });

                                // Each stored document field takes the display name of the
                                // definition with the same exact name. When no definition matches,
                                // it gets the localized UNKNOWN string. The loop also stamps the
                                // type id onto each document's identity so that later calls can
                                // locate its type.
                                jobDocumentSetDocumentType.Documents.ForEach(jobDocument =>
                                {
                                    jobDocument.Fields.ForEach(documentField =>
                                    {
                                        DocumentSetDocTypeField dstField = jobDocumentSetDocumentType.DocumentSetDocType.Fields.Find(docTypeField => docTypeField.Name == documentField.Name);
                                        if (dstField != null)
                                        {
                                            documentField.DisplayName = dstField.DisplayName;
                                        }
                                        else
                                        {
                                            documentField.DisplayName = Strings.GetString(StringName.UNKNOWN);
                                        }
                                    });
                                    jobDocument.JobDocumentIdentity.DocumentSetDocTypeIdentity.Id = jobDocumentSetDocumentType.DocumentSetDocType.DocumentSetDocTypeIdentity.Id;
                                });
                                // Once set, this flag keeps the model type from being appended a
                                // second time below, because a stored entry for that type already
                                // exists.
                                documentTypeFound = true;
                            }
                        });

                        // A model type with no stored entry is appended, built from the model
                        // alone. Callers therefore see every defined document type, even one for
                        // which the job holds no documents.
                        if (!documentTypeFound)
                        {
                            DocumentSetDocType documentSetDocType = new DocumentSetDocType
                            {
                                DocumentSetDocTypeIdentity = new DocumentSetDocTypeIdentity { Id = docTypeIdField.DefaultValue.ToString(), Name = field.Identity.Name, DisplayName = field.Identity.DisplayName },
                                Description = descriptionField.DefaultValue.ToString()
                            };
                            field.SubFields.ForEach(subField =>
                            {
                                if (subField.Scope == DataModelScope.LocalGroup)
                                {
                                    DocumentSetDocTypeField docSetField = new DocumentSetDocTypeField
                                    {
                                        Name = subField.Identity.Name,
                                        FieldType = DalsaTix.Core.Model.Enumerations.Enums.GetDocumentSetFieldTypeFromDataModelFieldType(subField.Type),
                                        DisplayName = subField.Identity.DisplayName
                                    };
                                    documentSetDocType.Fields.Add(docSetField);
                                }
                            });
                            JobDocumentSetDocType jobDocumentSetDocType = new JobDocumentSetDocType { DocumentSetDocType = documentSetDocType };
                            jobDocumentSet.JobDocuments.Add(jobDocumentSetDocType);
                        }
                    }
                }
            });

            // A stored type keeps a null Name only if no LocalGroup in the model carried its id.
            // Such a type still appears in the result, but is labelled with the localized UNKNOWN
            // display name.
            jobDocumentSet.JobDocuments.ForEach(jobDocumentSetDocumentType =>
            {
                if (jobDocumentSetDocumentType.DocumentSetDocType.DocumentSetDocTypeIdentity.Name == null)
                {
                    jobDocumentSetDocumentType.DocumentSetDocType.DocumentSetDocTypeIdentity.DisplayName = Strings.GetString(StringName.UNKNOWN);
                }
            });

            // The saved status holds internal rule group names. ExtractDisplayNames rewrites them
            // in place, reading documentSet and documentSetProcessIdentity, so it must come after
            // the model load above.
            JobDocumentSetStatus jobDocumentSetStatus = jobReader.GetJobDocumentSetStatus(jobIdentity);
            this.ExtractDisplayNames(jobDocumentSetStatus);
            jobDocumentSet.DocumentRulesStatus = jobDocumentSetStatus;

            return jobDocumentSet;
        }

        /// <summary>
        /// Adds the job document.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="jobDocument">The job document.</param>
        /// <returns>Returns the job document set status.</returns>
        public JobDocumentSetStatus AddJobDocument(JobIdentity jobIdentity, JobDocument jobDocument)
        {
            // Adds one document to a live job. The supplied fields are replaced by the model's
            // full field list with converted values, and a missing type name is filled in before
            // JobWriter stores the document.
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("jobDocument", jobDocument);

            // Runs before any model load or write. An unknown job or an archived job therefore
            // fails without touching stored data.
            this.VerifyDocumentSetIsEditable(jobIdentity);

            // Besides returning the definition-ordered fields, this call may set
            // DocumentSetDocTypeIdentity.Id on the document when the caller gave only a type name
            // or display name. It also reloads documentSet for the writer call below.
            jobDocument.Fields = this.PopulateAndValidateDocumentAndFields(jobIdentity, jobDocument.JobDocumentIdentity, jobDocument.Fields);

            // Only runs when the caller sent no type name. The value stored into Name is the
            // display name of the model type whose id matches, or null when no type matches.
            if (string.IsNullOrEmpty(jobDocument.JobDocumentIdentity.DocumentSetDocTypeIdentity.Name))
            {
                jobDocument.JobDocumentIdentity.DocumentSetDocTypeIdentity.Name = this.GetDocumentTypeName(jobIdentity, jobDocument.JobDocumentIdentity.DocumentSetDocTypeIdentity);
            }

            JobWriter jobWriter = new JobWriter();
            // The writer gets the freshly loaded model and the process identity along with the
            // document. The status it returns is passed back to the caller unchanged.
            JobDocumentSetStatus jobDocumentSetStatus = jobWriter.AddJobDocument(jobIdentity, jobDocument, this.documentSet, this.documentSetProcessIdentity);
            // Runs after the write, so that the precondition check reads the new document state.
            this.RevaluatePrecondition(jobIdentity);
            return jobDocumentSetStatus;
        }

        /// <summary>
        /// Removes the job document.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="jobDocumentIdentity">The job document identity.</param>
        /// <returns>Returns the job document set status.</returns>
        public JobDocumentSetStatus RemoveJobDocument(JobIdentity jobIdentity, JobDocumentIdentity jobDocumentIdentity)
        {
            // The identity checked under the label "jobDocument" is jobDocumentIdentity. Any
            // failure message will show that label, not the parameter name.
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("jobDocument", jobDocumentIdentity);
            this.VerifyDocumentSetIsEditable(jobIdentity);

            JobWriter jobWriter = new JobWriter();
            // The document is removed before the rules run. The rule evaluation below therefore
            // counts and reads the remaining documents only.
            jobWriter.RemoveJobDocument(jobIdentity, jobDocumentIdentity);
            // Passing null makes the document-set variable population read the job's current
            // documents from the store, rather than using a list supplied by the caller. The
            // evaluation also saves the new status.
            JobDocumentSetStatus jobDocumentSetStatus = this.EvaluateJobDocumentSet(jobIdentity, null);
            this.RevaluatePrecondition(jobIdentity);
            return jobDocumentSetStatus;
        }

        /// <summary>
        /// Updates the job document fields.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="jobDocumentIdentity">The job document identity.</param>
        /// <param name="fields">The fields.</param>
        /// <returns>Returns the job document set status.</returns>
        public JobDocumentSetStatus UpdateJobDocumentFields(JobIdentity jobIdentity, JobDocumentIdentity jobDocumentIdentity, DocumentSetDocTypeFieldCollection fields)
        {
            // jobIdentity is not checked here, unlike in the other edit methods.
            // VerifyDocumentSetIsEditable reads jobIdentity.Id directly on the next line.
            ArgumentValidator.ValidateForNotNull("jobDocumentIdentity", jobDocumentIdentity);
            ArgumentValidator.ValidateForNotNull("fields", fields);
            this.VerifyDocumentSetIsEditable(jobIdentity);

            // After this call, fields holds every definition field of the document's type, with
            // canonical names and converted values. A definition the caller did not supply carries
            // the converted result of a null value.
            fields = this.PopulateAndValidateDocumentAndFields(jobIdentity, jobDocumentIdentity, fields);

            JobReader jobReader = new JobReader();
            // Starts from the fields stored on the document, so the writer receives the document's
            // own field set rather than the definition list.
            DocumentSetDocTypeFieldCollection updatedFields = jobReader.GetJobDocumentFields(jobDocumentIdentity);

            // A stored field changes only when a populated field has the same exact name. A stored
            // field with no definition of that name keeps its stored value.
            updatedFields.ForEach(docField =>
            {
                var matchingfield = fields.Find(updatedField => updatedField.Name == docField.Name);
                if (matchingfield != null)
                {
                    docField.Value = matchingfield.Value;
                }
            });

            JobWriter jobWriter = new JobWriter();
            // Like AddJobDocument, the writer receives the model loaded during population, and its
            // returned status goes straight back to the caller.
            JobDocumentSetStatus jobDocumentSetStatus = jobWriter.UpdateJobDocumentFields(jobIdentity, jobDocumentIdentity, updatedFields, this.documentSet, this.documentSetProcessIdentity);
            this.RevaluatePrecondition(jobIdentity);
            return jobDocumentSetStatus;
        }

        /// <summary>
        /// Evaluates the job document set.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <returns>Returns the job document set status.</returns>
        public JobDocumentSetStatus EvaluateJobDocumentSet(JobIdentity jobIdentity)
        {
            // Public entry that requires a live job before evaluating. The two-argument overload
            // below does not check this itself.
            this.VerifyDocumentSetIsEditable(jobIdentity);
            JobDocumentSetStatus jobDocumentSetStatus = this.EvaluateJobDocumentSet(jobIdentity, null);
            this.RevaluatePrecondition(jobIdentity);
            return jobDocumentSetStatus;
        }

        /// <summary>
        /// Evaluates the job document set.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="jobDocumentTypes">The job document types.</param>
        /// <returns>Returns the job document set status.</returns>
        public JobDocumentSetStatus EvaluateJobDocumentSet(JobIdentity jobIdentity, JobDocumentSetDocTypeCollection jobDocumentTypes)
        {
            // Runs all rules for the job and saves the result. Passing null for jobDocumentTypes
            // makes each document-set stage read documents from the store. A caller can instead
            // supply a document list to evaluate against.
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            JobDocumentSetStatus jobDocumentSetStatus = new JobDocumentSetStatus();

            // A model already present on the instance is reused as is. Otherwise it is loaded with
            // the live-database setting, which matters only if the process identity still needs
            // resolving.
            if (this.documentSet == null)
            {
                this.documentSet = this.GetDocumentSetDataModel(jobIdentity, true);
            }

            VariableCollection allVariables = new VariableCollection();
            CalculationNodeCollection calculationNodes = new CalculationNodeCollection();
            // Must run before population. It collects every rule input id into allVariables, so
            // the next step knows which values to fetch. It also adds a NotRun status entry for
            // each rule.
            this.CreateCalculationNodeForEachRule(calculationNodes, allVariables, jobDocumentSetStatus);
            this.PopulateAllVariableValues(jobIdentity, allVariables, jobDocumentTypes);
            // Status entries are still keyed by internal rule group names at this point.
            // ExecuteDocumentSetRules looks them up by those names, so ExtractDisplayNames has to
            // come after it.
            this.ExecuteDocumentSetRules(jobIdentity, calculationNodes, allVariables, jobDocumentSetStatus);
            this.ExtractDisplayNames(jobDocumentSetStatus);
            return jobDocumentSetStatus;
        }

        /// <summary>
        /// Sets the document set field values.
        /// </summary>
        /// <param name="variableCollection">The variable collection.</param>
        /// <param name="variableInfo">The variable information.</param>
        /// <param name="jobLocked">if set to <c>true</c> [job locked].</param>
        /// <returns>Returns the process identity.</returns>
        public ProcessIdentity SetDocumentSetFieldValues(VariableCollection variableCollection, RetrieveVariableValue variableInfo, bool jobLocked)
        {
            // Fills document-set variables for the job that owns the variable described by
            // variableInfo, then for that process's associated case. It returns the case's
            // document-set process identity, or an empty ProcessIdentity when there is no separate
            // case.
            ArgumentValidator.ValidateForNotNull("variableCollection", variableCollection);
            ArgumentValidator.ValidateForNotNull("variableInfo", variableInfo);

            // The job id comes from the owner id of the variable being retrieved, and the
            // document-set process id comes from the process summary. This instance's fields are
            // not consulted for either value.
            JobIdentity jobIdentity = new JobIdentity { Id = variableInfo.SimpleVariable.Identity.OwnerId };
            ProcessIdentity documentSetProcessId = variableInfo.ProcessSummary.Identity;
            // Passing null makes the job's document types be read from the store. isCase is false,
            // so display names get no case prefix. jobLocked selects the read path for the set
            // status inside PopulateJobDocumentSetVariables.
            this.PopulateJobDocumentSetVariables(jobIdentity, variableCollection, documentSetProcessId.Id, null, false, jobLocked);
            return this.PopulateCaseDocumentSetVariables(jobIdentity, variableInfo.ProcessSummary.AssociatedCase, variableCollection, null);
        }

        /// <summary>
        /// Gets the document set rule.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>Returns the document set rule.</returns>
        public DataModelField GetDocumentSetRule(ProcessIdentity processIdentity)
        {
            // Returns the rules field of the document-set model, or null when no model can be had
            // or no rules field exists.
            DataModelField rule = null;

            // A model that is already loaded is reused, even if it belongs to a different process
            // than processIdentity. Only the field lookup below uses the id that was passed in.
            if (this.documentSet == null)
            {
                // The data model id and version are taken directly from the process identity's Id
                // and Version.
                DataModelIdentity datamodelIdentity = new DataModelIdentity
                {
                    Id = processIdentity.Id,
                    Version = processIdentity.Version
                };

                try
                {
                    DataModelReader dataModelReader = new DataModelReader();
                    this.documentSet = dataModelReader.GetDataModel(datamodelIdentity);
                }
                catch (DalsaTix.Common.ErrorHandling.UserException ex)
                {
                    // DATAMODEL_INVALID is turned into a null model, which makes the method return
                    // null instead of throwing. Any other UserException is rethrown unchanged.
                    if ((int)ex.ErrorCode == (int)ErrorCode.DATAMODEL_INVALID)
                    {
                        this.documentSet = null;
                    }
                    else
                    {
                        throw;
                    }
                }
            }

            if (this.documentSet != null)
            {
                // The lookup ignores case. For example, process id "ABC" finds a field named
                // "rules_abc". The first matching top-level field wins.
                rule = this.documentSet.Data.Fields.FirstOrDefault(field => field.Identity.Name.Equals("Rules_" + processIdentity.Id, StringComparison.OrdinalIgnoreCase));
            }

            return rule;
        }

        /// <summary>
        /// Gets the document set rule metadata collection.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>Returns the document set rule metadata collection.</returns>
        public RuleMetaDataCollection GetDocumentSetRuleMetadataCollection(ProcessIdentity processIdentity)
        {
            // Turns each column group under the rules field into one RuleMetaData, in sub-field
            // order. The result is empty when there is no rules field.
            RuleMetaDataCollection ruleMetadataCollection = new RuleMetaDataCollection();
            DataModelField rule = this.GetDocumentSetRule(processIdentity);
            if (rule != null)
            {
                // The index starts at 1 and rises once per column group. For the third group, the
                // target variable id is "_DocumentSet_RuleIndex_3".
                int ruleIndex = 1;
                foreach (DataModelField columnGroup in rule.SubFields)
                {
                    RuleMetaData ruleMetaData = new RuleMetaData();
                    ruleMetaData.RuleType = RuleEditorType.FullfledgedRuleEditor;
                    ruleMetaData.NodeId = 0;
                    // The group name is embedded after the "_DocumentSet_" prefix, and GetRuleName
                    // strips that prefix again to recover it. For example, group "R2" gives the
                    // tag "_DocumentSet_R2", which maps back to "R2".
                    ruleMetaData.MethodTag = "_DocumentSet_" + columnGroup.Identity.Name;
                    ruleMetaData.TargetVariableIdentity = new VariableIdentity();
                    ruleMetaData.TargetVariableIdentity.Id = string.Format(CultureInfo.InvariantCulture, "_DocumentSet_RuleIndex_{0}", ruleIndex);
                    foreach (DataModelField column in columnGroup.SubFields)
                    {
                        // Columns are recognised by name through the CoreConstants parts. Columns
                        // with any other name are ignored.
                        switch (column.Identity.Name)
                        {
                            case CoreConstants.DocumentSetRuleTextNamePart:
                                string ruleText = Convert.ToString(column.DefaultValue, CultureInfo.InvariantCulture);
                                if (!string.IsNullOrEmpty(ruleText))
                                {
                                    // The rule text is JSON for a Rule. Empty text leaves
                                    // ruleMetaData.Rule unset.
                                    ruleMetaData.Rule = JsonConvert.DeserializeObject<Rule>(ruleText);
                                    // The script text is unescaped and flattened onto one line.
                                    // For example, "a &gt; 1\nb &lt; 2" becomes "a > 1 b < 2".
                                    ruleMetaData.Rule.Script = ruleMetaData.Rule.Script.Replace("&gt;", ">").Replace("&lt;", "<").Replace("\n", " ");
                                }
                                
                                break;

                            case CoreConstants.DocumentSetRuleExitIfTruePart:
                                // Convert.ToBoolean with a null value yields false, so a missing
                                // default means the flag is off. A string value must read "True"
                                // or "False", in any case.
                                ruleMetaData.ExitIfTrue = Convert.ToBoolean(column.DefaultValue, CultureInfo.InvariantCulture);
                                break;

                            case CoreConstants.DocumentSetRuleContinueIfFalsePart:
                                ruleMetaData.ContinueIfFalse = Convert.ToBoolean(column.DefaultValue, CultureInfo.InvariantCulture);
                                break;

                            case CoreConstants.DocumentSetRuleCommentPart:
                                ruleMetaData.Comment = Convert.ToString(column.DefaultValue, CultureInfo.InvariantCulture);
                                break;
                        }
                    }

                    ruleMetadataCollection.Add(ruleMetaData);
                    ruleIndex++;
                }
            }

            return ruleMetadataCollection;
        }

        /// <summary>
        /// Gets the runtime document type field.
        /// </summary>
        /// <param name="runtimeDocTypeId">The runtime document type id.</param>
        /// <returns>Returns the runtime document type field.</returns>
        public DataModelField GetRuntimeDocTypeField(string runtimeDocTypeId)
        {
            // Finds the top-level LocalGroup whose Local DOCTYPEID default equals
            // runtimeDocTypeId, and stops at the first hit. It returns null when none matches.
            DataModelField docType = null;
            foreach (var field in this.documentSet.Data.Fields)
            {
                if (field.Scope == DataModelScope.LocalGroup)
                {
                    // Uses object Equals on the stored default. A default held as the string "5"
                    // matches the id "5", but a default held as the integer 5 does not.
                    DataModelField docTypeIdField = field.SubFields.Find(subField => subField.Scope == DataModelScope.Local && subField.Identity.Name == "DOCTYPEID" && subField.DefaultValue.Equals(runtimeDocTypeId));
                    if (docTypeIdField != null)
                    {
                        docType = field;
                        break;
                    }
                }
            }

            return docType;
        }

        /// <summary>
        /// Determines whether the specified processIdentity is metadata field in use.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="variableIdentity">The variable identity.</param>
        /// <returns>Returns whether the metaData field is in use.</returns>
        public bool IsMetaDataFieldInUse(ProcessIdentity processIdentity, VariableIdentity variableIdentity)
        {
            // Reports whether any rule of the process references the variable. It deserialises
            // each rule text and checks the rule input ids. It returns false when the process has
            // no rules field or no rule text.
            ArgumentValidator.ValidateForNotNull("variableIdentity", variableIdentity);

            bool metadataFieldInUse = false;
            DataModelField rule = this.GetDocumentSetRule(processIdentity);
            if (rule != null)
            {
                foreach (DataModelField columnGroup in rule.SubFields)
                {
                    foreach (DataModelField column in columnGroup.SubFields)
                    {
                        if (column.Identity.Name == CoreConstants.DocumentSetRuleTextNamePart)
                        {
                            string ruleText = Convert.ToString(column.DefaultValue, CultureInfo.InvariantCulture);
                            if (!string.IsNullOrEmpty(ruleText))
                            {
                                Rule ruleObj = JsonConvert.DeserializeObject<Rule>(ruleText);
                                foreach (RuleInput rip in ruleObj.RuleInputs)
                                {
                                    // The match is a case-insensitive prefix test. For example,
                                    // variable id "Amount" matches a rule input with id
                                    // "amount.total". The break leaves only the inner loop, but
                                    // the result stays true.
                                    if (rip.Id.StartsWith(variableIdentity.Id, StringComparison.OrdinalIgnoreCase))
                                    {
                                        metadataFieldInUse = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return metadataFieldInUse;
        }

        /// <summary>
        /// Gets the variables used in rules.
        /// </summary>
        /// <param name="documentSetModel">The document set model.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>Returns the variable collection.</returns>
        public VariableCollection GetVariablesUsedInRules(DataModel documentSetModel, ProcessIdentity processIdentity)
        {
            // Collects the server variables referenced by the rules that are not also process
            // variables. These are the inputs the process variable list does not already provide.
            ArgumentValidator.ValidateForNotNull("documentSetModel", documentSetModel);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            // Replaces the instance model with the one passed in, so that the rule metadata below
            // is read from that model.
            this.documentSet = documentSetModel;
            RuleMetaDataCollection ruleMetaDataCollection = this.GetDocumentSetRuleMetadataCollection(processIdentity);
            VariableCollection serverVariableCollection = new VariableCollection();

            // When the process has no rules, neither the process nor the server variables are
            // fetched, and the result is an empty collection.
            if (ruleMetaDataCollection.Count > 0)
            {
                VariableReader variableReader = new VariableReader();
                VariableCollection processVariables = variableReader.GetProcessVariables(new ProcessSummary { Identity = processIdentity }, DataFormat.Json, true, true, true, true, false);
                ServerIdentity serverIdentity = new ServerIdentity { Id = GlobalSettings.ServerId };
                ServerVariablesFilter serverVariableFilter = new ServerVariablesFilter { RetrieveValue = true };
                ServerReader serverReader = new ServerReader();
                VariableCollection serverVariables = serverReader.GetServerVariables(serverIdentity, serverVariableFilter);

                ruleMetaDataCollection.ForEach(ruleMetaData =>
                {
                    ruleMetaData.Rule.RuleInputs.ForEach(ruleInput =>
                    {
                        bool isVariableFoundInProcessVariables = false;
                        // Ids are compared exactly. An input covered by a process variable is
                        // skipped, and only the remaining inputs are looked up among the server
                        // variables.
                        if (processVariables.Any(processVar => processVar.Identity.Id == ruleInput.Id))
                        {
                            isVariableFoundInProcessVariables = true;
                        }

                        // Server variables are not serialized
                        if (!isVariableFoundInProcessVariables)
                        {
                            Variable serverVariable = serverVariables.FindVariable(ruleInput.Id);
                            if (serverVariable != null)
                            {
                                // Adds through AddUniqueVariable, so the collection is meant to
                                // hold a server variable once even when several rules use it.
                                serverVariableCollection.AddUniqueVariable(serverVariable);
                            }
                        }
                    });
                });
            }

            return serverVariableCollection;
        }

        /// <summary>
        /// Sets the document set field variable.
        /// </summary>
        /// <param name="processId">The process identifier.</param>
        /// <param name="variable">The variable.</param>
        public void SetDocumentSetFieldVariable(string processId, Variable variable)
        {
            // Sets the display name and type for the document-set summary variables of a process.
            // A variable outside that process's prefix is left as it was.
            ArgumentValidator.ValidateForNotNull("variable", variable);

            if (this.IsDocumentSetFieldVariable(processId, variable.Identity.Id))
            {
                // The text after the first '.' picks the field. For example, "DOCSET_P1.COUNT"
                // selects COUNT, which becomes a NUMBER. Any suffix other than COMMENT, COUNT or
                // VALID leaves the variable unchanged.
                switch (variable.Identity.Id.Split('.')[1])
                {
                    case "COMMENT":
                        variable.Identity.DisplayName = Strings.GetString(StringName.COMMENT);
                        variable.VariableType = VariableType.String;
                        break;

                    case "COUNT":
                        variable.Identity.DisplayName = Strings.GetString(StringName.DOCUMENTSETCOUNT);
                        variable.VariableType = VariableType.NUMBER;
                        break;

                    case "VALID":
                        variable.Identity.DisplayName = Strings.GetString(StringName.VALID);
                        variable.VariableType = VariableType.BOOLEAN;
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Determines whether [is document set field variable] [the specified processId].
        /// </summary>
        /// <param name="processId">The process identifier.</param>
        /// <param name="variableId">The variable identifier.</param>
        /// <returns><c>true</c> if [is document set field variable] [the specified processId]; otherwise, <c>false</c>.</returns>
        private bool IsDocumentSetFieldVariable(string processId, string variableId)
        {
            // The test ignores case. For example, processId "P1" accepts both "docset_p1.VALID"
            // and "DOCSET_P1.COUNT".
            string documentSetProcessIdentityId = string.Format(CultureInfo.InvariantCulture, "DOCSET_{0}", processId);
            return variableId.StartsWith(documentSetProcessIdentityId, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Revaluates the precondition.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        private void RevaluatePrecondition(JobIdentity jobIdentity)
        {
            // Called at the end of each edit and of the public evaluate, so that an activity
            // waiting on the document set can be reevaluated against the new state.
            JobReader jobReader = new JobReader();
            jobReader.GetAndReevaluateAwaitingEventActIfRequired(jobIdentity, true);
        }

        /// <summary>
        /// Gets the document set data model.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="isLiveJob">if set to <c>true</c> [is live job].</param>
        /// <returns>Returns the document set data model.</returns>
        private DataModel GetDocumentSetDataModel(JobIdentity jobIdentity, bool isLiveJob)
        {
            // Loads the document-set data model for the job's process version. It resolves and
            // caches the process identity first when none is stored.
            JobReader jobReader = new JobReader();
            // The database choice matters only when the process identity still has to be read. The
            // model query below does not use it.
            DatabaseConnectionType databaseConnectionType = isLiveJob ? DatabaseConnectionType.Live : DatabaseConnectionType.Archive;
            
            // The identity is cached on the instance. Once set, it is reused for any later job
            // passed to the same instance.
            if (this.documentSetProcessIdentity == null)
            {
                this.documentSetProcessIdentity = jobReader.ReadProcessIdAndVersion(jobIdentity, databaseConnectionType);
            }

            DataModelReader dataModelReader = new DataModelReader();
            DataModelFilter dataModelFilter = new DataModelFilter();
            dataModelFilter.OwnerId = this.documentSetProcessIdentity.Id;
            dataModelFilter.Version = this.documentSetProcessIdentity.Version;
            dataModelFilter.UseVersion = true;
            // The search text is "DOCSET_" followed by the process id, restricted to that process
            // owner and exact version. The first model returned is taken.
            dataModelFilter.SearchText = string.Format(CultureInfo.InvariantCulture, "DOCSET_{0}", this.documentSetProcessIdentity.Id);

            DataModelCollection dataModelCollection = dataModelReader.GetLocalDataModels(dataModelFilter);
            DataModel dataModel = null;
            if (dataModelCollection.Count > 0)
            {
                dataModel = dataModelCollection[0];
            }
            else
            {
                // When no model matches the filter, the method throws DOCUMENTSETMETADATA_INVALID
                // instead of returning null.
                throw new UserException(ErrorStrings.GetErrorString(DalsaTix.Common.ErrorHandling.ErrorCode.DOCUMENTSETMETADATA_INVALID));
            }

            return dataModel;
        }

        /// <summary>
        /// Extracts the display names. The metadata fields and rule names are referred by their names(column header names) in the data array. The actual text shown
        /// up on the UI will be read from the data model again at runtime.
        /// </summary>
        /// <param name="jobDocumentSetStatus">The job document set status.</param>
        private void ExtractDisplayNames(JobDocumentSetStatus jobDocumentSetStatus)
        {
            // The rules field is found by the same case-insensitive "Rules_" plus process id name
            // that GetDocumentSetRule uses.
            DataModelField rulesListField = this.documentSet.Data.Fields.FirstOrDefault(field => field.Identity.Name.Equals("Rules_" + this.documentSetProcessIdentity.Id, StringComparison.OrdinalIgnoreCase));
            jobDocumentSetStatus.Rules.ForEach(rule =>
            {
                // A status entry is matched to a rule group by name, ignoring case. Its RuleName
                // is replaced with the group's display name, or with the UNKNOWN string when no
                // group matches. After this, the names are no longer internal, so the rewrite is
                // meant to happen once per status object.
                DataModelField matchingRule = rulesListField.SubFields.FirstOrDefault(documentRule => documentRule.Identity.Name.Equals(rule.RuleName, StringComparison.OrdinalIgnoreCase));
                if (matchingRule != null)
                {
                    rule.RuleName = matchingRule.Identity.DisplayName;
                }
                else
                {
                    rule.RuleName = Strings.GetString(StringName.UNKNOWN);
                }
            });
        }

        /// <summary>
        /// Gets the document types.
        /// </summary>
        /// <param name="documentSetDataModel">The document set data model.</param>
        /// <returns>Returns the document types.</returns>
        private DocumentSetDocTypeCollection GetDocumentTypes(DataModel documentSetDataModel)
        {
            // Builds new document-type definitions from the model, in the same shape
            // GetJobDocumentSet uses. Because the objects are fresh, callers can fill their values
            // without changing the model itself.
            DocumentSetDocTypeCollection docSetDocTypes = new DocumentSetDocTypeCollection();
            documentSetDataModel.Data.Fields.ForEach(field =>
            {
                if (field.Scope == DataModelScope.LocalGroup)
                {
                    DataModelField docTypeIdField = field.SubFields.Find(subField => subField.Scope == DataModelScope.Local && subField.Identity.Name == "DOCTYPEID");
                    DataModelField descriptionField = field.SubFields.Find(subField => subField.Scope == DataModelScope.Local && subField.Identity.Name == "DESCRIPTION");
                    if (docTypeIdField != null)
                    {
                        DocumentSetDocType docSetDocType = new DocumentSetDocType();
                        // The id is the text of the DOCTYPEID default, so it compares as a string
                        // elsewhere in this class.
                        docSetDocType.DocumentSetDocTypeIdentity.Id = docTypeIdField.DefaultValue.ToString();
                        docSetDocType.DocumentSetDocTypeIdentity.Name = field.Identity.Name;
                        docSetDocType.DocumentSetDocTypeIdentity.DisplayName = field.Identity.DisplayName;
                        docSetDocType.Description = descriptionField.DefaultValue.ToString();
                        field.SubFields.ForEach(subField =>
                        {
                            if (subField.Scope == DataModelScope.LocalGroup)
                            {
                                DocumentSetDocTypeField docSetField = new DocumentSetDocTypeField
                                {
                                    Name = subField.Identity.Name,
                                    DisplayName = subField.Identity.DisplayName,
                                    FieldType = DalsaTix.Core.Model.Enumerations.Enums.GetDocumentSetFieldTypeFromDataModelFieldType(subField.Type)
                                };
                                docSetDocType.Fields.Add(docSetField);
                            }
                        });

                        docSetDocTypes.Add(docSetDocType);
                    }
                }
            });

            return docSetDocTypes;
        }

        /// <summary>
        /// Gets the name of the document type.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="documentSetDocTypeIdentity">The document set document type identity.</param>
        /// <returns>Returns the document type name.</returns>
        private string GetDocumentTypeName(JobIdentity jobIdentity, DocumentSetDocTypeIdentity documentSetDocTypeIdentity)
        {
            // Reloads the live model and returns the display name of the type with the given id.
            // It returns null when no type carries that id.
            string docTypeName = null;
            this.documentSet = this.GetDocumentSetDataModel(jobIdentity, true);
            DocumentSetDocType docType = this.GetDocumentTypes(this.documentSet).Find(type => type.DocumentSetDocTypeIdentity.Id == documentSetDocTypeIdentity.Id);
            if (docType != null)
            {
                docTypeName = docType.DocumentSetDocTypeIdentity.DisplayName;
            }

            return docTypeName;
        }

        /// <summary>
        /// Creates the calculation node for each rule.
        /// </summary>
        /// <param name="calculationNodes">The calculation nodes.</param>
        /// <param name="allVariables">All variables.</param>
        /// <param name="jobDocumentSetStatus">The job document set status.</param>
        private void CreateCalculationNodeForEachRule(CalculationNodeCollection calculationNodes, VariableCollection allVariables, JobDocumentSetStatus jobDocumentSetStatus)
        {
            // The rules come from the metadata of the current document-set process. Each one
            // becomes a node with a single script that writes to that rule's RuleIndex target
            // variable.
            RuleMetaDataCollection ruleMetaDataCollection = this.GetDocumentSetRuleMetadataCollection(this.documentSetProcessIdentity);
            ruleMetaDataCollection.ForEach(ruleMetaData =>
            {
                CalculationNode calNode = new CalculationNode();
                calNode.MethodTag = ruleMetaData.MethodTag;
                calNode.ExitIfTrue = ruleMetaData.ExitIfTrue;
                calNode.ContinueIfFalse = ruleMetaData.ContinueIfFalse;
                calNode.Comment = ruleMetaData.Comment;
                // NodeId 0 matches the NodeId the rule metadata carries. The node is tied to the
                // document-set process and its version rather than to an activity.
                calNode.ProcessActivityIdentity = new ProcessActivityIdentity { NodeId = 0, ProcessId = this.documentSetProcessIdentity.Id, Version = this.documentSetProcessIdentity.Version };
                calNode.CalculationScriptCollection = new CalculationScriptCollection();
                CalculationScript calScript = new CalculationScript();
                calScript.Script = ruleMetaData.Rule.Script;
                calScript.TargetVariable.Identity = ruleMetaData.TargetVariableIdentity;
                calNode.CalculationScriptCollection.Add(calScript);

                // Input variables here carry only an id. ExecuteDocumentSetRules copies the
                // populated values into them by id before each run, so a node does not depend on
                // holding the same objects that were populated.
                ruleMetaData.Rule.RuleInputs.ForEach(ruleInput =>
                {
                    Variable ruleInputVariable = new Variable();
                    ruleInputVariable.Identity.Id = ruleInput.Id;
                    calNode.InputVariables.AddUniqueVariable(ruleInputVariable);
                    allVariables.AddUniqueVariable(ruleInputVariable);
                });

                calculationNodes.Add(calNode);

                // The status entry is keyed by the group name taken from the method tag. A rule
                // that is never reached during execution stays NotRun.
                JobDocumentRule jobDocumentRule = new JobDocumentRule
                {
                    RuleName = this.GetRuleName(calNode.MethodTag),
                    Status = JobDocumentRuleStatus.NotRun,
                    Comment = ruleMetaData.Comment
                };

                jobDocumentSetStatus.Rules.Add(jobDocumentRule);
            });
        }

        /// <summary>
        /// Executes the document set rules.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="calculationNodes">The calculation nodes.</param>
        /// <param name="allVariables">All variables.</param>
        /// <param name="jobDocumentSetStatus">The job document set status.</param>
        private void ExecuteDocumentSetRules(JobIdentity jobIdentity, CalculationNodeCollection calculationNodes, VariableCollection allVariables, JobDocumentSetStatus jobDocumentSetStatus)
        {
            // Records, per rule name, whether the rule counts as passing for the overall verdict.
            // This can differ from the rule's own Passed/Failed status.
            Dictionary<string, bool> ruleStatus = new Dictionary<string, bool>();

            foreach (CalculationNode calNode in calculationNodes)
            {
                string ruleName = this.GetRuleName(calNode.MethodTag);
                bool result = false;

                // Set values for all input variable from allVariables list.
                calNode.InputVariables.ForEach(inputVar =>
                {
                    // Values are copied from allVariables by exact id, because that collection is
                    // the one the population stage filled.
                    inputVar.Value = allVariables.Find(x => x.Identity.Id == inputVar.Identity.Id).Value;
                });

                try
                {
                    CalculationNodeExecutor calculationNodeExecutor = new CalculationNodeExecutor();
                    // The first result returned by the executor is read as the rule's outcome. For
                    // example, the value "True" gives result true.
                    result = Convert.ToBoolean(calculationNodeExecutor.ExecuteCalculationNode(calNode, false)[0].Value, CultureInfo.InvariantCulture);
                }
                catch (UserException userEx)
                {
                    // A UserException from the script is rethrown as
                    // DOCUMENTSETRULE_EXECUTION_FAILED, carrying the rule name and the original
                    // message. Other exception types pass through unchanged.
                    throw ExceptionHandler.CreateUserException(ErrorCode.DOCUMENTSETRULE_EXECUTION_FAILED, userEx, new object[] { ruleName, userEx.Message });
                }

                // The lookup uses the internal group name. That is why display names are applied
                // only after execution.
                JobDocumentRule jobDocumentRule = jobDocumentSetStatus.Rules.FirstOrDefault(x => x.RuleName == ruleName);

                jobDocumentRule.Status = result ? JobDocumentRuleStatus.Passed : JobDocumentRuleStatus.Failed;

                // A failing rule marked ContinueIfFalse is recorded as passing for the verdict,
                // though its own status stays Failed. For example, rule A fails with
                // ContinueIfFalse and rule B passes: the map is {A:true, B:true}, so the set is
                // valid.
                if (calNode.ContinueIfFalse && !result)
                {
                    ruleStatus.Add(ruleName, true);
                }
                else
                {
                    ruleStatus.Add(ruleName, result);
                }

                // If ExitIfTrue is true and result is true then exit rule processing.
                if (calNode.ExitIfTrue && result)
                {
                    break;
                }

                // If rule=false and ExitIfTrue is false then evaluate next rule.
                if (!result)
                {
                    // The comment of the failing rule becomes the set comment. If several failing
                    // rules are reached, the last one's comment stays.
                    jobDocumentSetStatus.Comment = string.IsNullOrEmpty(jobDocumentRule.Comment) ? string.Empty : jobDocumentRule.Comment;

                    // Exit if ContinueIfFalse = false.
                    if (!calNode.ContinueIfFalse)
                    {
                        break;
                    }
                }
            }

            if (ruleStatus.Count > 0)
            {
                // Any false entry makes the set invalid and keeps the failing rule's comment. When
                // all entries are true, the set is valid and the comment is cleared. When no rule
                // ran, Valid is not assigned here.
                if (ruleStatus.ContainsValue(false))
                {
                    jobDocumentSetStatus.Valid = false;
                }
                else
                {
                    jobDocumentSetStatus.Valid = true;
                    jobDocumentSetStatus.Comment = string.Empty;
                }
            }

            // The status is saved whatever the outcome, including when a rule stopped the loop
            // early.
            this.SaveJobDocumentSetStatus(jobIdentity, jobDocumentSetStatus);
        }

        /// <summary>
        /// Saves the job document set status.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="jobDocumentSetStatus">The job document set status.</param>
        private void SaveJobDocumentSetStatus(JobIdentity jobIdentity, JobDocumentSetStatus jobDocumentSetStatus)
        {
            // Persists the status through JobWriter. ExecuteDocumentSetRules calls this at its
            // end.
            JobWriter jobWrite = new JobWriter();
            jobWrite.UpdateJobDocumentSetStatus(jobIdentity, jobDocumentSetStatus);
        }

        /// <summary>
        /// Gets the name of the rule.
        /// </summary>
        /// <param name="methodTag">The method tag.</param>
        /// <returns>Returns the rule name.</returns>
        private string GetRuleName(string methodTag)
        {
            string stringToSplit = "_DocumentSet_";
            // The prefix is found ignoring case and is 13 characters long. For example,
            // "_DocumentSet_Rule1" gives 0 + 13, and the substring from there is "Rule1".
            var splitIndex = methodTag.IndexOf(stringToSplit, StringComparison.OrdinalIgnoreCase) + stringToSplit.Length;
            return methodTag.Substring(splitIndex);
        }

        /// <summary>
        /// Gets the field value.
        /// </summary>
        /// <param name="docTypeField">The document type field.</param>
        /// <param name="fields">The fields.</param>
        /// <returns>Returns the field value.</returns>
        private object GetFieldValue(DocumentSetDocTypeField docTypeField, DocumentSetDocTypeFieldCollection fields)
        {
            // A name match, ignoring case, takes priority over a display-name match. For example,
            // a definition with Name "AMT" and DisplayName "Amount" picks up a supplied field that
            // has only DisplayName "amount". The method returns null when neither matches.
            int nameIndex = fields.FindIndex(field => field.Name != null && field.Name.ToUpperInvariant() == docTypeField.Name.ToUpperInvariant());
            int displayNameIndex = fields.FindIndex(field => field.DisplayName != null && field.DisplayName.ToUpperInvariant() == docTypeField.DisplayName.ToUpperInvariant());

            if (nameIndex > -1)
            {
                return fields[nameIndex].Value;
            }
            else if (displayNameIndex > -1)
            {
                return fields[displayNameIndex].Value;
            }

            return null;
        }

        /// <summary>
        /// Validates the fields.
        /// </summary>
        /// <param name="fieldsBeingAdded">The fields being added.</param>
        /// <param name="fieldsInDocSet">The fields in document set.</param>
        /// <param name="docSetName">Name of the document set.</param>
        private void ValidateFields(DocumentSetDocTypeFieldCollection fieldsBeingAdded, DocumentSetDocTypeFieldCollection fieldsInDocSet, string docSetName)
        {
            // Each supplied field must match some definition by name or display name, ignoring
            // case. The first one that matches neither aborts with INVALID_DOCUMENT_FIELD. A
            // supplied field with null Name and null DisplayName can never match. Definitions the
            // caller omitted are allowed.
            fieldsBeingAdded.ForEach(fieldBeingAdded =>
            {
                int nameIndex = fieldsInDocSet.FindIndex(fieldInDocSet => fieldBeingAdded.Name != null && fieldInDocSet.Name.ToUpperInvariant() == fieldBeingAdded.Name.ToUpperInvariant());
                int displayNameIndex = fieldsInDocSet.FindIndex(fieldInDocSet => fieldBeingAdded.DisplayName != null && fieldInDocSet.DisplayName.ToUpperInvariant() == fieldBeingAdded.DisplayName.ToUpperInvariant());
                if (nameIndex == -1 && displayNameIndex == -1)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.INVALID_DOCUMENT_FIELD, null, fieldBeingAdded.Name, docSetName);
                }
            });
        }

        /// <summary>
        /// Populates the document set document fields. This method updates the job document identity and fields names from the data model.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="jobDocumentIdentity">The job document identity.</param>
        /// <param name="fields">The fields.</param>
        /// <returns>Returns the document set document type fields.</returns>
        private DocumentSetDocTypeFieldCollection PopulateAndValidateDocumentAndFields(JobIdentity jobIdentity, JobDocumentIdentity jobDocumentIdentity, DocumentSetDocTypeFieldCollection fields)
        {
            // Reloads the live model on every call, and the model is left in documentSet for the
            // caller's writer call.
            this.documentSet = this.GetDocumentSetDataModel(jobIdentity, true);
            DocumentSetDocTypeCollection docSetDocTypes = this.GetDocumentTypes(this.documentSet);

            // When the type id is missing, it is resolved from the type name, ignoring case. The
            // display name is tried only when no name was given. A name that matches nothing
            // leaves the id null, and the type lookup below then fails.
            if (jobDocumentIdentity.DocumentSetDocTypeIdentity.Id == null)
            {
                if (!string.IsNullOrEmpty(jobDocumentIdentity.DocumentSetDocTypeIdentity.Name))
                {
                    var docType = docSetDocTypes.Find(type => type.DocumentSetDocTypeIdentity.Name.ToUpperInvariant() == jobDocumentIdentity.DocumentSetDocTypeIdentity.Name.ToUpperInvariant());

                    if (docType != null)
                    {
                        jobDocumentIdentity.DocumentSetDocTypeIdentity.Id = docType.DocumentSetDocTypeIdentity.Id;
                    }
                }
                else if (!string.IsNullOrEmpty(jobDocumentIdentity.DocumentSetDocTypeIdentity.DisplayName))
                {
                    var docType = docSetDocTypes.Find(type => type.DocumentSetDocTypeIdentity.DisplayName.ToUpperInvariant() == jobDocumentIdentity.DocumentSetDocTypeIdentity.DisplayName.ToUpperInvariant());
                    if (docType != null)
                    {
                        jobDocumentIdentity.DocumentSetDocTypeIdentity.Id = docType.DocumentSetDocTypeIdentity.Id;
                    }
                }
            }

            // The type is found by exact id. When nothing matches, the method throws
            // INVALID_DOCUMENT_TYPE.
            DocumentSetDocType documentTypeBeingAdded = docSetDocTypes.Find(docType => docType.DocumentSetDocTypeIdentity.Id == jobDocumentIdentity.DocumentSetDocTypeIdentity.Id);

            if (documentTypeBeingAdded != null)
            {
                this.ValidateFields(fields, documentTypeBeingAdded.Fields, documentTypeBeingAdded.DocumentSetDocTypeIdentity.Name);

                // Iterates over the definitions, not over the supplied fields. The returned list
                // therefore holds every field of the type, in model order and with canonical
                // names. A definition the caller did not send gets a null value before conversion.
                documentTypeBeingAdded.Fields.ForEach(docTypeField =>
                {
                    docTypeField.Value = this.GetFieldValue(docTypeField, fields);
                    DocumentSetDocTypeField field = null;

                    if (!string.IsNullOrEmpty(docTypeField.Name))
                    {
                        field = documentTypeBeingAdded.Fields.Find(docSetField => docSetField.Name.ToUpperInvariant() == docTypeField.Name.ToUpperInvariant());
                    }
                    else if (!string.IsNullOrEmpty(docTypeField.DisplayName))
                    {
                        field = documentTypeBeingAdded.Fields.Find(docSetField => docSetField.DisplayName.ToUpperInvariant() == docTypeField.DisplayName.ToUpperInvariant());
                    }

                    if (field != null)
                    {
                        docTypeField.Name = field.Name;
                        // A field of unknown type takes on the type of its definition, so the
                        // conversion below knows what target type to use.
                        if (docTypeField.FieldType == DocumentSetFieldType.Unknown)
                        {
                            docTypeField.FieldType = field.FieldType;
                        }

                        if (field.FieldType != docTypeField.FieldType)
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.DOCUMENTSET_FIELDVALUE_INVALID, null, docTypeField.Name);
                        }

                        // Each value is converted to its field type. Boolean, Number and DateTime
                        // failures are reported with their own error codes. Number values are
                        // converted as Float. String conversion errors are not rewrapped, and
                        // other field types keep their raw value.
                        switch (docTypeField.FieldType)
                        {
                            case DocumentSetFieldType.String:
                                docTypeField.Value = VariableConverter.ConvertVariableValue(docTypeField.Value, VariableType.String);
                                break;

                            case DocumentSetFieldType.Boolean:
                                try
                                {
                                    docTypeField.Value = VariableConverter.ConvertVariableValue(docTypeField.Value, VariableType.BOOLEAN);
                                }
                                catch (System.Exception)
                                {
                                    throw ExceptionHandler.CreateUserException(ErrorCode.DOCUMENTSET_BOOLEAN_FIELDVALUE_INVALID);
                                }

                                break;

                            case DocumentSetFieldType.Number:
                                try
                                {
                                    docTypeField.Value = VariableConverter.ConvertVariableValue(docTypeField.Value, VariableType.Float);
                                }
                                catch (System.Exception)
                                {
                                    throw ExceptionHandler.CreateUserException(ErrorCode.DOCUMENTSET_NUMBER_FIELDVALUE_INVALID);
                                }

                                break;

                            case DocumentSetFieldType.DateTime:
                                try
                                {
                                    docTypeField.Value = VariableConverter.ConvertVariableValue(docTypeField.Value, VariableType.DATETIME);
                                }
                                catch (System.Exception)
                                {
                                    throw ExceptionHandler.CreateUserException(ErrorCode.DOCUMENTSET_DATETIME_FIELDVALUE_INVALID);
                                }

                                break;

                            default:
                                break;
                        }
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.INVALID_DOCUMENT_FIELD, null, docTypeField.Name, documentTypeBeingAdded.DocumentSetDocTypeIdentity.Name);
                    }
                });

                // Returns the converted definition objects. Callers assign this list back to the
                // document, or use it to update stored fields.
                return documentTypeBeingAdded.Fields;
            }
            else
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.INVALID_DOCUMENT_TYPE);
            }
        }

        /// <summary>
        /// Determines whether [is document set metadata count field] [the specified variableId].
        /// </summary>
        /// <param name="variableId">The variable identifier.</param>
        /// <returns><c>true</c> if [is document set metadata count field] [the specified variableId]; otherwise, <c>false</c>.</returns>
        private bool IsDocumentSetMetadataCountField(string variableId)
        {
            // Per-type count ids are those with exactly three underscores that end in ".COUNT",
            // ignoring case. For example, "A_B_C_D.COUNT" passes, while "A_B_C.COUNT", with two
            // underscores, does not.
            return variableId.Count(x => x == '_') == 3 && variableId.EndsWith(".COUNT", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Populates all variable values.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="inputVariables">The input variables.</param>
        /// <param name="jobDocumentTypes">The job document types.</param>
        private void PopulateAllVariableValues(JobIdentity jobIdentity, VariableCollection inputVariables, JobDocumentSetDocTypeCollection jobDocumentTypes)
        {
            // Must run first, because it sets Found on every input, true or false. The later
            // stages test that flag to decide whether they need to run.
            this.PopulateJobVariables(jobIdentity, inputVariables);

            if (inputVariables.Any(x => !x.Found))
            {
                // Handles every input with this process's DOCSET prefix, whether or not it was
                // already found. The jobDocumentTypes passed by the caller, or a fresh read of the
                // store when null, supply the document values.
                this.PopulateJobDocumentSetVariables(jobIdentity, inputVariables, this.documentSetProcessIdentity.Id, jobDocumentTypes, false, false);
            }

            if (inputVariables.Any(x => !x.Found))
            {
                JobReader jobReader = new JobReader();
                // The case lookup happens only when something is still unresolved. The case's
                // plain variables are tried before the case's own document set.
                CaseIdentity caseIdentity = jobReader.GetCaseIdForJob(jobIdentity);
                this.PopulateCaseVariables(jobIdentity, caseIdentity, inputVariables);

                if (inputVariables.Any(x => !x.Found))
                {
                    this.PopulateCaseDocumentSetVariables(jobIdentity, caseIdentity, inputVariables, jobDocumentTypes);
                }
            }

            if (inputVariables.Any(x => !x.Found))
            {
                // Assigns every input that has a server variable with the same id, including
                // inputs already found by an earlier stage.
                this.PopulateServerVariables(inputVariables);
            }
        }

        /// <summary>
        /// Populates the job document set variables.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="inputVariables">The input variables.</param>
        /// <param name="processId">The process id.</param>
        /// <param name="jobDocumentTypes">The job document types.</param>
        /// <param name="isCase">if set to <c>true</c> [is case].</param>
        /// <param name="jobLocked">if set to <c>true</c> [job locked].</param>
        private void PopulateJobDocumentSetVariables(JobIdentity jobIdentity, VariableCollection inputVariables, string processId, JobDocumentSetDocTypeCollection jobDocumentTypes, bool isCase, bool jobLocked)
        {
            // Fills each variable whose id carries the document-set prefix. It reads the document
            // types and the set status on the first such variable and reuses them for the rest.
            JobReader jobReader = new JobReader();
            JobDocumentSetStatus jobDocumentSet = null;

            inputVariables.ForEach(var =>
            {
                if (this.IsDocumentSetFieldVariable(processId, var.Identity.Id))
                {
                    // The document types are read at most once per call, and only when some
                    // variable needs them.
                    if (jobDocumentTypes == null)
                    {
                        jobDocumentTypes = jobReader.GetJobDocumentSetDocuments(jobIdentity);
                    }

                    // If document set is updated then avoid Deadlock in DB for Busy call while retrieving the variables.
                    if (jobDocumentSet == null && !jobLocked)
                    {
                        jobDocumentSet = jobReader.GetJobDocumentSetStatus(jobIdentity);
                    }
                    else // Calculation nodes calls in Activity are executed in transaction.
                    {
                        JobWriter jobWriter = new JobWriter();
                        jobDocumentSet = jobWriter.GetJobDocumentSetStatus(jobIdentity);
                    }

                    // The field name is the text after the first '.'. For example, "X_Y_Z.Amount"
                    // gives "Amount".
                    string fieldName = var.Identity.Id.Split('.')[1];
                    // Runs before the set-level setter, which then overrides the result for ids
                    // with exactly two underscores. Every prefixed variable ends up marked Found.
                    this.SetDocumentTypeMetadataFieldValues(fieldName, var, jobDocumentTypes);
                    this.SetDocumentSetFieldValues(fieldName, var, jobDocumentSet, jobDocumentTypes, isCase);
                }
            });
        }

        /// <summary>
        /// Sets the document type meta data field values.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="variable">The variable.</param>
        /// <param name="jobDocumentTypes">The job document types.</param>
        private void SetDocumentTypeMetadataFieldValues(string fieldName, Variable variable, JobDocumentSetDocTypeCollection jobDocumentTypes)
        {
            // A type matches when its id appears anywhere inside the variable id, and the first
            // matching type in the collection wins.
            foreach (var jobDocumentType in jobDocumentTypes)
            {
                if (variable.Identity.Id.Contains(jobDocumentType.DocumentSetDocType.DocumentSetDocTypeIdentity.Id))
                {
                    if (this.IsDocumentSetMetadataCountField(variable.Identity.Id))
                    {
                        // For a per-type count, the value is the number of documents of that type.
                        // For example, a type holding three documents gives 3.
                        variable.Value = jobDocumentType.Documents.Count;
                        variable.VariableType = VariableType.NUMBER;
                        variable.Found = true;
                        break;
                    }
                    else
                    {
                        // Any other field becomes an array of that field's values, one per
                        // document of the type.
                        variable.Value = this.PopulateArrayValuesBasedOnVariableType(jobDocumentType.Documents, fieldName);
                        variable.VariableType = VariableType.Array;
                        variable.Found = true;
                        break;
                    }
                }
            }

            // If metadata field is not found, then assign 0 in case of count, assing null in all other cases.
            if (!variable.Found)
            {
                // An unmatched type still resolves, so later stages do not look for it: a count
                // gives 0 and any other field gives a null array.
                if (this.IsDocumentSetMetadataCountField(variable.Identity.Id))
                {
                    variable.Value = 0;
                    variable.Found = true;
                    variable.VariableType = VariableType.NUMBER;
                }
                else
                {
                    variable.Value = null;
                    variable.Found = true;
                    variable.VariableType = VariableType.Array;
                }
            }
        }

        /// <summary>
        /// Sets the document set field values.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="variable">The variable.</param>
        /// <param name="jobDocumentSet">The job document set.</param>
        /// <param name="jobDocumentTypes">The job document types.</param>
        /// <param name="isCase">if set to <c>true</c> [is case].</param>
        private void SetDocumentSetFieldValues(string fieldName, Variable variable, JobDocumentSetStatus jobDocumentSet, JobDocumentSetDocTypeCollection jobDocumentTypes, bool isCase)
        {
            // Only ids with exactly two underscores are treated as set-level fields. For those,
            // the value comes from the saved status or the total document count.
            if (variable.Identity.Id.Count(x => x == '_') == 2)
            {
                switch (fieldName)
                {
                    case "COMMENT":
                        variable.VariableType = VariableType.String;
                        variable.Value = jobDocumentSet.Comment;
                        variable.Identity.DisplayName = Strings.GetString(StringName.COMMENT);
                        break;

                    case "COUNT":
                        variable.VariableType = VariableType.NUMBER;
                        // Counts documents across all types. For example, types holding 2 and 3
                        // documents give 5.
                        variable.Value = this.GetDocumentSetDocumentsCount(jobDocumentTypes);
                        variable.Identity.DisplayName = Strings.GetString(StringName.DOCUMENTSETCOUNT);
                        break;

                    case "VALID":
                        variable.VariableType = VariableType.BOOLEAN;
                        variable.Value = jobDocumentSet.Valid;
                        variable.Identity.DisplayName = Strings.GetString(StringName.VALID);
                        break;

                    default:
                        break;
                }

                if (isCase)
                {
                    // Prefixes the localized CASE string and a dot to the display name, so the
                    // value can be told apart from the job's own field of the same kind.
                    variable.Identity.DisplayName = Strings.GetString(StringName.CASE) + "." + variable.Identity.DisplayName;
                }
            }
        }

        /// <summary>
        /// Gets the document set documents count.
        /// </summary>
        /// <param name="jobDocumentTypes">The job document types.</param>
        /// <returns>Returns the document set documents count.</returns>
        private int GetDocumentSetDocumentsCount(JobDocumentSetDocTypeCollection jobDocumentTypes)
        {
            // Adds up Documents.Count over every type. An empty collection gives 0.
            int count = 0;
            foreach (var item in jobDocumentTypes)
            {
                count = count + item.Documents.Count;
            }

            return count;
        }

        /// <summary>
        /// Populates the job variables.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="inputVariables">The input variables.</param>
        private void PopulateJobVariables(JobIdentity jobIdentity, VariableCollection inputVariables)
        {
            JobReader jobReader = new JobReader();
            // A fixed resource id is passed both here and in PopulateCaseVariables when reading
            // stored variables.
            ResourceIdentity resourceIdentity = new ResourceIdentity { Id = "7DF43CCDF24611D2804B00104B71BD10" };
            VariableCollection jobVariableCollection = null;

            // A collection given to the constructor takes the place of the stored job variables.
            // No store read happens in that case.
            if (this.jobVariables == null)
            {
                jobVariableCollection = jobReader.GetJobVariables(jobIdentity, resourceIdentity);
            }
            else
            {
                jobVariableCollection = this.jobVariables;
            }

            inputVariables.ForEach(var =>
            {
                // A match copies the type and value and sets Found. No match resets Found to
                // false, so results from an earlier run on the same objects do not carry over.
                Variable foundJobVar = jobVariableCollection.FindVariable(var.Identity.Id);
                if (foundJobVar != null)
                {
                    var.VariableType = foundJobVar.VariableType;
                    var.Value = foundJobVar.Value;
                    var.Found = true;
                }
                else
                {
                    var.Found = false;
                }
            });
        }

        /// <summary>
        /// Populates the case variables.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="caseIdentity">The case identity.</param>
        /// <param name="inputVariables">The input variables.</param>
        private void PopulateCaseVariables(JobIdentity jobIdentity, CaseIdentity caseIdentity, VariableCollection inputVariables)
        {
            VariableCollection caseVariables = new VariableCollection();
            ResourceIdentity resourceIdentity = new ResourceIdentity { Id = "7DF43CCDF24611D2804B00104B71BD10" };

            // Case variables are read only when the job belongs to a case other than itself.
            // Otherwise the empty collection leaves unresolved inputs unresolved.
            if (caseIdentity != null && !string.IsNullOrEmpty(caseIdentity.CaseId) && jobIdentity.Id != caseIdentity.CaseId)
            {
                JobReader jobReader = new JobReader();
                caseVariables = jobReader.GetJobVariables(new JobIdentity { Id = caseIdentity.CaseId }, resourceIdentity);
            }

            inputVariables.ForEach(var =>
            {
                // Inputs already found by the job stage are left untouched, so job values take
                // priority over case values.
                if (!var.Found)
                {
                    Variable caseVar = caseVariables.FindVariable(var.Identity.Id);
                    if (caseVar != null)
                    {
                        var.VariableType = caseVar.VariableType;
                        var.Value = caseVar.Value;
                        var.Found = true;
                    }
                    else
                    {
                        var.Found = false;
                    }
                }
            });
        }

        /// <summary>
        /// Populates the case document set variables.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="caseIdentity">The case identity.</param>
        /// <param name="inputVariables">The input variables.</param>
        /// <param name="jobDocumentTypes">The job document types.</param>
        /// <returns>Returns the process identity.</returns>
        private ProcessIdentity PopulateCaseDocumentSetVariables(JobIdentity jobIdentity, CaseIdentity caseIdentity, VariableCollection inputVariables, JobDocumentSetDocTypeCollection jobDocumentTypes)
        {
            ProcessIdentity documentSetProcessId = new ProcessIdentity();
            // Uses the same case test as PopulateCaseVariables. The case's process id comes from
            // the live database and is used to match the case's DOCSET prefix.
            if (caseIdentity != null && !string.IsNullOrEmpty(caseIdentity.CaseId) && jobIdentity.Id != caseIdentity.CaseId)
            {
                JobIdentity caseJobIdentity = new JobIdentity { Id = caseIdentity.CaseId };
                JobReader jobReader = new JobReader();
                documentSetProcessId = jobReader.ReadProcessIdAndVersion(caseJobIdentity, DatabaseConnectionType.Live);
                // jobDocumentTypes is forwarded unchanged. When null, the case's own documents are
                // read. isCase true adds the case prefix to display names.
                this.PopulateJobDocumentSetVariables(caseJobIdentity, inputVariables, documentSetProcessId.Id, jobDocumentTypes, true, false);
            }

            // Returns the case's process identity, or a new empty ProcessIdentity when there is no
            // separate case.
            return documentSetProcessId;
        }

        /// <summary>
        /// Populates the server variables.
        /// </summary>
        /// <param name="inputVariables">The input variables.</param>
        private void PopulateServerVariables(VariableCollection inputVariables)
        {
            ServerIdentity serverIdentity = new ServerIdentity { Id = GlobalSettings.ServerId };
            ServerVariablesFilter serverVariableFilter = new ServerVariablesFilter { RetrieveValue = true };
            ServerReader serverReader = new ServerReader();
            // Fetches all server variables with their values, then matches inputs by id.
            VariableCollection serverVariables = serverReader.GetServerVariables(serverIdentity, serverVariableFilter);

            inputVariables.ForEach(var =>
            {
                Variable foundServerVar = serverVariables.FindVariable(var.Identity.Id);
                if (foundServerVar != null)
                {
                    var.VariableType = foundServerVar.VariableType;
                    var.Value = foundServerVar.Value;
                    var.Found = true;
                }
            });
        }

        /// <summary>
        /// Populates the array values based on variable type.
        /// </summary>
        /// <param name="documents">The documents.</param>
        /// <param name="fieldName">Name of the field.</param>
        /// <returns>Returns the array values based on variable type.</returns>
        private object PopulateArrayValuesBasedOnVariableType(JobDocumentCollection documents, string fieldName)
        {
            object updatedValues = null;
            // The field type is taken from the first document's field with that exact name. When
            // the first document lacks the field, the result is null.
            var matchingField = documents[0].Fields.FirstOrDefault(x => x.Name == fieldName);
            if (matchingField != null)
            {
                DocumentSetFieldType fieldType = documents[0].Fields.FirstOrDefault(x => x.Name == fieldName).FieldType;
                switch (fieldType)
                {
                    case DocumentSetFieldType.String:
                        string[] values = new string[documents.Count];
                        for (int i = 0; i <= documents.Count - 1; i++)
                        {
                            // String values are upper-cased with the invariant culture. For
                            // example, documents holding "abc" and "Def" give ["ABC", "DEF"], so
                            // rule scripts see upper-case text.
                            values[i] = Convert.ToString(documents[i].Fields.FirstOrDefault(x => x.Name == fieldName).Value, CultureInfo.InvariantCulture).ToUpperInvariant();
                        }

                        updatedValues = values;
                        break;

                    case DocumentSetFieldType.Boolean:
                        bool[] boolValues = new bool[documents.Count];
                        for (int i = 0; i <= documents.Count - 1; i++)
                        {
                            // Converts each document's value with the invariant culture, in
                            // document order. Index i of the array holds the value from document
                            // i.
                            boolValues[i] = Convert.ToBoolean(documents[i].Fields.FirstOrDefault(x => x.Name == fieldName).Value, CultureInfo.InvariantCulture);
                        }

                        updatedValues = boolValues;
                        break;

                    case DocumentSetFieldType.Number:
                        double[] doubleValues = new double[documents.Count];
                        for (int i = 0; i <= documents.Count - 1; i++)
                        {
                            // Number fields become doubles read with the invariant culture. For
                            // example, "2.5" gives 2.5 whatever the server's locale.
                            doubleValues[i] = Convert.ToDouble(documents[i].Fields.FirstOrDefault(x => x.Name == fieldName).Value, CultureInfo.InvariantCulture);
                        }

                        updatedValues = doubleValues;
                        break;

                    case DocumentSetFieldType.DateTime:
                        DateTime[] dateTimeValues = new DateTime[documents.Count];
                        for (int i = 0; i <= documents.Count - 1; i++)
                        {
                            // DateTime values are parsed with the invariant culture, so the stored
                            // text must use a format that culture accepts.
                            dateTimeValues[i] = Convert.ToDateTime(documents[i].Fields.FirstOrDefault(x => x.Name == fieldName).Value, CultureInfo.InvariantCulture);
                        }

                        updatedValues = dateTimeValues;
                        break;

                    default:
                        // A field type that is not String, Boolean, Number or DateTime leaves the
                        // result null.
                        break;
                }
            }

            return updatedValues;
        }

        /// <summary>
        /// Verifies the document set is editable.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        private void VerifyDocumentSetIsEditable(JobIdentity jobIdentity)
        {
            // Called before every edit and before the public evaluate. An unknown job fails with
            // JOB_INVALID, naming the job id.
            JobReader jobReader = new JobReader();
            JobSummary jobSumm = jobReader.GetJobInformation(jobIdentity.Id);
            if (jobSumm == null)
            {
                throw ExceptionHandler.CreateUserException(ErrorStrings.GetErrorString(DalsaTix.Common.ErrorHandling.ErrorCode.JOB_INVALID, jobIdentity.Id));
            }

            // A job that exists but is no longer live, such as an archived job, is rejected with
            // DOCUMENTSET_NOT_EDITABLE.
            if (!jobSumm.IsLive)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.DOCUMENTSET_NOT_EDITABLE);
            }
        }
    }
}

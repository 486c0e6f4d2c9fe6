/*
 * Resolves, initializes and stores the values of job and process variables. It merges
 * caller-supplied values into process variable definitions, fills missing values from the job's
 * in-memory list, the associated case, server-scope variables, system variables and capture
 * fields, evaluates XML, JSON and derived-rule expressions, and derives dynamic budgets, finish
 * times and due dates. Most public methods take a Job and a variable collection, look in
 * job.JobVariables first and only then go through VariableReader to the database, while
 * VariableWriter persists values that have no in-memory copy. Many methods change the collections
 * they are given in place and append to job.JobVariables, so the order of
 * GetValuesForJobVariables, OverwriteJobVariables and AddJobVariables decides which value ends up
 * in memory. The class has no fields, and each call creates its own readers, writers and
 * processors.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Transactions;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Activities;
using DalsaTix.Core.CalculationNode;
using DalsaTix.Core.Integration;
using DalsaTix.Core.Integration.CCM;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.JobMilestone;
using DalsaTix.Core.JsonExpression;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessCalendars;
using DalsaTix.Core.Model.Calculations;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.CCM;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Server;
using DalsaTix.Core.WorkQueueDefinitions;
using Enums = DalsaTix.Core.Model.Enumerations.Enums;
using CalculationScript = DalsaTix.Core.Model.Calculations.CalculationScript;
using CalculationScriptCollection = DalsaTix.Core.Model.Calculations.CalculationScriptCollection;

namespace DalsaTix.Core.Variables
{
    /// <summary>
    /// JobVariableProcessor
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Need the extra classes")]
    public class JobVariableProcessor
    {
        #region Public methods
        #region Static methods
        /// <summary>
        /// This method should not be used by any DATACAPTURE,NOSERVER and DB API only
        /// </summary>
        /// <param name="variableType"></param>
        /// <param name="captureXml"></param>
        /// <param name="documentStreamInfo"></param>
        /// <returns></returns>
        public static RuntimeDocumentCollection CreateDocumentFromStream(VariableType variableType, string captureXml, object documentStreamInfo)
        {
            // The stream info is converted before the XML check, so the caller always gets the
            // runtime documents back. When captureXml is not valid XML they come back without any
            // type or folder ids stamped on them. The as-cast passes null to the converter
            // whenever documentStreamInfo is not an object array.
            RuntimeDocumentCollection createdDocuments = VariableConverter.Convert1DJaggedArrayToRuntimeDocumentsValue(documentStreamInfo as Object[]);
            if (XmlValidation.IsValidXml(captureXml))
            {
                // Only Document and Folder variables stamp ids onto the documents; for any other
                // variable type the converted documents are returned unchanged.
                if (variableType == VariableType.Document)
                {
                    // The capture XML is deserialized into the variable's value object, and its
                    // DocumentType is then written onto every created document, so all documents
                    // from one stream share a single type.
                    DocumentVariableValue initialDocVariableValue = (DocumentVariableValue)XmlConverter.ConvertFromXml(captureXml, typeof(DocumentVariableValue));
                    foreach (Model.Capture.RuntimeDocument doc in createdDocuments)
                    {
                        doc.DocumentTypeId = initialDocVariableValue.DocumentType;
                    }
                }
                else if (variableType == VariableType.Folder)
                {
                    // For a folder, each document gets both the folder type and the folder
                    // instance id from the capture XML, which places every document of the stream
                    // in that one folder instance.
                    FolderVariableValue initialFolderVariableValue = (FolderVariableValue)XmlConverter.ConvertFromXml(captureXml, typeof(FolderVariableValue));
                    foreach (Model.Capture.RuntimeDocument doc in createdDocuments)
                    {
                        doc.FolderTypeId = initialFolderVariableValue.FolderType;
                        doc.FolderId = initialFolderVariableValue.InstanceId;
                    }
                }
            }
            return createdDocuments;
        }

        /// <summary>
        /// This method should not be used by any DATACAPTURE,NOSERVER and DB API only
        /// </summary>
        /// <param name="varId"></param>
        /// <param name="varType"></param>
        /// <param name="fieldId"></param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "Porting as it is")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "Porting as it is")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "porting as it is")]
        public static void ProcessPotentialDataBackboneId(ref string varId, ref short varType, ref string fieldId)
        {
            // This is a straight pass-through. All three arguments are by ref, so the caller
            // receives the split variable id, the detected type and the field id.
            // PopulateVariablesForSyncJob depends on varType coming back as DataBackbone to skip
            // the generic field split.
            Variable.ProcessPotentialDataBackboneId(ref varId, ref varType, ref fieldId);
        }

        /// <summary>
        /// This method should not be used by any DATACAPTURE,NOSERVER and DB API only
        /// </summary>
        /// <param name="baseVariableType"></param>
        /// <param name="varId"></param>
        /// <param name="fieldId"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "ok")]
        public static bool ProcessPotentialFieldId(VariableType baseVariableType, ref string varId, ref string fieldId)
        {
              // This forwards the call with the final flag set to false. The result reports
              // whether the id was recognised as carrying a field part, and
              // FilteroutFieldVariables uses it to drop field variables from a collection.
              return Variable.ProcessPotentialFieldId(ref varId, ref fieldId, baseVariableType, false);
        }
        #endregion Static methods

        #region Instance methods
        /// <summary>
        /// This method should not be used by TWC.
        /// This method will overwrite the top-level JobVariables with the
        /// values returned from the search on the database.
        /// (If not found on the database, the variable is added by the 
        /// AddJobVariables method call.)
        /// </summary>
        /// <param name="job"></param>
        /// <param name="newVariables"></param>
        /// <param name="previousResourceId"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "ok")]
        public bool OverwriteJobVariables(Job job, ref JobVariableCollection newVariables, ResourceIdentity previousResourceId)
        {
            // Each incoming variable is first offered to UpdateJobVariable, which reports whether
            // it matched an in-memory entry. Only unmatched variables are treated as new. These
            // have any System value resolved, are marked Ignore so they do not count as pending
            // changes, and are then appended to job.JobVariables. The newVariables reference
            // itself is never reassigned.
            ArgumentValidator.ValidateForNotNull("newVariables", newVariables);
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("previousResourceId", previousResourceId);
            foreach (JobVariable variable in newVariables)
            {
                if (!job.JobVariables.UpdateJobVariable(variable, false))
                {
                    // existingVariable and newVariable are the same object here, so a System
                    // variable has its own Value and VariableType replaced in place before it is
                    // stored.
                    HandleSystemJobVariable(job, variable, variable, previousResourceId);
                    variable.ChangeStatus = JobVariableChangeControl.Ignore;
                    job.JobVariables.Add(variable);
                }
            }
            // The method returns false on every path, and the callers in this class do not use the
            // result.
            return false;
        }

        /// <summary>
        /// This method should not be used by TWC
        /// </summary>
        /// <param name="job"></param>
        /// <param name="existingVariable"></param>
        /// <param name="newVariable"></param>
        /// <param name="previousResourceId"></param>
        public void HandleSystemJobVariable(Job job, JobVariable existingVariable, JobVariable newVariable, ResourceIdentity previousResourceId)
        {
            // All arguments are validated before the type check, so even a non-system variable
            // must come with a job, a previous resource and a non-empty Id, or an exception is
            // raised.
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("variable", newVariable);
            ArgumentValidator.ValidateForNotNull("previousResourceId", previousResourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("varId", newVariable.Id);
            ArgumentValidator.ValidateForNotNull("existingVariable", existingVariable);
            // Only System variables are resolved; every other variable returns here untouched.
            if (existingVariable.VariableType != VariableType.System)
            {
                return;
            }

            // The wrapper carries the job, the previous resource and the existing variable into
            // SystemVariableProcessor, which computes the current value of the system variable in
            // that context.
            SystemVariable systemVariable = new SystemVariable();
            systemVariable.Job = job;
            systemVariable.PreviousResource = previousResourceId;
            systemVariable.JobVariable = existingVariable;

            SystemVariableProcessor systemVariableProcessor = new SystemVariableProcessor();
            // The value and type are copied onto newVariable only when SetSystemVariable reports
            // success. A failed resolution leaves newVariable exactly as it was passed in.
            if (systemVariableProcessor.SetSystemVariable(systemVariable))
            {
                newVariable.Value = systemVariable.JobVariable.Value;
                newVariable.VariableType = systemVariable.JobVariable.VariableType;
            }
        }

        /// <summary>
        /// This method should not be immediately used by TWC until it is overridden
        /// </summary>
        /// <param name="existingVariables"></param>
        /// <param name="initVariables"></param>
        /// <param name="processIdentity"></param>
        /// <param name="processXmlTypeVariables"></param>
        /// <param name="getBusinessData"></param>
        /// <param name="dataObjectVariableFieldMappings"></param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Predefined Names or values")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "This is Valid")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "entityDefinitionId", Justification = "This is Valid")]
        [SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails", Justification = "This is Valid")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "resString", Justification = "This is Valid")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Resx", Justification = "This is valid")]
        public void InitializeVariables(VariableCollection existingVariables, VariableCollection initVariables, ProcessIdentity processIdentity, bool processXmlTypeVariables, Boolean getBusinessData = false, DataObjectVariableFieldMappingCollection dataObjectVariableFieldMappings = null)
        {
            // The method has two phases. First, each supplied init variable is matched by id
            // against the process definitions in existingVariables, and its value is merged into
            // the definition according to the definition's type. Second, every Checklist,
            // DataBackbone and DataObject definition is initialized. Data-object field mappings
            // are applied last. existingVariables is changed in place, and init variables can be
            // changed too. Only processIdentity is validated; both collections may be null or
            // empty.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            if (initVariables != null && initVariables.Count > 0)
            {
                for (int i = 0; i < initVariables.Count; i++)
                {
                    Variable variable = initVariables[i];
                    // valueType is the type detected from the supplied value rather than the
                    // declared type. InitializeXmlVariable uses it to decide whether the input is
                    // a string holding source XML.
                    VariableValidator.ValidateVariableType(variable);

                    VariableType valueType = VariableConverter.GetTypeOfValue(variable.Value, variable.VariableType);

                    Variable existingVariable = null;
                    if (existingVariables != null && existingVariables.Count > 0)
                    {
                        // The supplied id is trimmed before the lookup, so an init id of "Amount "
                        // still matches the definition "Amount".
                        existingVariable = existingVariables.FindVariable(variable.Identity.Id.Trim());
                    }

                    // When an init variable has no matching definition, it takes this branch and
                    // is handled as an XML expression, with InitializeXmlExpression looking up its
                    // details in the process. The JSON branch below therefore runs only for a
                    // definition that was found and has type JsonExpression.
                    if (existingVariable == null || (existingVariable != null && existingVariable.VariableType == VariableType.XmlExpression))
                    {
                        valueType = VariableType.XmlExpression;
                        variable.BaseVariableType = valueType;
                        InitializeXmlExpression(processIdentity, existingVariables, variable);
                    }
                    else if (existingVariable == null || (existingVariable != null && existingVariable.VariableType == VariableType.JsonExpression))
                    {
                        // The init value is applied through the stored JSON expression to its
                        // source variable, and a source that cannot be found raises
                        // InvalidNodeTargetValue.
                        valueType = VariableType.JsonExpression;
                        variable.BaseVariableType = valueType;
                        InitializejsonExpression(processIdentity, existingVariables, variable);
                    }
                    else
                    {
                        // The compatibility result gives two answers. An incompatible pair aborts
                        // the whole initialization with InvalidInputVariableType. A pair that is
                        // compatible but not updatable is skipped silently, so the definition
                        // keeps its default value.
                        var variablecompatibility = VariableValidator.AreVariablesCompatible(existingVariable, variable);
                        if (!variablecompatibility.VariableCompatible)
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.InvalidInputVariableType);
                        }
                        if (variablecompatibility.AllowUpdateVariable)
                        {
                            if (existingVariable.VariableType == VariableType.Xml)
                            {
                                // The definition's name is copied onto the init variable before
                                // the merge, so the XML contents are handled under the process's
                                // name and not the caller's.
                                variable.Identity.Name = existingVariable.Identity.Name;
                                InitializeXmlVariable(existingVariable, variable, valueType, processIdentity.Name);
                            }
                            else if (existingVariable.VariableType == VariableType.Document)
                            {
                                // With processXmlTypeVariables set, the supplied value is checked
                                // against the current document value by
                                // CheckForDocumentVariableInstanceId, and the result becomes the
                                // definition's value. The definition's value is then copied back
                                // onto the init variable so both hold the same value. When the
                                // supplied value is empty, the definition keeps its own value,
                                // which is still copied back.
                                if (processXmlTypeVariables)
                                {
                                    DocumentVariableProcessor documentVariableProcessor = new DocumentVariableProcessor();
                                    // variable.Value must be a string or null here, because the
                                    // explicit cast throws for any other type.
                                    if (variable != null && !string.IsNullOrEmpty((string)variable.Value))
                                    {
                                        existingVariable.Value = (string)documentVariableProcessor.CheckForDocumentVariableInstanceId(
                                                                                existingVariable.VariableType,
                                                                                variable.Value,
                                                                                existingVariable.Value);
                                    }

                                    variable.Value = existingVariable.Value;
                                }
                                else
                                {
                                    // Without XML-type processing, the supplied value is stored as
                                    // given, with no instance-id check.
                                    existingVariable.Value = variable.Value;
                                }
                            }
                            else if (existingVariable.VariableType == VariableType.Folder)
                            {
                                // Folder definitions follow the same pattern as documents, using
                                // the folder processor and its instance-id check.
                                if (processXmlTypeVariables)
                                {
                                    FolderVariableProcessor folderVariableProcessor = new FolderVariableProcessor();
                                    if (variable != null && !string.IsNullOrEmpty((string)variable.Value))
                                    {
                                        existingVariable.Value = (string)folderVariableProcessor.CheckForFolderVariableInstanceId(
                                                                                existingVariable.VariableType,
                                                                                variable.Value,
                                                                                existingVariable.Value);
                                    }

                                    variable.Value = existingVariable.Value;
                                }
                                else
                                {
                                    existingVariable.Value = variable.Value;
                                }
                            }
                            else if (existingVariable.VariableType != VariableType.DataObject)
                            {
                                // DataObject definitions never reach this branch; the second phase
                                // below initializes every DataObject from the JSON of its matching
                                // init variable. For all remaining types, the flag decides between
                                // a converted merge and a raw copy.
                                if (processXmlTypeVariables)
                                {
                                    // A DataBackbone definition is merged like an Xml variable,
                                    // with the definition's name taken over first.
                                    if (existingVariable.VariableType == VariableType.DataBackbone)
                                    {
                                        variable.Identity.Name = existingVariable.Identity.Name;
                                        InitializeXmlVariable(existingVariable, variable, valueType, processIdentity.Name);
                                    }
                                    else
                                    {
                                        EntityVariableProcessor entityVariableProcessor = new EntityVariableProcessor();
                                        entityVariableProcessor.CheckForEntityVariableInstanceId(existingVariable.VariableType, variable.Value,
                                                                                                 existingVariable.Value);
                                        // Checklist, QuestionnaireResponse and Table values are
                                        // stored exactly as supplied. Every other type is
                                        // converted to the definition's declared type, with the
                                        // process name and display name passed along and all six
                                        // optional conversion flags off.
                                        if (existingVariable.VariableType == VariableType.Checklist || existingVariable.VariableType == VariableType.QuestionnaireResponse
                                            || existingVariable.VariableType == VariableType.Table)
                                        {
                                            existingVariable.Value = variable.Value;
                                        }
                                        else
                                        {
                                            existingVariable.Value = VariableConverter.ConvertVariableValue(variable.Value,
                                                                                existingVariable.VariableType, processIdentity.Name, variable.Identity.DisplayName,
                                                                                false, false, false, false, false, false);
                                        }
                                    }
                                }
                                else
                                {
                                    existingVariable.Value = variable.Value;
                                }
                            }


                        }
                    }
                }


                // When business data is requested, the variables of the business rule with the
                // same id and version as the process are read through ServerReader. They are
                // converted into Variable objects whose declared and base types are mapped from
                // the business data type, and this method is run again with getBusinessData false.
                // The recursion therefore goes only one level deep.
                if (getBusinessData)
                {
                    var dataObjectProcessor = new ServerReader();
                    // Get variables from the business process
                    var businessDataVariables = dataObjectProcessor.GetBusinessData(new DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity() { Id = processIdentity.Id, Version = processIdentity.Version }, true);
                    // Convert the variables into a variable collection
                    var newVariablesCollection = new VariableCollection();
                    // An empty business-data result skips the recursive call. When the call
                    // happens, the inner call also runs the second phase below, so those
                    // initializations run again when control returns here.
                    if (businessDataVariables.Count > 0)
                    {
                        foreach (var businessVariable in businessDataVariables)
                        {
                            var newVariable = new Variable();
                            newVariable.Identity = businessVariable.Identity;
                            newVariable.IsDateExpression = businessVariable.IsDateExpression;
                            newVariable.BaseVariableType = newVariable.VariableType = Enums.GetVariableTypeFromBusinessDataType(businessVariable.VariableType);
                            newVariable.Value = businessVariable.Value;
                            newVariablesCollection.Add(newVariable);
                        }
                        //Recursively initialize the variables and begin the process again
                        InitializeVariables(existingVariables, newVariablesCollection, processIdentity, processXmlTypeVariables, false, dataObjectVariableFieldMappings);
                    }
                }

            }

            // foundCCMSites is shared by the whole loop, so each integration site is read from
            // IntegrationReader at most once per call, however many DataBackbone definitions refer
            // to it.
            if (existingVariables != null && existingVariables.Count > 0)
            {
                IntegrationSiteCollection foundCCMSites = new IntegrationSiteCollection();
                foreach (Variable existingVariable in existingVariables)
                {
                    if (existingVariable.VariableType == VariableType.Checklist)
                    {
                        Variable initVariable = null;
                        if (initVariables != null && initVariables.Count > 0)
                        {
                            initVariable = initVariables.FindVariable(existingVariable.Identity.Id);
                        }
                        // A Checklist definition is initialized from its collection only when the
                        // caller supplied no variable with the same id and the same type. A
                        // checklist value supplied in phase one is therefore kept.
                        if (initVariable == null || existingVariable.VariableType != initVariable.VariableType)
                        {
                            InitializeChecklistVariable(existingVariable, processIdentity.Name);
                        }
                    }
                    else if (existingVariable.VariableType == VariableType.DataBackbone)
                    {
                        Variable initVariable = null;
                        if (initVariables != null && initVariables.Count > 0)
                        {
                            initVariable = initVariables.FindVariable(existingVariable.Identity.Id);
                        }
                        // A DataBackbone definition is rebuilt from its integration site's project
                        // data only when the caller did not supply a DataBackbone value for the
                        // same id.
                        if (initVariable == null || existingVariable.VariableType != initVariable.VariableType)
                        {
                            InitializeDataBackboneVariable(existingVariable, ref foundCCMSites);
                        }
                    }
                    else if (existingVariable.VariableType == VariableType.DataObject)
                    {
                        Variable initVariable = null;
                        if (initVariables != null && initVariables.Count > 0)
                        {
                            initVariable = initVariables.FindVariable(existingVariable.Identity.Id);
                        }
                        var jsonValue = "";
                        // A DataObject always goes through InitializeDataObjectVariable, even
                        // without a matching init variable. When one exists, its value, which must
                        // be a string, is passed as the supplied JSON, and the mappings and
                        // variable id are passed along.
                        if (initVariable != null)
                        {
                            jsonValue = (string)initVariable.Value;
                        }
                        DataObjectProcessor dataObjectProcessor = new DataObjectProcessor();
                        bool exceptionOnErrors = true;
                        existingVariable.Value = dataObjectProcessor.InitializeDataObjectVariable((string)existingVariable.Value, jsonValue, null, exceptionOnErrors, dataObjectVariableFieldMappings, existingVariable.Identity.Id);
                    }
                }
            }

            // The mappings are applied after both phases have set their values, so the mapping
            // update works on the merged definitions together with the supplied init variables.
            if (dataObjectVariableFieldMappings != null && dataObjectVariableFieldMappings.Count > 0)
            {
                dataObjectVariableFieldMappings.UpdateVariableValueFromDataFieldMappings(existingVariables, initVariables);
            }
        }

        /// <summary>
        /// This method should not be used by TWC
        /// </summary>
        /// <param name="job"></param>
        /// <param name="variables"></param>
        /// <param name="previousResource"></param>
        /// <returns></returns>
        public JobVariableCollection GetValuesForVariables(Job job, JobVariableCollection variables, ResourceIdentity previousResource)
        {
            // For each requested variable, the in-memory job variable with the same id under the
            // job's current VariableOwnerId supplies the value, which is converted to the found
            // variable's own type, and that type is copied over too. Requested variables with no
            // in-memory match are collected into a new collection with their values untouched, so
            // callers can fetch them from the database. An empty request returns an empty
            // collection.
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("variables", variables);
            ArgumentValidator.ValidateForNotNull("previousResource", previousResource);

            JobVariableCollection notFoundVariables = new JobVariableCollection();
            foreach (JobVariable variable in variables)
            {
                JobVariable foundVariable = job.JobVariables.FindJobVariable(variable.Id, job.VariableOwnerId);
                if (foundVariable != null)
                {
                    // A System variable is refreshed before its value is read, so the converted
                    // value below reflects the current system state.
                    HandleSystemJobVariable(job, foundVariable, variable, previousResource);
                    variable.Value = VariableConverter.ConvertVariableValue(foundVariable.Value, foundVariable.VariableType,
                        job.ProcessIdentity.Name, foundVariable.DisplayName, false, false, false, false, false, false);
                    variable.VariableType = foundVariable.VariableType;
                }
                else
                {
                    notFoundVariables.Add(variable);
                }

            }

            return notFoundVariables;
        }

        /// <summary>
        /// This method should not be used by TWC, also it's the different elsewhere in code PM
        /// </summary>
        /// <param name="job"></param>
        /// <param name="variables"></param>
        /// <param name="checkForCategory"></param>
        /// <param name="previousResource"></param>
        /// <remarks>This method will only add new variables to the jobs variables.</remarks>
        public void AddJobVariables(Job job, JobVariableCollection variables, bool checkForCategory, ResourceIdentity previousResource)
        {
            // Only variables whose id is not already in job.JobVariables are added, and existing
            // entries are never updated. With checkForCategory set, only variables whose category
            // is Found take part, so entries a database search could not locate are left out.
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("variables", variables);
            ArgumentValidator.ValidateForNotNull("previousResource", previousResource);
            foreach (JobVariable variable in variables)
            {
                if ((checkForCategory == false) || (checkForCategory && variable.VariableCategory == VariableCategory.Found))
                {
                    JobVariable foundVariable = job.JobVariables.FindJobVariable(variable);
                    if (foundVariable == null)
                    {
                        HandleSystemJobVariable(job, variable, variable, previousResource);
                        // Dynamic follows the declared XmlAsString type. The next check uses the
                        // type detected from the value, so a variable whose value looks like
                        // XmlAsString has its members turned into XML even when its declared type
                        // is something else and Dynamic stays false.
                        if (variable.VariableType == VariableType.XmlAsString)
                        {
                            variable.Dynamic = true;
                        }
                        else
                        {
                            variable.Dynamic = false;
                        }
                        if (VariableConverter.GetTypeOfValue(variable.Value, variable.VariableType) == VariableType.XmlAsString)
                        {
                            ComplexVariable complexvariable = new ComplexVariable();
                            if (variable.Value != null)
                            {
                                variable.Value = complexvariable.GenerateXMLFromComplexVariableMembers(variable.Value);
                            }
                        }
                        // The following statement checks the job variables collection
                        // flag in case of child job creation, so that checklist variables
                        // are not initialized when creating an internal job.
                        if (variable.VariableType == VariableType.Checklist && variables.InitChildMapVars)
                        {
                            // The checklist value is read as a string filter and first used as a
                            // collection name. If the name does not exist, the filter is passed as
                            // the second constructor argument and only validated, so the stored
                            // value stays the filter string. Any other UserException propagates
                            // with its original stack because of the bare throw.
                            string filter = (String)VariableConverter.ConvertVariableValue(variable.Value, VariableType.String,
                                                                                             job.ProcessIdentity.Name, variable.DisplayName,
                                                                                             false, false, false, false, false, false);
                            ChecklistVariableProcessor checklistVariableProcessor = new ChecklistVariableProcessor(filter, string.Empty);
                            try
                            {
                                variable.Value = checklistVariableProcessor.RetrieveRuntimeVariableValueXml();
                            }
                            catch (UserException exception)
                            {
                                if (exception.ErrorCode == ErrorCode.ChecklistCollectionNameDoesNotExist)
                                {
                                    checklistVariableProcessor = new ChecklistVariableProcessor(string.Empty, filter);
                                    checklistVariableProcessor.ValidateRuntimeVariable();
                                }
                                else
                                {
                                    throw;
                                }
                            }
                        }
                        // A QuestionnaireResponse is stored in the job's list with type String;
                        // its value is kept as it is.
                        if (variable.VariableType == VariableType.QuestionnaireResponse)
                        {
                            variable.VariableType = VariableType.String;
                        }

                        // Every added variable is owned by the job's current VariableOwnerId and
                        // takes the change status of the collection it came from. Callers set that
                        // status to Ignore or New before calling.
                        variable.OwnerId = job.VariableOwnerId;
                        variable.ChangeStatus = variables.ChangeControl;
                        job.JobVariables.Add(variable);
                    }
                }
            }
        }

        /// <summary>
        /// This method should not be used by TWC
        /// </summary>
        /// <param name="job"></param>
        /// <param name="variables"></param>
        /// <param name="changeControl"></param>
        /// <param name="getComplexVariableValue"></param>
        public void AddVariables(Job job, JobVariableCollection variables, JobVariableChangeControl changeControl, bool getComplexVariableValue)
        {
            // Only missing variables that are XML-as-string, by declared type or by the type
            // detected from the value, are added; all other missing variables are skipped. The
            // members are turned into XML and changeControl is applied only when
            // getComplexVariableValue is set and the detected type is XmlAsString. Otherwise the
            // variable keeps its own change status.
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("variables", variables);

            foreach (JobVariable variable in variables)
            {
                JobVariable foundVariable = job.JobVariables.FindJobVariable(variable);
                if (foundVariable == null)
                {
                    if ((VariableConverter.GetTypeOfValue(variable.Value, variable.VariableType) == VariableType.XmlAsString) || (variable.VariableType == VariableType.XmlAsString))
                    {
                        variable.Dynamic = true;
                        if (getComplexVariableValue && (VariableConverter.GetTypeOfValue(variable.Value, variable.VariableType) == VariableType.XmlAsString))
                        {
                            ComplexVariable complexvariable = new ComplexVariable();
                            variable.Value = complexvariable.GenerateXMLFromComplexVariableMembers(variable.Value);
                            variable.ChangeStatus = changeControl;
                        }
                        job.JobVariables.Add(variable);
                    }
                }
            }
        }

        /// <summary>
        /// This method should not be used by TWC
        /// </summary>
        /// <param name="variables"></param>
        /// <param name="notFoundVariableCollection"></param>
        public void CompleteEvaluateDecisionArray(JobVariableCollection variables, JobVariableCollection notFoundVariableCollection)
        {
            // For each variable, the not-found entry with the same id supplies the type, value and
            // category. QuestionnaireResponse, Xml and Checklist values are then run through
            // ConvertVariableValue for that same type, with no process name. Variables without a
            // matching not-found entry are left unchanged.
            ArgumentValidator.ValidateForNotNull("variables", variables);
            ArgumentValidator.ValidateForNotNull("notFoundVariableCollection", notFoundVariableCollection);
            foreach (JobVariable variable in variables)
            {
                JobVariable notFoundVariable = notFoundVariableCollection.FindJobVariable(variable.Id);
                if (notFoundVariable != null)
                {
                    variable.VariableType = notFoundVariable.VariableType;
                    variable.Value = notFoundVariable.Value;
                    variable.VariableCategory = notFoundVariable.VariableCategory;
                    VariableType notFoundvariableType = notFoundVariable.VariableType;
                    if (variable.VariableType == VariableType.QuestionnaireResponse || variable.VariableType == VariableType.Xml || variable.VariableType == VariableType.Checklist)
                    {
                        variable.Value = VariableConverter.ConvertVariableValue(variable.Value, notFoundvariableType, string.Empty, variable.DisplayName);
                    }
                }
            }
        }

        /// <summary>
        /// This method should not be used by TWC
        /// </summary>
        /// <param name="job"></param>
        /// <param name="variables"></param>
        /// <param name="getComplexVariables"></param>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "ok")]
        public void GetValuesForJobVariables(Job job, ref JobVariableCollection variables, bool getComplexVariables)
        {
            // Values are resolved in a fixed order. With ForceVariableRetrievalFromJob, everything
            // is read from the database and written into the job's list. Otherwise, in-memory
            // values are tried first. If all of them are found, only field variables are read
            // again. If some are missing, the database is queried for those, with the job's
            // non-field variables as context. Anything still missing is loaded with abortOnError
            // set and added to the job with Ignore status.
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("variables", variables);

            JobVariableCollection notFoundVariables = null;

            bool variablesRetrieved = false;
            if (job.ForceVariableRetrievalFromJob)
            {
                // variables is passed by ref and replaced by the reader's results, so after this
                // call the caller's reference points at the collection the reader returned.
                PopulateJobVariables(job, ref variables, getComplexVariables, false);
                OverwriteJobVariables(job, ref variables, job.ResourceIdentity);
                variablesRetrieved = true;
            }
            else
            {
                // GetValuesForVariables fills the found values into variables in place and returns
                // the unmatched ones, so from here notFoundVariables is never null.
                notFoundVariables = GetValuesForVariables(job, variables, job.ResourceIdentity);
                if (notFoundVariables.Count == 0)
                {
                    // Even when every variable was found in memory, those whose id carries a field
                    // part are read again from the database and overwritten in the job's list.
                    GetValuesOfVariablesWithFields(job, ref variables, false, false);
                    variablesRetrieved = true;
                }
                else
                {
                    JobFilter jobFilter = new JobFilter();
                    jobFilter.Id = job.Id;
                    jobFilter.Case = job.AssociatedCaseJob;
                    ProcessIdentity processIdentity = job.ProcessIdentity;
                    // filter out field variables from the job (locally stored variables).
                    JobVariableCollection jobVariables = null;
                    // jobVariables stays null when the job has no in-memory variables. The
                    // database lookup is then skipped entirely, and variablesRetrieved remains
                    // false.
                    if (job.JobVariables != null && job.JobVariables.Count > 0)
                    {
                        jobVariables = FilteroutFieldVariables(job.JobVariables);
                    }

                    if (jobVariables != null)
                    {
                        VariableReader variableReader = new VariableReader();
                        // This call will get the variable values from the database
                        VariableCollection foundVariables = variableReader.GetJobVariablesValues(jobFilter, notFoundVariables.ConvertToVariableIdentities(), false,
                            processIdentity, true, jobVariables);
                        foreach (JobVariable variable in variables)
                        {
                            // Results are matched by exact id, and only those flagged Found are
                            // applied. Each applied id is removed from notFoundVariables, so the
                            // count checked next reflects exactly what is still missing.
                            Variable foundVariable = foundVariables.Find(x => x.Identity.Id == variable.Id);
                            if (foundVariable != null && foundVariable.Found)
                            {
                                variable.Value = foundVariable.Value;
                                variable.VariableType = foundVariable.VariableType;
                                notFoundVariables.RemoveAll(x => x.Id == variable.Id);
                            }
                        }

                        if (notFoundVariables.Count == 0)
                        {
                            variablesRetrieved = true;
                        }
                    } 
                }
            }
            if (!variablesRetrieved)
            {
                if (notFoundVariables.Count == 0)
                {
                    PopulateJobVariables(job, ref variables, getComplexVariables, true);
                    variables.ChangeControl = JobVariableChangeControl.Ignore;
                    AddJobVariables(job, variables, true, job.ResourceIdentity);
                }
                else
                {
                    // The remaining variables are read with abortOnError set, so an id the
                    // database cannot locate raises UnableToLocateVariableInDB through
                    // ProcessVariablesForValuesNotFound. Field variables among the missing ones
                    // are left out of the field re-read. The fetched values are copied back onto
                    // the caller's variables by id before the missing ones are added to the job.
                    PopulateJobVariables(job, ref notFoundVariables, getComplexVariables, true);
                    GetValuesOfVariablesWithFields(job, ref variables, ref notFoundVariables, false, false);
                    CompleteEvaluateDecisionArray(variables, notFoundVariables);
                    notFoundVariables.ChangeControl = JobVariableChangeControl.Ignore;
                    AddJobVariables(job, notFoundVariables, true, job.ResourceIdentity);
                }
            }
        }

        /// <summary>
        /// This method should not be used by TWC
        /// </summary>
        /// <param name="job"></param>
        /// <param name="node"></param>
        /// <param name="inputVariables"></param>
        /// <param name="outputVariables"></param>
        /// <returns></returns>
        // This method is for obtaining the create or track variables with values in the ITE mode 
        public VariableCollection GetCreateSubJobVariablesForTrackVariable(Job job, Node node, VariableCollection inputVariables, VariableCollection outputVariables)
        {
            // Output variables go in first, and an input variable is appended only when its id is
            // not already present, so an id in both collections keeps the output version. All
            // values are then filled in place by a single reader call.
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("node", node);

            VariableCollection variables = new VariableCollection();
            if (outputVariables != null && outputVariables.Count > 0)
            {
                variables.AddRange(outputVariables);
            }
            if (inputVariables != null && inputVariables.Count > 0)
            {
                foreach (Variable inputVariable in inputVariables)
                {
                    if (variables.FindVariable(inputVariable.Identity.Id) == null)
                    {
                        variables.Add(inputVariable);
                    }
                }
            }
            // Populate values for all variables in the variables collection
            if (variables != null && variables.Count > 0)
            {
                // The filter's owner id and version come from the node's process rather than the
                // job, while the case, the server id and the job's resource scope the lookup. All
                // reader options are switched on.
                VariableReader reader = new VariableReader();
                VariableFilter variableFilter = new VariableFilter();
                variableFilter.VariableIdentity = new VariableIdentity();
                variableFilter.VariableIdentity.OwnerId = node.Process.Identity.Id;
                variableFilter.VariableIdentity.Version = node.Process.Identity.Version;
                variableFilter.ProcessIdentity = node.Process.Identity;
                variableFilter.AssociatedCase = job.AssociatedCaseJob;
                variableFilter.ServerId = GlobalSettings.ServerId;
                reader.GetValuesForVariables(variableFilter, variables, true, true, true, true,
                                                                 true, job.ResourceIdentity, null, true);
            }
            return variables;
        }

        /// <summary>
        /// This method should not be used by TWC
        /// </summary>
        /// <param name="job"></param>
        /// <param name="syncType"></param>
        /// <param name="retrieveDataObjectJsonValue"></param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed")]
        public void AddJobVariablesToInMemoryList(Job job, SyncType syncType, Boolean retrieveDataObjectJsonValue = true)
        {
            // Variables are loaded from up to two owners into job.JobVariables. With
            // InMemoryVariablesOnly set, variables owned by the job's VariableOwnerId are read
            // first, and then those of the evaluation process. AddJobVariables never replaces an
            // existing id, so on a clash the first set added wins.
            ArgumentValidator.ValidateForNotNull("job", job);
            VariableReader reader = new VariableReader();
            VariableIdentityCollection varIdCollection = new VariableIdentityCollection();
            VariableIdentity varId = new VariableIdentity();

            // Get the In-memory variables of parent job (the job should be the parent job always)
            VariableCollection mapVariablesCollection;
            if (job.InMemoryVariablesOnly)
            {
                varId.OwnerId = job.VariableOwnerId; // Here it should be the job owner id;
                varId.Version = 0;
                varIdCollection.Add(varId);

                mapVariablesCollection = reader.GetVariables(varIdCollection, job.EvaluationProcessIdentity, false);
                if (mapVariablesCollection != null)
                {
                    JobVariableCollection mapVariables = new JobVariableCollection();
                    mapVariables.PopulateJobVariables(mapVariablesCollection);
                    mapVariables.ChangeControl = JobVariableChangeControl.Ignore;

                    AddJobVariables(job, mapVariables, false, job.ResourceIdentity);
                }
            }

            // Now lets get the In-memory variables used in job eval process (from which the job is generated)
            varId.OwnerId = job.EvaluationProcessIdentity.Id;
            varId.Version = job.EvaluationProcessIdentity.Version;
            varIdCollection.Add(varId);

            VariableCollection evalProcesVariablesCollection = reader.GetVariables(varIdCollection, job.EvaluationProcessIdentity, false);
            // For a job that is not in-memory only, the evaluation process's variables get their
            // values from the database before being added, and only when syncType is not No. With
            // SyncType.No they are added with whatever values the definition read returned.
            if (!job.InMemoryVariablesOnly)
            {
                if (syncType != SyncType.No && evalProcesVariablesCollection != null && evalProcesVariablesCollection.Count > 0)
                {
                    PopulateVariables(job, evalProcesVariablesCollection, true, false, (bool)retrieveDataObjectJsonValue);
                }
            }
            if (evalProcesVariablesCollection != null && evalProcesVariablesCollection.Count > 0)
            {
                JobVariableCollection evalProcesVariables = new JobVariableCollection();
                evalProcesVariables.PopulateJobVariables(evalProcesVariablesCollection);
                evalProcesVariables.ChangeControl = JobVariableChangeControl.Ignore;
                AddJobVariables(job, evalProcesVariables, false, job.ResourceIdentity);
            }
        }

        /// <summary>
        /// This method should not be used by TWC
        /// </summary>
        /// <param name="job"></param>
        /// <param name="outputParameters"></param>
        /// <remarks>This method will update the JobVariables list only.</remarks>
        public void UpdateInMemoryValuesForVariables(Job job, JobVariableCollection outputParameters)
        {
            // An output parameter that is already in memory, matched by id under the job's current
            // owner, is merged into that entry after a compatibility check. An incompatible pair
            // throws InvalidInputVariableType, and a pair that is not updatable is left unchanged.
            // A parameter with no in-memory entry is written straight to the database.
            ArgumentValidator.ValidateForNotNull("job", job);

            if (outputParameters != null && outputParameters.Count > 0)
            {
                foreach (JobVariable newJobVariable in outputParameters)
                {
                    JobVariable foundVariable = job.JobVariables.FindJobVariable(newJobVariable.Id, job.VariableOwnerId);
                    if (foundVariable != null)
                    {
                        // The validator compares Variable objects, so both job variables are
                        // converted before the check.
                        Variable existingVariable = foundVariable.ConvertToVariable();
                        Variable variable = newJobVariable.ConvertToVariable();
                        var variablecompatibility = VariableValidator.AreVariablesCompatible(existingVariable, variable);
                        if (!variablecompatibility.VariableCompatible)
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.InvalidInputVariableType);
                        }

                        if (variablecompatibility.AllowUpdateVariable)
                        {
                            // How the value is merged depends on the stored type. XmlAsString has
                            // its members rebuilt as XML. Xml goes through InitializeXmlVariable.
                            // A simple type receiving a value of another type is converted to the
                            // stored type. Anything else takes the new value as it is.
                            if (foundVariable.VariableType == VariableType.XmlAsString)
                            {
                                ComplexVariable complexvariable1 = new ComplexVariable();
                                foundVariable.Value = complexvariable1.GenerateXMLFromComplexVariableMembers(newJobVariable.Value);
                            }
                            else if (foundVariable.VariableType == VariableType.Xml)
                            {
                                VariableType outputValueType = VariableConverter.GetTypeOfValue(newJobVariable.Value, newJobVariable.VariableType);

                                InitializeXmlVariable(existingVariable, variable, outputValueType, job.ProcessIdentity.Name);

                                // Also update the value of the variable to reflect change in the value of the Xml variable due to call of the method.
                                foundVariable.Value = existingVariable.Value;
                            }
                            else if (foundVariable.VariableType != newJobVariable.VariableType && Enums.IsSimpleVariableType(foundVariable.VariableType))
                            {
                                foundVariable.Value = VariableConverter.ConvertVariableValue(newJobVariable.Value, foundVariable.VariableType, job.ProcessName,
                                    foundVariable.DisplayName, false, false, false, false, false, false);
                            }
                            else
                            {
                                foundVariable.Value = newJobVariable.Value;
                            }
                            // An entry still marked New keeps that status; any other status
                            // becomes Modified, so the change is picked up later as an update.
                            if (foundVariable.ChangeStatus != JobVariableChangeControl.New)
                            {
                                foundVariable.ChangeStatus = JobVariableChangeControl.Modified;
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            UpdateVariablesInDatabase(job, newJobVariable);
                        }
                        catch (System.Exception exception)
                        {
                            VariableType variableType = VariableConverter.GetTypeOfValue(newJobVariable.Value, newJobVariable.VariableType);
                            // Any exception from the database write is wrapped as
                            // UpdateOutputParameterFailed, with the variable id and the type
                            // detected from its value as message arguments and the original
                            // exception kept as the inner exception.
                            throw ExceptionHandler.CreateUserException(ErrorCode.UpdateOutputParameterFailed, exception, newJobVariable.Id, variableType.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method should not be used by TWC but ITE
        /// </summary>
        /// <param name="job"></param>
        /// <param name="lastExecutedProcessIdentity"></param>
        /// <param name="variableOwnerId"></param>
        /// <param name="createNewJobOutputVariableMapping"></param>
        /// <param name="syncType"></param>
        public void ProcessSubJobOutputVariables(Job job, ProcessIdentity lastExecutedProcessIdentity,
                                                 String variableOwnerId, VariableMappingCollection createNewJobOutputVariableMapping, 
                                                 SyncType syncType)
        {
            // The order matters. Output values are read while the job still has its old owner and
            // evaluation process. They are then renamed to their target ids, the owner and
            // evaluation process are switched, the new owner's variables are loaded into memory,
            // and the renamed outputs are merged in last. Reading after the switch would look the
            // values up under the new owner, because GetValuesForJobVariables uses
            // job.VariableOwnerId.
            ArgumentValidator.ValidateForNotNull("job", job);
            JobVariableCollection outputParameters = null;
            if (createNewJobOutputVariableMapping != null && createNewJobOutputVariableMapping.Count > 0)
            {
                outputParameters = new JobVariableCollection();
                outputParameters.PopulateJobVariables(createNewJobOutputVariableMapping.GetVariables(true));
                GetValuesForJobVariables(job, ref outputParameters, true);
                foreach (JobVariable v in outputParameters)
                {
                    VariableMapping varMapping = createNewJobOutputVariableMapping.FindTargetVariableMapping(v.Id);
                    if (varMapping != null)
                    {
                        // Only the id is renamed. An output without a target mapping keeps its
                        // source id and is merged under that id.
                        v.Id = varMapping.TargetVariable.Identity.Id;
                    }
                }
            }

            job.VariableOwnerId = variableOwnerId;

            if (lastExecutedProcessIdentity != null)
            {
                // The id and version are copied into the existing EvaluationProcessIdentity
                // object, so that object must already exist on the job.
                job.EvaluationProcessIdentity.Id = lastExecutedProcessIdentity.Id;
                job.EvaluationProcessIdentity.Version = lastExecutedProcessIdentity.Version;
            }

            AddJobVariablesToInMemoryList(job, syncType, false);
            if (outputParameters != null && outputParameters.Count > 0)
            {
                UpdateInMemoryValuesForVariables(job, outputParameters);
            }
        }

        /// <summary>
        /// This method should not be used by TWC but ITE
        /// </summary>
        /// <param name="job"></param>
        /// <param name="variables"></param>
        /// <param name="dynamicBudgetVarId"></param>
        /// <returns></returns>
        public double FindValueOfDynamicBudget(Job job, VariableCollection variables, string dynamicBudgetVarId)
        {
            // The value is looked for in three places in turn: the passed collection, then the
            // case's variable read through VariableReader with the case id as owner and version 0,
            // then a capture field of a document or folder variable in the collection. The result
            // is converted to Numeric and unboxed as a double. With a null or empty id, or no
            // value anywhere, the result is 0.
            ArgumentValidator.ValidateForNotNull("job", job);
            double dynamicBudgetValue = 0;
            if (variables != null && variables.Count > 0)
            {
                Variable budgetVar = variables.FindVariable(dynamicBudgetVarId);
                if (budgetVar != null)
                {
                    dynamicBudgetValue = (double)VariableConverter.ConvertVariableValue(budgetVar.Value, VariableType.Numeric,
                                                                                 job.ProcessIdentity.Name, budgetVar.Identity.DisplayName,
                                                                                 false, false, false, false, false, false);
                    return dynamicBudgetValue;
                }
            }

            // we need to get the value of the dynamicBudgetVarId frm the server
            if (!string.IsNullOrEmpty(dynamicBudgetVarId))
            {
                VariableReader reader = new VariableReader();
                VariableFilter variableFilter = new VariableFilter();
                variableFilter.VariableIdentity = new VariableIdentity();
                // The case lookup reads job.AssociatedCaseJob.CaseId, so the job must have an
                // associated case whenever the collection did not supply the value.
                variableFilter.VariableIdentity.OwnerId = job.AssociatedCaseJob.CaseId;
                variableFilter.VariableIdentity.Version = 0;
                variableFilter.VariableIdentity.Id = dynamicBudgetVarId;
                variableFilter.ServerId = GlobalSettings.ServerId;
                Variable var = new Variable();
                var.Identity = variableFilter.VariableIdentity;
                reader.GetVariableValue(var, variableFilter, false);
                if (var.Value == null)
                {
                    // The capture fallback requires the base variable of the id to be present in
                    // variables; otherwise it throws InvalidNodeTargetValue instead of returning
                    // 0.
                    var.Value = GetCaptureVariableFieldValue(dynamicBudgetVarId, variables, job.Creator);
                }
                if (var.Value != null)
                {
                    dynamicBudgetValue = (double)VariableConverter.ConvertVariableValue(var.Value, VariableType.Numeric,
                                                                                  job.ProcessIdentity.Name,
                                                                                  var.Identity.DisplayName, false, false, false, false, false, false);
                }
            }
            return dynamicBudgetValue;
        }

        /// <summary>
        /// This method should not be used by TWC but ITE
        /// </summary>
        /// <param name="job"></param>
        /// <param name="variableId"></param>
        /// <returns></returns>
        public string GetDynamicProcessValue(Job job, string variableId)
        {
            // The value is returned as a string for use as a dynamic target. It is taken first
            // from the in-memory variable with that id. Failing that, the value is computed for
            // system variable ids or read from the database with the job id as owner. As a last
            // resort, the id is resolved as a field through PopulateVariablesForSyncJob. When none
            // of these yields a value, InvalidNodeTargetValue is thrown.
            ArgumentValidator.ValidateForNotNull("job", job);
            string processDynamicVariableTarget = "";
            JobVariable variable = job.JobVariables.FindJobVariable(variableId);
            if (variable == null)
            {
                VariableFilter variableFilter = new VariableFilter();
                variableFilter.VariableIdentity = new VariableIdentity();
                variableFilter.VariableIdentity.Id = variableId;
                variableFilter.VariableIdentity.OwnerId = job.Id;
                variableFilter.VariableIdentity.Version = 0;
                variableFilter.AssociatedCase = job.AssociatedCaseJob;
                Variable var = new Variable();
                var.Identity = variableFilter.VariableIdentity;
                variableFilter.ServerId = GlobalSettings.ServerId;
                VariableReader reader = new VariableReader();
                // System variable ids are not read from the database; SystemVariableProcessor
                // computes them after JobType is set to Job on the job held by the wrapper.
                if (VariableValidator.IsSystemVariable(var.Identity.Id))
                {
                    SystemVariable systemvariable = new SystemVariable();
                    systemvariable.Job = job;
                    systemvariable.JobVariable = new JobVariable();
                    systemvariable.JobVariable.Id = var.Identity.Id;
                    systemvariable.Job.JobType = JobType.Job;
                    SystemVariableProcessor sysvarprocess = new SystemVariableProcessor();
                    if (sysvarprocess.SetSystemVariable(systemvariable))
                    {
                        var.Value = systemvariable.JobVariable.Value;
                        var.VariableType = systemvariable.JobVariable.VariableType;
                        var.BaseVariableType = VariableType.System;
                    }
                }
                else
                {
                    reader.GetVariableValue(var, variableFilter, false);
                }
                if (var.Value != null)
                {
                    processDynamicVariableTarget = var.Value.ToString();
                }
                else
                {
                    // Only ids that carry a field part get the field fallback. A plain id that has
                    // no value is an error, as is a field whose base variable is not found.
                    if (Variable.IsFieldId(variableId).IsField)
                    {
                        VariableCollection foundVariables = new VariableCollection();
                        Variable varItem = new Variable();
                        varItem.Identity.Id = variableId;
                        foundVariables.Add(varItem);
                        VariableCollection allVariables = PopulateVariablesForSyncJob(job.Id, foundVariables, job.JobVariables.ConvertToVariables(), job.ProcessIdentity);
                        Variable ruleVariable = allVariables.FindVariable(variableId);
                        if (ruleVariable == null)
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.InvalidNodeTargetValue);
                        }
                        processDynamicVariableTarget = ruleVariable.Value.ToString();
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.InvalidNodeTargetValue);
                    }
                }
            }
            else
            {
                processDynamicVariableTarget = variable.Value.ToString();
            }
            return processDynamicVariableTarget;
        }

        /// <summary>
        /// This method should not be used by TWC but ITE
        /// </summary>
        /// <param name="job"></param>
        /// <param name="processVariables"></param>
        /// <param name="dynamicExpFinishTimeVarId"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Exp", Justification = "Ported as is")]
        public DateTime FindValueOfDynamicFinishTime(Job job, VariableCollection processVariables, string dynamicExpFinishTimeVarId)
        {
            // This works like FindValueOfDynamicBudget but returns a DateTime, with one
            // difference: when ForceVariableRetrievalFromJob is set, the passed collection is
            // skipped and the value always comes from the case or from a capture field. With no
            // value found, GetValueOrDefault returns DateTime.MinValue.
            ArgumentValidator.ValidateForNotNull("job", job);
            DateTime? dynamicExpectedFinishTime = null;
            if (processVariables != null && processVariables.Count > 0 && !job.ForceVariableRetrievalFromJob)
            {
                Variable varObj = processVariables.FindVariable(dynamicExpFinishTimeVarId);
                if (varObj != null)
                {
                    // The converter's result is unboxed as a DateTime, so the value must convert
                    // to a real DateTime for the DateTime type.
                    dynamicExpectedFinishTime = (DateTime)VariableConverter.ConvertVariableValue(varObj.Value, VariableType.DateTime,
                                                                               job.ProcessIdentity.Name, varObj.Identity.DisplayName,
                                                                               false, false, false, false, false, false);
                    return (DateTime)dynamicExpectedFinishTime;
                }
            }
            // As process variables is not found and we need to get the value of the dynamicExpFinishTimeVarId from server via reader
            if (!string.IsNullOrEmpty(dynamicExpFinishTimeVarId))
            {
                VariableReader reader = new VariableReader();
                VariableFilter variableFilter = new VariableFilter();
                variableFilter.VariableIdentity = new VariableIdentity();
                variableFilter.VariableIdentity.OwnerId = job.AssociatedCaseJob.CaseId;
                variableFilter.VariableIdentity.Version = 0;
                variableFilter.VariableIdentity.Id = dynamicExpFinishTimeVarId;
                variableFilter.ServerId = GlobalSettings.ServerId;
                Variable var = new Variable();
                var.Identity = variableFilter.VariableIdentity;
                reader.GetVariableValue(var, variableFilter, false);
                if (var.Value == null)
                {
                    var.Value = GetCaptureVariableFieldValue(dynamicExpFinishTimeVarId, processVariables, job.Creator);
                }
                if (var.Value != null)
                {
                    dynamicExpectedFinishTime = (DateTime)VariableConverter.ConvertVariableValue(var.Value, VariableType.DateTime,
                                                                                  job.ProcessIdentity.Name,
                                                                                  var.Identity.DisplayName, false, false, false, false, false, false);
                }
            }
            return dynamicExpectedFinishTime.GetValueOrDefault();
        }

        /// <summary>
        /// This method should not be used TWC but ITE
        /// </summary>
        /// <param name="job"></param>
        /// <param name="processSummary"></param>
        /// <param name="milestone"></param>
        /// <param name="variables"></param>
        /// <param name="startTime"></param>
        /// <returns></returns>
        public JobServiceStandards SetupJobServiceStandards(Job job, ProcessSummary processSummary, MilestoneSummary milestone, VariableCollection variables, DateTime startTime)
        {
            // The budget comes from its dynamic variable when one with a non-empty id is set, and
            // otherwise from the static budget value. A dynamic duration variable sets FinishTime
            // here, and SetFinishTime then either keeps that time or replaces it, depending on the
            // duration and the milestone.
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("processSummary", processSummary);
            // A separate instance is used for the lookups; the class keeps no state, so this
            // behaves the same as calling the methods on this instance.
            JobVariableProcessor jvp = new JobVariableProcessor();
            JobServiceStandards jobServiceStandards = new JobServiceStandards();
            if ((processSummary.Budget.DynamicVariable != null) && !string.IsNullOrEmpty(processSummary.Budget.DynamicVariable.Id))
            {
                jobServiceStandards.ActualBudget = jvp.FindValueOfDynamicBudget(job, variables, processSummary.Budget.DynamicVariable.Id);
            }
            else
            {
                jobServiceStandards.ActualBudget = processSummary.Budget.Value;
            }
            if ((processSummary.ExpectedDuration.DynamicVariable != null) && !string.IsNullOrEmpty(processSummary.ExpectedDuration.DynamicVariable.Id))
            {
                jobServiceStandards.FinishTime = jvp.FindValueOfDynamicFinishTime(job, variables, processSummary.ExpectedDuration.DynamicVariable.Id);
            }
            SetFinishTime(job, processSummary, milestone, startTime, ref jobServiceStandards);
            return jobServiceStandards;
        }

        /// <summary>
        /// This method should not be used by TWC but ITE
        /// </summary>
        /// <param name="nodeRuntimeData"></param>
        /// <param name="job"></param>
        /// <param name="newVariables"></param>
        /// <param name="updatedVariables"></param>
        /// <returns></returns>
        public DateTime GetDynamicDueDate(NodeRuntimeData nodeRuntimeData, Job job, JobVariableCollection newVariables, JobVariableCollection updatedVariables)
        {
            // DateTime.Now is returned unless the activity node uses a varied due date and a
            // due-date variable id is set. When the node's stored due-date value converts to an
            // empty string, the value is looked up by id: in job memory first, then in the
            // associated case when the job is not the case, and otherwise InvalidNodeTargetValue
            // is thrown. When a stored value exists, updated variables take priority over it.
            ArgumentValidator.ValidateForNotNull("nodeRuntimeData", nodeRuntimeData);
            ArgumentValidator.ValidateForNotNull("job", job);
            DateTime dynamicDueDate = DateTime.Now;
            if (nodeRuntimeData.ActivityNode != null
                && nodeRuntimeData.ActivityNode.UseDueDateVaried && !string.IsNullOrEmpty(nodeRuntimeData.DueDateVarId))
            {
                if (string.IsNullOrEmpty((string)VariableConverter.ConvertVariableValue(nodeRuntimeData.DueDateVarValue, VariableType.String,
                    nodeRuntimeData.ActivityNode.Process.Identity.Name, string.Empty, false, false, false, false, false, false)))
                {
                    // When the job holds no in-memory variables for its current owner, the new and
                    // updated variables are added with Ignore status before the lookup, so the
                    // due-date variable can be found among them.
                    if (job.JobVariables.FindJobVariables(job.VariableOwnerId) == null)
                    {
                        JobVariableProcessor jobVariableProcessor = new JobVariableProcessor();
                        if (newVariables != null)
                        {
                            jobVariableProcessor.AddVariables(job, newVariables, JobVariableChangeControl.Ignore, false);
                        }
                        if (updatedVariables != null)
                        {
                            jobVariableProcessor.AddVariables(job, updatedVariables, JobVariableChangeControl.Ignore, false);
                        }
                    }
                    JobVariable jobVariable = job.JobVariables.FindJobVariable(nodeRuntimeData.DueDateVarId, job.VariableOwnerId);
                    if (jobVariable != null)
                    {
                        // The unboxing cast requires the in-memory value to already be a DateTime;
                        // no conversion is attempted here.
                        dynamicDueDate = (DateTime)jobVariable.Value;
                    }
                    else if (job.AssociatedCaseJob != null && job.AssociatedCaseJob.CaseId.Length > 0 && job.AssociatedCaseJob.CaseId != job.Id)
                    {
                        // The case is read only when the job belongs to a case other than itself.
                        // If the case has no value, the result stays DateTime.Now.
                        VariableReader variableReader = new VariableReader();
                        VariableFilter variableFilter = new VariableFilter();
                        variableFilter.AssociatedCase = job.AssociatedCaseJob;
                        variableFilter.ServerId = GlobalSettings.ServerId;
                        Variable variable = new Variable();
                        variable.Identity.Id = nodeRuntimeData.DueDateVarId;
                        variableReader.GetVariableValue(variable, variableFilter, false);
                        if (variable.Value != null)
                        {
                            dynamicDueDate = (DateTime)variable.Value;
                        }
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.InvalidNodeTargetValue);
                    }
                }
                else if (updatedVariables != null)
                {
                    // An updated variable with the due-date id wins over the node's stored value,
                    // which is converted to DateTime only when no such update exists.
                    JobVariable jobVariable = updatedVariables.FindJobVariable(nodeRuntimeData.DueDateVarId, job.VariableOwnerId);
                    if (jobVariable != null)
                    {
                        dynamicDueDate = (DateTime)jobVariable.Value;
                    }
                    else
                    {
                        dynamicDueDate = (DateTime)VariableConverter.ConvertVariableValue(nodeRuntimeData.DueDateVarValue, VariableType.DateTime,
                            string.Empty, string.Empty, false, false, false, false, false, false);
                    }
                }
                else
                {
                    dynamicDueDate = (DateTime)VariableConverter.ConvertVariableValue(nodeRuntimeData.DueDateVarValue, VariableType.DateTime,
                        string.Empty, string.Empty, false, false, false, false, false, false);
                }
            }
            return dynamicDueDate;
        }

        /// <summary>
        /// This method should not be used by TWC but ITE
        /// </summary>
        /// <param name="jobVariables"></param>
        /// <param name="processVariables"></param>
        /// <param name="jobVariablesToBeAdded"></param>
        public void MergeVariables(VariableCollection jobVariables, VariableCollection processVariables,
                                   VariableCollection jobVariablesToBeAdded)
        {
            // The merge runs in three passes. First, each process variable that also exists in
            // jobVariables takes the job's value, except that a Document or Folder job variable
            // with an empty value leaves the process value alone. Second, process variables absent
            // from jobVariables are queued in jobVariablesToBeAdded. Third, each empty Document or
            // Folder job variable queues the matching process variable. For example, a job String
            // "A" with value "x" overwrites process A, while an empty job Document "D" leaves
            // process D untouched and queues it. jobVariablesToBeAdded is not validated and must
            // not be null.
            ArgumentValidator.ValidateForNotNull("jobVariables", jobVariables);
            ArgumentValidator.ValidateForNotNull("processVariables", processVariables);

            foreach (Variable variable in processVariables)
            {
                Variable jobVariable = jobVariables.FindVariable(variable.Identity.Id);
                if (jobVariable != null)
                {
                    // Convert.ToString returns an empty string for a null value, so a null
                    // document or folder value counts as empty and does not overwrite the process
                    // value.
                    if (((jobVariable.VariableType != VariableType.Document) &&
                         (jobVariable.VariableType != VariableType.Folder)) ||
                        (!string.IsNullOrEmpty(Convert.ToString(jobVariable.Value, CultureInfo.InvariantCulture))))
                    {
                        variable.Value = jobVariable.Value;
                    }
                }
            }

            processVariables.ForEach(delegate(Variable variable)
            {
                if (jobVariables.FindVariable(variable.Identity.Id) == null)
                {
                    jobVariablesToBeAdded.Add(variable);
                }
            });

            jobVariables.ForEach(delegate(Variable variable)
            {
                if ((variable.VariableType == VariableType.Document) || (variable.VariableType == VariableType.Folder))
                {
                    if (string.IsNullOrEmpty(Convert.ToString(variable.Value, CultureInfo.InvariantCulture)))
                    {
                        // The process variable is matched with a case-insensitive id comparison.
                        // FirstOrDefault queues null when no process variable matches.
                        jobVariablesToBeAdded.Add(processVariables.FirstOrDefault((Variable processVariable) =>
                                   processVariable.Identity.Id.Equals(variable.Identity.Id, StringComparison.OrdinalIgnoreCase)));
                    }
                }
            });
        }

        /// <summary>
        /// This method should not be used by TWC but ITE
        /// </summary>
        /// <param name="job"></param>
        /// <param name="node"></param>
        /// <param name="setupVariablesForSync"></param>
        /// <param name="synchronousMap"></param>
        /// <param name="usableResources"></param>
        /// <param name="excludeResources"></param>
        /// <returns></returns>
        /// <remarks>
        /// This method DOES NOT SAVE THE JOB!
        /// </remarks>
        public ProcessSubJobVariables ProcessVariablesForSubJob(Job job, Node node, bool setupVariablesForSync, bool synchronousMap,
            ActivityResourceCollection usableResources, ActivityResourceCollection excludeResources)
        {
            // The sub job's variable set is built without saving the job. The node's
            // create-new-job info is read, ActivityExecutor collects the input values, and the
            // target process's definitions are loaded and initialized from those inputs. Derived
            // expressions are evaluated when needed, the job's variable owner is switched to the
            // sub job id, system variables are resolved, and the result is added to the job's
            // in-memory list. The returned object carries the definitions, the inputs, the
            // creation info and the string returned by the executor.
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("node", node);
            ArgumentValidator.ValidateForNotNull("usableResources", usableResources);
            ArgumentValidator.ValidateForNotNull("usableResources", excludeResources);

            var retInputJobVariables = String.Empty;
            job.JobVariables.InitChildMapVars = false;
            var processReader = new ProcessReader();
            var createNewJobInfo = processReader.GetCreateNewJobInfo(node.Process.Identity, node.Identity.Id, true, true);
            var retrievedJobInputVariables = new VariableCollection();
            var activityExecutor = new ActivityExecutor();
            // synchronousMap is passed by ref to the executor, which receives it together with the
            // empty collection it fills with the sub job's input variables.
            retInputJobVariables = activityExecutor.SetupCreateNewJobInformation(job, createNewJobInfo,
                                                                                 ref synchronousMap,
                                                                                 retrievedJobInputVariables, true);

            VariableCollection initVarList = new VariableCollection();
            var variableReader = new VariableReader();
            ProcessSummary ps = new ProcessSummary();
            ps.Identity = createNewJobInfo.CreateJobProcess;
            const bool initStaticComplexVars = false;
            // The target process's variable definitions are read as XML without static
            // complex-variable initialization, and they then serve as existingVariables, so the
            // supplied inputs are merged into them with XML-type processing on.
            initVarList = variableReader.GetProcessVariables(ps, DataFormat.Xml, initStaticComplexVars, false, true, true, false);
            InitializeVariables(initVarList, retrievedJobInputVariables, createNewJobInfo.CreateJobProcess, true);


            // Derived expressions are skipped only for a synchronous job that is not in a test or
            // debug mode; every other job gets them evaluated against the new definitions.
            if (!job.Synchronous)
            {
                EvaluateDerivedExpressions(initVarList, job, createNewJobInfo.CreateJobProcess);
            }
            else if (job.TestDebugMode != TestDebugMode.None)
            {
                EvaluateDerivedExpressions(initVarList, job, createNewJobInfo.CreateJobProcess);
            }

            //We need this event because the variables are transfered from one job to the other.
            job.VariableOwnerId = job.JobIdentity.SubJobId;


            var systemVariableProcessor = new SystemVariableProcessor();
            // System variables are resolved after the owner switch, with the resource lists passed
            // in, so they are computed for a job whose VariableOwnerId is already the sub job id.
            systemVariableProcessor.InitializeSystemVariables(job, initVarList, usableResources, excludeResources);


            JobVariableCollection newJobVariables = new JobVariableCollection();


            newJobVariables.PopulateJobVariables(initVarList);
            // Sync setup marks the new variables Ignore, so they are not reported as new;
            // otherwise they are marked New.
            if (setupVariablesForSync)
            {
                newJobVariables.ChangeControl = JobVariableChangeControl.Ignore;
            }
            else
            {
                newJobVariables.ChangeControl = JobVariableChangeControl.New;
            }

            // When this method is called via createJob we do not want to initialize checklist variables,
            // and so we explicitly inhibit it here.
            newJobVariables.InitChildMapVars = false;
            // AddJobVariables reads InitChildMapVars from the collection it is given, so clearing
            // it here keeps checklist values from being loaded during this add. It is set back
            // afterwards.
            AddJobVariables(job, newJobVariables, false, job.ResourceIdentity);
            newJobVariables.InitChildMapVars = true;

            job.SubProcessIdentity = new ProcessIdentity();
            job.SubProcessIdentity = createNewJobInfo.CreateJobProcess;

            return new ProcessSubJobVariables(initVarList, retrievedJobInputVariables, createNewJobInfo, retInputJobVariables);
        }

        /// <summary>
        /// This method should not be used by UIServices
        /// </summary>
        /// <param name="variableOwnerId"></param>
        /// <param name="processIdentity"></param>
        /// <param name="actualVariables"></param>
        /// <param name="initVariables"></param>
        /// <param name="dataFormat"></param>
        /// <remarks>This method validates the variable values and runs the matching algorithm.</remarks>
        public void ValidateInitializationParameters(string variableOwnerId, ProcessIdentity processIdentity,
            VariableCollection actualVariables, JobVariableCollection initVariables, DataFormat dataFormat)
        {
            // Caller-supplied init values are checked against the process's variables, and the
            // contents of initVariables are replaced by the validated copy.
            // CreateNewJobVariablesMismatchException is thrown when they do not match, and also
            // when no process variables can be found. A null or empty initVariables skips the
            // whole check.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            if (initVariables != null && initVariables.Count > 0)
            {
                bool variablesMatch = false;
                if (actualVariables == null)
                {
                    // Get process variables only if the actual variables are not passed in
                    actualVariables = GetProcessVariables(processIdentity);
                }

                if (actualVariables != null && actualVariables.Count > 0)
                {
                    if (dataFormat == DataFormat.Json)
                    {
                        // Convert the value of dynamic complex jsonified variables in part of array of complex variable elements             
                        VariableConverter.ConvertJsonDynamicComplexValueToArrayFormat(initVariables, actualVariables);
                    }

                    // Validation works on a VariableCollection converted from the job variables.
                    // The job collection is then cleared and refilled from it, so any changes the
                    // validator made reach the caller.
                    VariableCollection tempVariableCollection = initVariables.ConvertToVariables();

                    VariableValidator variableValidator = new VariableValidator();
                    // variablesMatch stays false when actualVariables is null or empty, so
                    // supplying values for a process without variables ends in the mismatch
                    // exception.
                    variablesMatch = variableValidator.ValidateVariables(variableOwnerId, true, tempVariableCollection, actualVariables, processIdentity.Name, true);
                    initVariables.Clear();
                    initVariables.PopulateJobVariables(tempVariableCollection);
                }

                if (!variablesMatch)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CreateNewJobVariablesMismatchException);
                }
            }
        }

        /// <summary>
        /// This method should not be used by UIServices
        /// </summary>
        /// <param name="variableOwnerId"></param>
        /// <param name="actualVariables"></param>
        /// <param name="jobVariables"></param>
        /// <param name="dataFormat"></param>
        /// <remarks>This method validates the variable values and runs the matching algorithm.</remarks>
        public void ValidateJobVariableParameters(string variableOwnerId, VariableCollection actualVariables, VariableCollection jobVariables, DataFormat dataFormat)
        {
            // This runs the same matching without a process name. jobVariables is already a
            // VariableCollection and is passed to the validator directly, so nothing needs copying
            // back. A mismatch, or a null or empty actualVariables while jobVariables has entries,
            // throws UpdateJobParametersVariablesMismatchException.
            if (jobVariables != null && jobVariables.Count > 0)
            {
                bool variablesMatch = false;
                
                if (actualVariables != null && actualVariables.Count > 0)
                {
                    // Convert the value of dynamic complex jsonified variables in part of array of complex variable elements             
                    if (dataFormat == DataFormat.Json)
                    {
                        VariableConverter.ConvertJsonDynamicComplexValueToArrayFormat(jobVariables, actualVariables); 
                    }
                    
                    VariableValidator variableValidator = new VariableValidator();

                    variablesMatch = variableValidator.ValidateVariables(variableOwnerId, true, jobVariables, actualVariables, String.Empty, true);
                }

                if (!variablesMatch)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.UpdateJobParametersVariablesMismatchException);
                }
            }
        }

        /// <summary>
        /// This method should not be used by TWC but ITE
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <returns></returns>
        /// <remarks>This method is needed so that variables can be sent back to the UI client.</remarks>
        public VariableCollection GetProcessVariables(ProcessIdentity processIdentity)
        {
            string errorMessage1 = String.Empty;
            string errorMessage2 = String.Empty;
            ProcessReader reader = new ProcessReader();
            // A version of zero or below first triggers GetLatestMapVersion for published maps,
            // and only then is the init variable list read. The two error-message outputs are not
            // examined.
            if ((processIdentity != null) && (processIdentity.Version <= 0))
            {
                reader.GetLatestMapVersion(processIdentity, ProcessStatusType.Published);
            }
            return reader.GetInitVarList(processIdentity, true, true, false, out errorMessage1, out errorMessage2, false, true);
        }

        /// <summary>
        /// This method should not be called for TWC, and only from UIServices
        /// </summary>
        /// <param name="job"></param>
        /// <param name="processIdentity"></param>
        /// <param name="initStaticComplexVar"></param>
        /// <param name="dataObjectVariableFieldMappings"></param>
        /// <returns></returns>
        /// <remarks>
        /// This method retrieves the process variable and adds to internal JobVariable list
        /// This methods handles setting the xml expression as well
        /// </remarks>
        public VariableCollection AddNewProcessVariablesToInternalVariableList(Job job, ProcessIdentity processIdentity,
            Boolean initStaticComplexVar, DataObjectVariableFieldMappingCollection dataObjectVariableFieldMappings = null)
        {
            // The process's definitions are read, and when mappings are given, each DataObject is
            // initialized from its definition and the mappings. Derived expressions are then
            // evaluated and system variables resolved with empty resource lists. Everything is
            // added to the job with New status and InitChildMapVars on, so Checklist values are
            // loaded from their collections. The returned list holds the initialized definitions.
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            VariableCollection initVarList = new VariableCollection();
            {
                VariableReader variableReader = new VariableReader();
                ProcessSummary processSummary = new ProcessSummary();
                processSummary.Identity = processIdentity;
                initVarList = variableReader.GetProcessVariables(processSummary, DataFormat.Xml, initStaticComplexVar, false, true, true, false);
            }
            // A non-null but empty mapping collection still initializes every DataObject; only the
            // field-value update needs at least one mapping.
            if (dataObjectVariableFieldMappings != null)
            {
                foreach (Variable existingVariable in initVarList)
                {
                    if (existingVariable.VariableType == VariableType.DataObject)
                    {
                        DataObjectProcessor dataObjectProcessor = new DataObjectProcessor();
                        existingVariable.Value = dataObjectProcessor.InitializeDataObjectVariable((string)existingVariable.Value, "", null, true, dataObjectVariableFieldMappings, existingVariable.Identity.Id);
                    }
                }
                if (dataObjectVariableFieldMappings.Count > 0)
                {
                    VariableCollection emptyInitVariables = new VariableCollection();
                    dataObjectVariableFieldMappings.UpdateVariableValueFromDataFieldMappings(initVarList, emptyInitVariables);
                }
            }

            EvaluateDerivedExpressions(initVarList, job, processIdentity);
            ActivityResourceCollection usableResources = new ActivityResourceCollection();
            ActivityResourceCollection excludeResources = new ActivityResourceCollection();
            SystemVariableProcessor systemVariableProcessor= new SystemVariableProcessor();
            systemVariableProcessor.InitializeSystemVariables(job,
                                                              initVarList, usableResources, excludeResources);

            if (initVarList != null && initVarList.Count > 0)
            {
                JobVariableCollection newJobVariables = new JobVariableCollection(initVarList);
                newJobVariables.InitChildMapVars = true;
                newJobVariables.ChangeControl = JobVariableChangeControl.New;
                AddJobVariables(job, newJobVariables, false, job.ResourceIdentity);
            }

            return initVarList;
        }

        /// <summary>
        /// This method should only be used by TWC, it's used differently by SYNCSERVER
        /// </summary>
        /// <param name="jobId"></param>
        /// <param name="activityVariables"></param>
        /// <param name="allVariables"></param>
        /// <param name="processIdentity"></param>
        /// <returns></returns>
        /// <remarks>
        ///This method populates a given variable collection (remember a TWC job has variables already populated in In-Memory Variables)
        ///with the values of the given activity variables, including capture, data object and data backbone fields.
        /// </remarks>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        public VariableCollection PopulateVariablesForSyncJob(string jobId, VariableCollection activityVariables,
                                                              VariableCollection allVariables, ProcessIdentity processIdentity)
        {
            // Each activity variable's id is split into a base id and a field, and the base
            // variable is looked up in allVariables. Document and Folder variables go through
            // capture processing, DataObject through DataObjectProcessor, and DataBackbone is
            // cloned with its field queued; anything else is added as it is. Ids not in
            // allVariables are read from the database one at a time. The result keeps activity
            // order, and backbone fields and system variables are filled in at the end.
            VariableCollection sortedVariables = new VariableCollection();
            JobReader jobReader = null;
            VariableReader variableReader = null;
            VariableFilter variableFilter = null;
            bool getIdInfo = true;
            JobIdentity jobIdentity = null;
            RuntimeDataBackboneVariableFieldCollection collection = new RuntimeDataBackboneVariableFieldCollection();
            if (activityVariables != null && allVariables != null)
            {
                foreach (Variable activityVariable in activityVariables)
                {
                    if (activityVariable.Identity != null && !string.IsNullOrEmpty(activityVariable.Identity.Id))
                    {
                        string varIdValue = activityVariable.Identity.Id;
                        string varField = String.Empty;
                        CaptureVariableType captureVarType = CaptureVariableType.None;
                        short dataBbType = (short)VariableType.None;
                        // Backbone parsing runs only for unspecified or DataBackbone base types.
                        // When it reports DataBackbone, the generic field split below is skipped,
                        // so the backbone field is not split a second time.
                        if (activityVariable.BaseVariableType == VariableType.NotSpecified || activityVariable.BaseVariableType == VariableType.DataBackbone)
                        {
                            ProcessPotentialDataBackboneId(ref varIdValue, ref dataBbType, ref varField);
                        }
                        if (dataBbType != (short)VariableType.DataBackbone)
                        {
                            if (activityVariable.BaseVariableType == VariableType.NotSpecified || Variable.CanDataTypeHaveFields(activityVariable.BaseVariableType))
                            {
                                ProcessPotentialFieldId(activityVariable.BaseVariableType, ref varIdValue, ref varField);
                            }
                        }

                        RuntimeCaptureVariableFieldCollection docVarFieldsCollection = new RuntimeCaptureVariableFieldCollection();
                        // The lookup uses the base id left after any field part was removed, so
                        // several field ids of one variable all resolve against the same stored
                        // variable.
                        Variable retVariable = allVariables.FindVariable(varIdValue);
                        if (retVariable != null)
                        {
                            // Either the stored type or the activity's declared base type can mark
                            // the variable as a capture variable. Document is checked first, so
                            // Document wins if the two disagree.
                            if (retVariable.VariableType == VariableType.Document || activityVariable.BaseVariableType == VariableType.Document)
                            {
                                captureVarType = CaptureVariableType.Document;
                            }
                            else if (retVariable.VariableType == VariableType.Folder || activityVariable.BaseVariableType == VariableType.Folder)
                            {
                                captureVarType = CaptureVariableType.Folder;
                            }

                            if (captureVarType != CaptureVariableType.None)
                            {
                                retVariable = ProcessCaptureVariable(varField, retVariable, captureVarType, activityVariable, docVarFieldsCollection,
                                                  activityVariables);
                            }
                            else if (retVariable.VariableType == VariableType.DataObject)
                            {
                                DataObjectProcessor dataObjectProcessor = new DataObjectProcessor();
                                retVariable = dataObjectProcessor.ProcessDataObjectVariableForSyncJob(activityVariable.Identity, retVariable);
                            }
                            else if (retVariable.VariableType == VariableType.DataBackbone)
                            {
                                Variable variable = new Variable();
                                // A backbone is added as a clone with the stored id. Its field, if
                                // any, is registered in collection and resolved for all variables
                                // in one pass after the loop.
                                variable.Clone(retVariable);
                                variable.Identity.Id = retVariable.Identity.Id;
                                sortedVariables.Add(variable);
                                if (!string.IsNullOrEmpty(varField))
                                {
                                    CCMDataBackboneProcessor.ProcessBackboneField(activityVariable.Identity.Id, retVariable.Value.ToString(), true, null, collection);
                                }
                            }
                            // Backbones were already added as clones above, so this check keeps
                            // them from being added twice.
                            if (retVariable.VariableType != VariableType.DataBackbone)
                            {
                                sortedVariables.Add(retVariable);
                            }
                        }
                        else
                        {
                            VariableCollection variables = new VariableCollection();
                            Variable collVar = new Variable();
                            collVar.Identity = activityVariable.Identity;
                            variables.Add(collVar);
                            // The case and the case's process are looked up only once per call, on
                            // the first miss. Later misses reuse the same filter, reader and case
                            // information.
                            if (getIdInfo)
                            {
                                jobIdentity = new JobIdentity();
                                variableFilter = new VariableFilter();
                                jobReader = new JobReader();
                                variableReader = new VariableReader();
                                jobIdentity.Id = jobId;
                                variableFilter.AssociatedCase = jobReader.GetCaseIdForJob(jobIdentity);
                                if (variableFilter.AssociatedCase != null && !string.IsNullOrEmpty(variableFilter.AssociatedCase.CaseId))
                                {
                                    // When the job is its own case, AssociatedCase is cleared so
                                    // the reader does not search a separate case. Otherwise, the
                                    // case's process id and version are read from the live
                                    // database. The ids are compared without regard to letter
                                    // case.
                                    if (String.Compare(jobId, variableFilter.AssociatedCase.CaseId, StringComparison.OrdinalIgnoreCase) != 0)
                                    {
                                        jobIdentity.Id = variableFilter.AssociatedCase.CaseId;
                                        variableFilter.ProcessIdentity = jobReader.ReadProcessIdAndVersion(jobIdentity, DatabaseConnectionType.Live);
                                    }
                                    else
                                    {
                                        variableFilter.AssociatedCase = null;
                                    }
                                }
                                variableFilter.ServerId = GlobalSettings.ServerId;
                                getIdInfo = false;
                            }

                            variableReader.GetValuesForVariables(variableFilter, variables, true, false, true, true, true,
                                                                 null, processIdentity, true);
                            // The reader fills the single-entry collection in place, and that
                            // entry is added whether or not a value was found, so the result keeps
                            // one entry per activity variable.
                            sortedVariables.Add(variables[0]);
                        }
                    }
                }
            }
            if (sortedVariables != null)
            {
                // All queued backbone fields are resolved together and their values written into
                // the matching result entries.
                if (collection.Count > 0)
                {
                    collection.SetValuesInvariableCollection(sortedVariables, true);
                }

                SystemVariableProcessor systemVariableProc = new SystemVariableProcessor();
                systemVariableProc.ProcessAnySystemVariables(0, sortedVariables);
            }
            return sortedVariables;
        }

        /// <summary>
        /// This method should not be used by TWC but ITE
        /// </summary>
        /// <param name="fieldId"></param>
        /// <param name="variable"></param>
        /// <param name="captureVariableType"></param>
        /// <param name="activityVariable"></param>
        /// <param name="captureVariableFieldCollection"></param>
        /// <param name="activityVariables"></param>
        /// <returns></returns>
        private Variable ProcessCaptureVariable(string fieldId, Variable variable,
            CaptureVariableType captureVariableType, Variable activityVariable,
            RuntimeCaptureVariableFieldCollection captureVariableFieldCollection,
            VariableCollection activityVariables)
        {
            // Without a field id, the capture value itself is processed and returned as a clone,
            // typed Document for documents and String for folders. With a field id, the field is
            // resolved through CaptureVariableProcessor and its value is also written into
            // activityVariables. The returned clone has an id made of the base id and field id, a
            // display name and Name made of the base id and the field name, and the first resolved
            // field's type and value.
            if (string.IsNullOrEmpty(fieldId))
            {
                VariableSummary retVariable = new VariableSummary();
                retVariable.Value = variable.Value;
                short varType = (short)VariableType.None;
                CaptureVariableProcessor.ProcessCaptureVariable(captureVariableType, ref varType, ref retVariable);
                Variable retrievedVariable = new Variable();
                retrievedVariable.Clone(variable);
                retrievedVariable.Value = retVariable.Value;
                if (captureVariableType == CaptureVariableType.Document)
                {
                    retrievedVariable.VariableType = VariableType.Document;
                }
                else
                {
                    retrievedVariable.VariableType = VariableType.String;
                }
                variable = retrievedVariable;
            }
            else
            {
                // On the field path, variable.Value must not be null, because it is turned into
                // the string that the capture field is resolved from.
                string varValue = variable.Value.ToString();
                string varIdValue = activityVariable.Identity.Id;
                //Start field handling
                string varField = String.Empty;
                CaptureVariableProcessor.ProcessPotentialField(activityVariable.BaseVariableType, ref varIdValue, ref fieldId, ref varField);

                CaptureVariableProcessor.ProcessCaptureField(varIdValue, captureVariableType, fieldId, varField, ref varValue, null, captureVariableFieldCollection);

                CaptureVariableProcessor.RetrieveOrUpdateCaptureVariableFields(captureVariableFieldCollection, true, null);

                CaptureVariableProcessor.SetValuesInvariableCollection(captureVariableFieldCollection, activityVariables);
                if (captureVariableType == CaptureVariableType.Document)
                {
                    Variable retrievedVariable = new Variable();
                    retrievedVariable.Clone(variable);
                    // The id is built from the parts. For example, base "Inv" and field "Total"
                    // give "Inv_Total", and a further field part "Line" gives "Inv_Total_Line",
                    // while the display name becomes "Inv." followed by the field name.
                    retrievedVariable.Identity.Id = varIdValue + "_" + fieldId;
                    if (!string.IsNullOrEmpty(varField))
                    {
                        retrievedVariable.Identity.Id = retrievedVariable.Identity.Id + "_" + varField;
                    }
                    // Only the first entry of the field collection is used, so retrieval must have
                    // produced at least one field.
                    retrievedVariable.Identity.DisplayName = varIdValue + "." + captureVariableFieldCollection[0].FieldName;
                    retrievedVariable.Identity.Name = retrievedVariable.Identity.DisplayName;
                    retrievedVariable.VariableType = VariableConverter.GetTypeOfValue(captureVariableFieldCollection[0].DocumentFieldValue.Value, VariableType.None);
                    retrievedVariable.Value = captureVariableFieldCollection[0].DocumentFieldValue.Value;
                    variable = retrievedVariable;
                }
                else if (captureVariableType == CaptureVariableType.Folder)
                {
                    Variable retrievedVariable = new Variable();
                    retrievedVariable.Clone(variable);
                    retrievedVariable.Identity.Id = varIdValue + "_" + fieldId;
                    if (!string.IsNullOrEmpty(varField))
                    {
                        retrievedVariable.Identity.Id = retrievedVariable.Identity.Id + "_" + varField;
                    }
                    retrievedVariable.Identity.DisplayName = varIdValue + "." + captureVariableFieldCollection[0].FieldName;
                    retrievedVariable.Identity.Name = retrievedVariable.Identity.DisplayName;
                    retrievedVariable.VariableType = VariableConverter.GetTypeOfValue(captureVariableFieldCollection[0].FolderFieldValue.Value, VariableType.None);
                    retrievedVariable.Value = captureVariableFieldCollection[0].FolderFieldValue.Value;
                    variable = retrievedVariable;
                }

            }
            // end of document or folder processing
            return variable;
        }

        /// <summary>
        /// This method should not be used by TWC but only from providing a list of NotFoundVariables to be stored
        /// </summary>
        /// <param name="job"></param>
        /// <param name="notFoundVariables"></param>
        public void UpdateNotFoundVariables(Job job, JobVariableCollection notFoundVariables)
        {
            // Nothing happens for a null job or an empty list. Each variable is written through
            // UpdateVariablesInDatabase, which also sets its OwnerId to the job id.
            if (job != null && notFoundVariables != null && notFoundVariables.Count > 0)
            {
                foreach (JobVariable newJobVariable in notFoundVariables)
                {
                    UpdateVariablesInDatabase(job, newJobVariable);
                }
            }
        }

        /// <summary>
        /// This method should not be use by UIServices or TWC
        /// </summary>
        /// <param name="existingVariable"></param>
        /// <param name="foundCCMSites"></param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "needed")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "needed")]
        public void InitializeDataBackboneVariable(Variable existingVariable, ref IntegrationSiteCollection foundCCMSites)
        {
            // The stored value is XML for a backbone variable naming a server identity and a
            // project. The site is taken from the shared cache, or read once and then cached. Its
            // "CCMProjectSettings" setting holds project data as XML, and the project with a
            // matching name supplies the backbone whose generated XML replaces the variable's
            // value. If the setting or the project is missing, the value is left unchanged.
            ArgumentValidator.ValidateForNotNull("foundCCMSites", foundCCMSites);

            string dataBackboneXml = string.Empty;
            IntegrationSite integrationSite = null;
            CCMDataBackboneVariable backboneVariable = (CCMDataBackboneVariable)DeSerialize(existingVariable.Value.ToString(), typeof(CCMDataBackboneVariable));
            integrationSite = foundCCMSites.FirstOrDefault(site => site.Identity == backboneVariable.ServerIdentity);
            if (integrationSite == null)
            {
                IntegrationReader integrationReader = new IntegrationReader();
                integrationSite = integrationReader.GetIntegrationSiteUsingNameAndAddIn(backboneVariable.ServerIdentity);
                foundCCMSites.Add(integrationSite);
            }
            IntegrationSiteSetting setting =
                integrationSite.IntegrationSiteSettings.FirstOrDefault(
                    serverSetting => serverSetting.Name == "CCMProjectSettings");
            if (setting != null)
            {
                CCMProjectDataCollection ccmDataCollection = (CCMProjectDataCollection)DeSerialize(setting.Value,
                                                                                                   typeof(CCMProjectDataCollection));
                if (ccmDataCollection != null)
                {
                    CCMProjectData projectData = ccmDataCollection.FirstOrDefault(project => project.Project.Name == backboneVariable.ProjectIdentity.Name);
                    if (projectData != null)
                    {
                        dataBackboneXml = ((string)CCMDataBackboneProcessor.CreateDataBackboneXml(projectData.DataBackbone));
                        existingVariable.Value = dataBackboneXml;
                    }
                }
            }
        }

        /// <summary>
        /// This method should not be used by TWC, only by SYNCSERVER
        /// </summary>
        /// <param name="savedActivityXml"></param>
        /// <param name="inputOutputVariables"></param>
        public void ProcessSavedVariables(string savedActivityXml, InputOutputVariables inputOutputVariables)
        {
            // The saved XML must be assigned before SetSavedActivityDataFromXml runs, because that
            // call reads the saved variables from the SavedActivity that wraps
            // inputOutputVariables.
            SavedActivity savedActivity = new SavedActivity(LiveActivityStatus.UnprocessedSavedActivity, String.Empty, 0, 0, inputOutputVariables);
            savedActivity.SavedVariables = savedActivityXml;
            savedActivity.SetSavedActivityDataFromXml();
        }

        /// <summary>
        /// This method should not be used by TWC, only by ITE
        /// </summary>
        /// <param name="existingExpressionVariables"></param>
        /// <param name="allVariables"></param>
        /// <param name="inputVariables"></param>
        /// <remarks>
        /// This method does not do a full population of values for the calculation variables
        /// </remarks>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "need to update inputVariables from assembly")]
        public void EvaluateXmlExpressionInMemory(XmlExpressionVariableCollection existingExpressionVariables, VariableCollection allVariables, ref VariableCollection inputVariables)
        {
            // For each input variable that has a matching XML expression, the expression's source
            // variable is taken from allVariables, or failing that from the server-scope
            // variables. The evaluated value and type are written onto the input variable. Inputs
            // with no expression or no source are left unchanged, and a null argument makes the
            // method do nothing.
            if (allVariables != null && existingExpressionVariables != null && inputVariables != null)
            {
                VariableCollection processVariables = null;
                foreach (Variable eval in inputVariables)
                {
                    XmlExpressionVariable expressionVar = existingExpressionVariables.Find(x => x.Identity.Id == eval.Identity.Id);
                    if (expressionVar != null)
                    {
                        Variable foundVariable = allVariables.FindVariable(expressionVar.Expression.SourceVariable.Id);
                        if (foundVariable != null)
                        {
                            VariableSummary ruleVar = new VariableSummary();
                            ruleVar.Identity = foundVariable.Identity;
                            ruleVar.Value = foundVariable.Value;
                            expressionVar.EvaluateXmlExpression(ruleVar);
                            eval.Value = expressionVar.Value;
                            eval.VariableType = expressionVar.VariableType;
                        }
                        else
                        {
                            ProcessSummary process = new ProcessSummary();
                            // Server-scope variables are read as a process identified by the
                            // server id with version 0 and Server scope, and only once per call,
                            // on the first source that allVariables lacks.
                            process.Identity.Id = GlobalSettings.ServerId;
                            process.Identity.Version = 0;
                            process.Identity.Name = string.Empty;
                            process.Scope = VariableScope.Server;
                            if (processVariables == null)
                            {
                                VariableReader reader = new VariableReader();
                                processVariables = reader.GetProcessVariables(process, DataFormat.Xml, true, false, true, true, false);
                            }
                            Variable processVar = processVariables.FindVariable(expressionVar.Expression.SourceVariable.Id);
                            if (processVar != null)
                            {
                                VariableSummary ruleVar = new VariableSummary();
                                // Only the Id is copied for a server variable, whereas the
                                // allVariables branch reuses the source's whole identity.
                                ruleVar.Identity.Id = processVar.Identity.Id;
                                ruleVar.Value = processVar.Value;
                                expressionVar.EvaluateXmlExpression(ruleVar);
                                eval.Value = expressionVar.Value;
                                eval.VariableType = expressionVar.VariableType;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method should not be used by TWC but only by ITE
        /// </summary>
        /// <param name="existingJsonExpressionVariables"></param>
        /// <param name="allVariables"></param>
        /// <param name="inputVariables"></param>
        /// <remarks>
        /// This method does not do a full population of values for the calculation variables
        /// </remarks>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "This is designed")]
        public void EvaluateJsonExpressionInMemory(JsonExpressionVariableCollection existingJsonExpressionVariables,
            VariableCollection allVariables, ref  VariableCollection inputVariables)
        {
            // This follows the same flow as the XML version, but evaluates through
            // JsonExpressionEvaluator on the source's string value. The type starts as String and
            // takes whatever type the evaluator reports. A DataObject source is converted to JSON
            // first, and that replaces the value on the variable held in allVariables.
            if (allVariables != null && existingJsonExpressionVariables != null && inputVariables != null)
            {
                VariableCollection processVariables = null;
                foreach (Variable eval in inputVariables)
                {
                    JsonExpressionVariable expressionVar = existingJsonExpressionVariables.Find(x => x.Identity.Id == eval.Identity.Id);
                    if (expressionVar != null)
                    {
                        Variable foundVariable = allVariables.FindVariable(expressionVar.JsonExpressionVariableValue.JsonExpression.SourceVariable.Id);
                        if (foundVariable != null)
                        {
                            if (foundVariable.VariableType == VariableType.DataObject)
                            {
                                DataObjectProcessor dataObjectProcessor = new DataObjectProcessor();
                                foundVariable.Value = dataObjectProcessor.ConvertVariableValueToJson((string)foundVariable.Value);
                            }
                            VariableType newType = VariableType.String;
                            // The source's Value must be non-null, since it is turned into a
                            // string before evaluation.
                            object value = JsonExpressionEvaluator.EvaluateJsonExpression(foundVariable.Value.ToString(),
                                expressionVar.JsonExpressionVariableValue, expressionVar.Identity.Id, ref newType);
                            eval.Value = value;
                            eval.VariableType = newType;
                        }
                        else
                        {
                            ProcessSummary process = new ProcessSummary();
                            process.Identity.Id = GlobalSettings.ServerId;
                            process.Identity.Version = 0;
                            process.Identity.Name = string.Empty;
                            process.Scope = VariableScope.Server;
                            if (processVariables == null)
                            {
                                VariableReader reader = new VariableReader();
                                processVariables = reader.GetProcessVariables(process, DataFormat.Xml, true, false, true, true, false);
                            }
                            Variable processVar = processVariables.FindVariable(expressionVar.JsonExpressionVariableValue.JsonExpression.SourceVariable.Id);
                            if (processVar != null)
                            {
                                VariableType newType = VariableType.String;
                                object value = JsonExpressionEvaluator.EvaluateJsonExpression(processVar.Value.ToString(),
                                    expressionVar.JsonExpressionVariableValue, expressionVar.Identity.Id, ref newType);
                                eval.Value = value;
                                eval.VariableType = newType;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method should not be used by TWC, only by ITE
        /// </summary>
        /// <param name="jobVariables"></param>
        /// <param name="job"></param>
        /// <param name="processIdentity"></param>
        /// <remarks>
        /// This method ensures that the expression variables are evaluates, so their values
        /// are most up-to-date.
        /// </remarks>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "All those required Naespace inclusions are needed")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification ="All this code needs to be in this method only")]
        public void EvaluateDerivedExpressions(VariableCollection jobVariables, Job job, ProcessIdentity processIdentity=null)
        {
            // Every variable flagged IsDerivedExpression gets a calculation script, and all of
            // them go into a single calculation node. The rule inputs named by each script are
            // gathered and resolved in order from jobVariables, the case's variables, server
            // variables and system variables. The node is then run, and each result is written
            // back to the derived variable with the same id in jobVariables.
            ArgumentValidator.ValidateForNotNull("jobVariables", jobVariables);
            ArgumentValidator.ValidateForNotNull("job", job);
            
             var derivedExpressionVars = jobVariables.FindAll(x => x.IsDerivedExpression);
             if (derivedExpressionVars.Count > 0)
             {
                 var inputVariables = new VariableCollection();
                 Model.Calculations.CalculationNode calNode = new Model.Calculations.CalculationNode();
                 if (processIdentity != null)
                 {
                     // The node id is 0 and the process is the one given, or the job's own process
                     // when none is given.
                     calNode.ProcessActivityIdentity = new ProcessActivityIdentity() { NodeId = (short)0, ProcessId = processIdentity.Id, Version = processIdentity.Version };
                 }
                 else
                 {
                     calNode.ProcessActivityIdentity = new ProcessActivityIdentity() { NodeId = (short)0, ProcessId = job.ProcessIdentity.Id , Version = job.ProcessIdentity.Version };
                 }
                calNode.CalculationScriptCollection = new CalculationScriptCollection();

                // Create script.
                derivedExpressionVars.ForEach(delegate(Variable X)
                                                  {
                                                      CalculationScript calScript = new CalculationScript
                                                                                        {
                                                                                            Script = X.DerivedExpression,
                                                                                            TargetVariable = X
                                                                                        };
                                                      calNode.CalculationScriptCollection.Add(calScript);
                                                      var rule = new Rule();
                                                      // Each DerivedExpression holds an XML-serialized
                                                      // Rule whose RuleInputs name the input ids.
                                                      // AddUniqueVariable keeps an input used by several
                                                      // expressions from being added twice.
                                                      if (!string.IsNullOrEmpty(X.DerivedExpression))
                                                      {
                                                          using (TextReader reader = new StringReader(X.DerivedExpression))
                                                          {
                                                              var deserializer = new XmlSerializer(rule.GetType());
                                                              rule = (Rule)deserializer.Deserialize(reader);
                                                          }
                                                          rule.RuleInputs.ForEach(ruleInput =>
                                                              inputVariables.AddUniqueVariable(
                                                                  new Variable() { Identity = { Id = ruleInput.Id } }));
                                                      }
                                                  });

                 inputVariables.ForEach(delegate(Variable var)
                                            {
                                                Variable jobVar = jobVariables.FindVariable(var.Identity.Id);
                                                if (jobVar != null)
                                                {
                                                    var.Value = jobVar.Value;
                                                    var.Found = true;
                                                }
                                                else
                                                {
                                                    var.Found = false;
                                                }
                                            });

                if (inputVariables.Any(x => x.Found == false))
                {

                    // The case is consulted only when the job belongs to a case and is not that
                    // case itself.
                    if (job.AssociatedCaseJob != null && !string.IsNullOrEmpty(job.AssociatedCaseJob.CaseId) && job.JobIdentity.Id != job.AssociatedCaseJob.CaseId)
                    {
                        var jobReader = new JobReader();
                        var caseVariables = jobReader.GetJobVariables(new JobIdentity { Id = job.AssociatedCaseJob.CaseId }, job.ResourceIdentity);
                        inputVariables.ForEach(delegate(Variable var)
                        {
                            if (var.Found == false)
                            {
                                var jobVar = caseVariables.FindVariable(var.Identity.Id);
                                if (jobVar != null)
                                {
                                    var.Value = jobVar.Value;
                                    var.Found = true;
                                }
                                else
                                {
                                    var.Found = false;
                                }
                            }
                        });
                    }
                }

                if (inputVariables.Any(x => x.Found == false))
                {
                    var serverIdentity = new ServerIdentity() { Id = GlobalSettings.ServerId };
                    var filterOptions = new ServerVariablesFilter();
                    filterOptions.RetrieveValue = true;
                    var serverReader = new ServerReader();
                    var serverVariables = serverReader.GetServerVariables(serverIdentity, filterOptions);
                    inputVariables.ForEach(delegate(Variable var)
                    {
                        var serverVar = serverVariables.FindVariable(var.Identity.Id);
                        if (serverVar != null)
                        {
                            // Server values are applied without setting Found, so the
                            // system-variable step below still runs whenever an input was filled
                            // only from the server.
                            var.Value = serverVar.Value;
                        }
                    });
                }
                if (inputVariables.Any(x => x.Found == false))
                {
                    SystemVariableProcessor systemVariableProcessor = new SystemVariableProcessor();
                    systemVariableProcessor.ProcessAnySystemVariables(0, inputVariables);
                }
                calNode.InputVariables = inputVariables;
                 CalculationNodeExecutor calNodeCalculator = new CalculationNodeExecutor();
                 var executedExpressionVariables = calNodeCalculator.ExecuteCalculationNode(calNode, false);

                 // Results are matched to the derived variables by id, and the value is assigned
                 // to the entry found in jobVariables.
                 derivedExpressionVars.ForEach(X => jobVariables.FindVariable(X.Identity.Id).Value = executedExpressionVariables.FindVariable(X.Identity.Id).Value);
             }
        }



        /// <summary>
        /// This method should only be called by UIServices, NOSERVER and DB API
        /// </summary>
        /// <param name="jobIdentity"></param>
        /// <param name="processViewer"></param>
        /// <param name="mapXml"></param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification ="we need these classes")]
        public void AddVariablesUsedInJob(JobIdentity jobIdentity, ProcessViewerData processViewer, string mapXml)
        {
            // processViewer.VariablesUsedInJob is built from the variable list in the map XML, one
            // scope at a time: server-scope variables for this server, case-scope variables when
            // the job is not its own case, then the job's own variables and the process-scope
            // variables. Data-object values are converted to JSON at the end.
            ArgumentValidator.ValidateForNotNull("ProcessViewerData", processViewer);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("mapXml", mapXml);
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            VariableCollection allVariables = GetAllVariables(mapXml);
            processViewer.VariablesUsedInJob = new VariableCollection();
            PopulateVariablesUsedInJob(allVariables, new VariableCollection(), VariableScope.Server,
                                       GlobalSettings.ServerId, ref processViewer);

            // When JobProperties is set, its AssociatedCase must be set too, because CaseId is
            // read from it directly.
            string caseId = (processViewer.JobProperties != null) ? processViewer.JobProperties.AssociatedCase.CaseId : string.Empty;
            string jobId = jobIdentity.Id;
            if (!string.IsNullOrEmpty(caseId))
            {
                if (string.Compare(jobId, caseId, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    PopulateVariablesUsedInJob(allVariables, new VariableCollection(), VariableScope.Case, jobId, ref processViewer);
                }
            }

            VariableCollection variables = null;
            // With a sub job id and no job properties, the sub job's variables are read with a
            // fixed resource id, and the sub job becomes the owner for the process-scope lookup.
            if (!string.IsNullOrEmpty(jobIdentity.SubJobId) && processViewer.JobProperties == null)
            {
                JobReader reader = new JobReader();
                JobIdentity identity = new JobIdentity();
                identity.Id = jobIdentity.SubJobId;
                ResourceIdentity resource = new ResourceIdentity();
                resource.Id = "7DF43CCDF24611D2804B00104B71BD10";
                variables = reader.GetJobVariables(identity, resource);
                jobId = jobIdentity.SubJobId;
            }
            else if (processViewer.JobProperties != null)
            {
                variables = processViewer.JobProperties.Variables;
            }
            if (variables != null)
            {
                // The job's own variables are added before the process-scope pass. Because the
                // adds keep unique entries, an in-memory value takes precedence over a database
                // read in the pass that follows.
                processViewer.VariablesUsedInJob.AddUniqueRangeWithScope(variables);
            }
            PopulateVariablesUsedInJob(allVariables, variables, VariableScope.Process, jobId, ref processViewer);

            if (processViewer.VariablesUsedInJob != null)
            {
                DataObjectProcessor dataObjectProcessor = new DataObjectProcessor();
                dataObjectProcessor.ConvertVariableValuesToJson(processViewer.VariablesUsedInJob);
            }
        }

        /// <summary>
        /// This method should not be used by TWC, only by ITE
        /// </summary>
        /// <param name="processVariables"></param>
        /// <param name="job"></param>
        /// <remarks>
        /// Ensures job has most up to date variable (e.g. Variable declared inside CoOp will have OwnerID of CoOp process and not the job)
        /// </remarks>
        public void UpdateVariablesOwnerId(VariableCollection processVariables, Job job)
        {
            // For each process variable not found under the job's current owner, the in-memory
            // entry owned by the variable's declared owner is moved to the job's VariableOwnerId,
            // so later lookups by the job owner find it.
            ArgumentValidator.ValidateForNotNull("job", job);
            if (processVariables != null)
            {
                foreach (Variable variable in processVariables)
                {
                    if ((job.JobVariables.FindJobVariable(variable.Identity.Id, job.VariableOwnerId)) == null)
                    {
                        job.JobVariables.UpdateJobOwnerId(variable.Identity.Id, variable.Identity.OwnerId, job.VariableOwnerId);
                    }
                }
            }
        }

        /// <summary>
        /// This method should not be used by UIServices
        /// </summary>
        /// <param name="variableId"></param>
        /// <param name="fieldId"></param>
        /// <returns></returns>
        public static (String VariableId,String FieldId) RemoveVarIdPrefix(string variableId, string fieldId)
        {
            // variableId must be non-empty. The split is done with the flag set to false, and a
            // tuple of the variable id and field id is returned.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("variableId", variableId);
            return Variable.RemoveVarIdPrefix(variableId, fieldId, false);
        }
        #endregion Instance methods
        #endregion Public methods

        #region private methods
        /// <summary>
        /// Only variables whose id carries a field part are read again, and their in-memory entries
        /// are overwritten. The ref parameter is not reassigned, so the caller's collection is not
        /// replaced.
        /// </summary>
        private void GetValuesOfVariablesWithFields(Job job, ref JobVariableCollection variables, bool getComplexVariables, bool abortOnError)
        {
            JobVariableCollection jobVarCollectionWithFields = GetVariablesWithFields(variables);
            if (jobVarCollectionWithFields.Count > 0)
            {
                PopulateJobVariables(job, ref jobVarCollectionWithFields, getComplexVariables, abortOnError);
                OverwriteJobVariables(job, ref jobVarCollectionWithFields, job.ResourceIdentity);
            }
        }

        private void GetValuesOfVariablesWithFields(Job job, ref JobVariableCollection variables, ref JobVariableCollection notFoundVariables, bool getComplexVariables, bool abortOnError)
        {
            // Field variables that are also in notFoundVariables are removed from this re-read,
            // because the caller reads the missing ones separately.
            JobVariableCollection jobVarCollectionWithFields = GetVariablesWithFields(variables);
            foreach (JobVariable var in notFoundVariables)
            {
                JobVariable foundVariable = jobVarCollectionWithFields.FindJobVariable(var.Id);
                if (foundVariable != null)
                {
                    jobVarCollectionWithFields.Remove(foundVariable);
                }
            }

            if (jobVarCollectionWithFields.Count > 0)
            {
                PopulateJobVariables(job, ref jobVarCollectionWithFields, getComplexVariables, abortOnError);
                OverwriteJobVariables(job, ref jobVarCollectionWithFields, job.ResourceIdentity);
            }
        }

        /// <summary>
        /// A variable counts as a field variable when RemoveVarIdPrefix returns a non-empty field
        /// id for it; the field id passed in is always empty.
        /// </summary>
        private JobVariableCollection GetVariablesWithFields(JobVariableCollection variables)
        {
            JobVariableCollection jobVarCollectionWithFields = new JobVariableCollection();
            foreach (JobVariable jobVariable in variables)
            {
                string varId = jobVariable.Id;
                string varField = string.Empty;
                if (!string.IsNullOrEmpty(RemoveVarIdPrefix(varId, varField).FieldId))
                {
                    jobVarCollectionWithFields.Add(jobVariable);
                }
            }
            return jobVarCollectionWithFields;
        }

        /// <summary>
        /// For each variable of the given scope, one found in memoryVariables is added directly
        /// with its scope set. Any other is read from the database under dataOwnerId, one at a
        /// time, and added only when it is not secure. JobVariableDoesNotExist adds the variable
        /// with type None so it still appears. A UserException with any other code leaves the
        /// variable out without rethrowing.
        /// </summary>
        private void PopulateVariablesUsedInJob(VariableCollection allVariables, VariableCollection memoryVariables,
            VariableScope variableScope, string dataOwnerId, ref ProcessViewerData processViewer)
        {
            var variablesToBeAdded = allVariables.Where(x => x.VariableScope == variableScope);
            if (variablesToBeAdded != null)
            {
                VariableCollection jobVariablesToBeAdded = new VariableCollection();
                foreach (Variable scopeVariable in variablesToBeAdded)
                {
                    Variable memVariable = (memoryVariables != null) ? memoryVariables.Find(x => x.Identity.Id == scopeVariable.Identity.Id) : null;
                    if (memVariable == null)
                    {
                        // An empty display name falls back to the id, so the variable still shows
                        // a label.
                        scopeVariable.Identity.DisplayName = String.IsNullOrEmpty(scopeVariable.Identity.DisplayName) ? scopeVariable.Identity.Id : scopeVariable.Identity.DisplayName;
                        scopeVariable.VariableScope = variableScope;
                        jobVariablesToBeAdded.Add(scopeVariable);
                    }
                    else
                    {
                        memVariable.VariableScope = variableScope;
                        processViewer.VariablesUsedInJob.AddUniqueVariableWithScope(memVariable);
                    }
                }
                if (jobVariablesToBeAdded.Count > 0)
                {
                    foreach (Variable addVariable in jobVariablesToBeAdded)
                    {
                        try
                        {
                            VariableCollection varCollection = new VariableCollection();
                            varCollection.Add(addVariable);
                            varCollection = new VariableReader().GetJobVariablesValues(new JobFilter()
                                                            {
                                                                Id = dataOwnerId,
                                                                Case = (processViewer.JobProperties != null) ? processViewer.JobProperties.AssociatedCase : null
                                                            }, varCollection.ConvertToVariableIdentityCollection(), true,
                                                             (processViewer.JobProperties != null) ? processViewer.JobProperties.ProcessIdentity : null, true, null);
                            varCollection[0].VariableScope = variableScope;
                            if (!varCollection[0].IsSecure)
                            {
                                processViewer.VariablesUsedInJob.AddUniqueRangeWithScope(varCollection);
                            }
                        }
                        catch (UserException exception)
                        {
                            if (exception.ErrorCode == ErrorCode.JobVariableDoesNotExist)
                            {
                                addVariable.VariableType = VariableType.None;
                                processViewer.VariablesUsedInJob.AddUniqueVariableWithScope(addVariable);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each allvariable entry under processmap/allvariables must have varid, variablescope and
        /// variabletype children. Scope and type are read as integers and cast straight to the
        /// enums, and a missing child or non-integer value throws.
        /// </summary>
        private VariableCollection GetAllVariables(string cachedMapControlXml)
        {
            VariableCollection allVariables = new VariableCollection();
            XmlData dataMgr = new XmlData(cachedMapControlXml);
            XPathNavigator n = dataMgr.XmlDocument.CreateNavigator();
            dataMgr.XmlNode = n;
            XPathNodeIterator iterAllVariables = dataMgr.XmlNode.SelectSingleNode("processmap").Select("//processmap/allvariables/allvariable");
            if (iterAllVariables != null)
            {
                while (iterAllVariables.MoveNext())
                {
                    Variable varr = new Variable();
                    XPathNavigator ntemp = iterAllVariables.Current.SelectSingleNode("varid");
                    varr.Identity.Id = ntemp.Value;
                    XPathNavigator ntemp1 = iterAllVariables.Current.SelectSingleNode("variablescope");
                    varr.VariableScope = (VariableScope)ntemp1.ValueAsInt;
                    XPathNavigator ntemp2 = iterAllVariables.Current.SelectSingleNode("variabletype");
                    varr.VariableType = (VariableType)ntemp2.ValueAsInt;
                    allVariables.Add(varr);
                }
            }
            return allVariables;
        }

        /// <summary>
        /// For each search result marked not found, the in-memory job variable with the same id is
        /// tried first, then a sub-job XML expression. A result still not found throws
        /// UnableToLocateVariableInDB. Found results are updated in place.
        /// </summary>
        private void ProcessVariablesForValuesNotFound(Job job, VariableFilter variableFilter, VariableSearchResultCollection variableSearchResults)
        {
            foreach (VariableSearchResult variableSearchResult in variableSearchResults)
            {
                if (variableSearchResult.VariableCategory == VariableCategory.VariableNotFound)
                {
                    if (job.JobVariables != null && variableSearchResult.Variable.Identity != null)
                    {
                        JobVariable var = job.JobVariables.FindJobVariable(variableSearchResult.Variable.Identity.Id);
                        if (var != null)
                        {
                            variableSearchResult.Variable.Value = var.Value;
                            variableSearchResult.VariableCategory = VariableCategory.Found;
                            variableSearchResult.Variable.VariableType = var.VariableType;
                        }
                    }

                    if (variableSearchResult.VariableCategory == VariableCategory.VariableNotFound)
                    {
                        RetrieveXMLExpressionForSubJob(job, variableFilter, variableSearchResult);
                    }

                    if (variableSearchResult.VariableCategory == VariableCategory.VariableNotFound)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.UnableToLocateVariableInDB);
                    }
                }
            }
        }

        private void RetrieveXMLExpressionForSubJob(Job job, VariableFilter variableFilter, VariableSearchResult result)
        {
            // This applies only to a sub job whose sub process differs from the evaluation
            // process. The filter passed in is changed here, with its identity and process
            // replaced, and it stays changed for later results in the caller's loop.
            if (!string.IsNullOrEmpty(job.JobIdentity.SubJobId) &&
                !string.IsNullOrEmpty(job.SubProcessIdentity.Id) &&
                String.Compare(job.SubProcessIdentity.Id, job.EvaluationProcessIdentity.Id, StringComparison.OrdinalIgnoreCase) != 0)
            {
                // The call is from a sub job and subprocess identity is different from the evaluation process identity
                variableFilter.JobVariableCollection = job.JobVariables.FindJobVariables(job.JobIdentity.SubJobId);
                if (variableFilter.JobVariableCollection != null && variableFilter.JobVariableCollection.Count > 0)
                {
                    // The reader is limited to the sub job's in-memory variables only when there
                    // are any; otherwise the collection is still attached but the flag stays as it
                    // was.
                    variableFilter.UseJobVariableCollection = true;
                }

                VariableReader reader = new VariableReader();
                variableFilter.VariableIdentity = result.Variable.Identity;
                variableFilter.ProcessIdentity = job.SubProcessIdentity;
                object xmlExpressionVariableValue = reader.GetXmlExpressionVariableValue(variableFilter, true);
                if (xmlExpressionVariableValue != null)
                {
                    result.Variable.Value = xmlExpressionVariableValue;
                    result.Variable.VariableType = VariableType.XmlExpression;
                    result.VariableCategory = VariableCategory.Found;
                }
            }
        }

        /// <summary>
        /// The owner is job.VariableOwnerId, or the job id when that is empty, with version 0. The
        /// process is the evaluation process when it has an id, and otherwise the job process.
        /// Not-found results are resolved or rejected before the results replace the ref
        /// collection. If the reader returns nothing, variables keeps its original contents.
        /// </summary>
        private void PopulateJobVariables(Job job, ref JobVariableCollection variables, bool getComplexVariables, bool abortOnError)
        {
            var variableReader = new VariableReader();
            VariableFilter variableFilter = new VariableFilter();
            variableFilter.VariableIdentity = new VariableIdentity();
            if (!string.IsNullOrEmpty(job.VariableOwnerId))
            {
                variableFilter.VariableIdentity.OwnerId = job.VariableOwnerId;
            }
            else
            {
                variableFilter.VariableIdentity.OwnerId = job.JobIdentity.Id;
            }
            variableFilter.VariableIdentity.Version = 0;
            if (job.EvaluationProcessIdentity != null && !string.IsNullOrEmpty(job.EvaluationProcessIdentity.Id))
            {
                variableFilter.ProcessIdentity = job.EvaluationProcessIdentity;
            }
            else
            {
                variableFilter.ProcessIdentity = job.ProcessIdentity;
            }
            variableFilter.AssociatedCase = job.AssociatedCaseJob;
            variableFilter.ServerId = GlobalSettings.ServerId;
            VariableSearchResultCollection results = variableReader.GetValuesForVariables(variableFilter, variables.ConvertToVariables(), getComplexVariables,
                abortOnError, true, true, true, job.Creator, null, true);
            if (results != null && results.Count > 0)
            {
                ProcessVariablesForValuesNotFound(job, variableFilter, results);
                variables = results.RetrieveVariables();
            }
        }

        /// <summary>
        /// This uses the same filter as PopulateJobVariables but fills the collection in place,
        /// passes no creator resource, skips the not-found handling and forwards
        /// retrieveDataObjectJsonValue to the reader.
        /// </summary>
        private void PopulateVariables(Job job, VariableCollection variables, bool getComplexVariables, bool abortOnError, bool retrieveDataObjectJsonValue = true)
        {
            VariableReader reader = new VariableReader();
            VariableFilter variableFilter = new VariableFilter();
            variableFilter.VariableIdentity = new VariableIdentity();
            if (!string.IsNullOrEmpty(job.VariableOwnerId))
            {
                variableFilter.VariableIdentity.OwnerId = job.VariableOwnerId;
            }
            else
            {
                variableFilter.VariableIdentity.OwnerId = job.JobIdentity.Id;
            }
            variableFilter.VariableIdentity.Version = 0;
            if (job.EvaluationProcessIdentity != null && !string.IsNullOrEmpty(job.EvaluationProcessIdentity.Id))
            {
                variableFilter.ProcessIdentity = job.EvaluationProcessIdentity;
            }
            else
            {
                variableFilter.ProcessIdentity = job.ProcessIdentity;
            }
            variableFilter.AssociatedCase = job.AssociatedCaseJob;
            variableFilter.ServerId = GlobalSettings.ServerId;
            reader.GetValuesForVariables(variableFilter, variables, getComplexVariables,
                abortOnError, true, true, true, null, null, retrieveDataObjectJsonValue);
        }

        /// <summary>
        /// The expression's definition is looked up in the process, and if none exists nothing
        /// happens. Otherwise the supplied value is set on the expression, and
        /// EvaluateAndUpdateSourceVariable pushes it into its source among existingVariables. The
        /// flag passed tells whether the source's owner differs from this server's id. A null
        /// source throws InvalidNodeTargetValue.
        /// </summary>
        private void InitializeXmlExpression(ProcessIdentity processIdentity, VariableCollection existingVariables, Variable initVariable)
        {
            VariableReader variableReader = new VariableReader();
            XmlExpressionVariable existingVariable = variableReader.GetXmlExpressionVariableDetails(processIdentity,
                initVariable.Identity, false);
            if (existingVariable != null)
            {
                existingVariable.Value = initVariable.Value;
                bool serverOwnedVariable = !existingVariable.Expression.SourceVariable.OwnerId.Equals(
                    GlobalSettings.ServerId, StringComparison.OrdinalIgnoreCase);
                Variable sourceVariable = existingVariable.EvaluateAndUpdateSourceVariable(serverOwnedVariable, existingVariables, processIdentity);
                if (sourceVariable == null)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidNodeTargetValue);
                }
            }
        }

        private void InitializejsonExpression(ProcessIdentity processIdentity, VariableCollection existingVariables, Variable initVariable)
        {
            VariableReader reader = new VariableReader();
            VariableFilter variableFilter = new VariableFilter();
            variableFilter.VariableIdentity = initVariable.Identity;
            variableFilter.VariableIdentity.OwnerId = processIdentity.Id;
            variableFilter.VariableIdentity.Version = processIdentity.Version;
            variableFilter.ProcessIdentity = processIdentity;
            variableFilter.ServerId = GlobalSettings.ServerId;

            Variable existingVariable = new Variable();
            existingVariable.Identity = initVariable.Identity;
            // The stored value is read under the process as owner. Only a
            // JsonExpressionVariableValue leads to an update; for any other value the variable
            // must at least have been found.
            reader.GetVariableValue(existingVariable, variableFilter, false);

            if (existingVariable.Value is JsonExpressionVariableValue)
            {
                JsonExpressionVariableValue existingValue = (JsonExpressionVariableValue)existingVariable.Value;

                Variable sourceVariable = existingVariables.FindVariable(existingValue.JsonExpression.SourceVariable.Id);
                if (sourceVariable == null)
                {
                    VariableFilter variableFilterSource = new VariableFilter();

                    variableFilterSource.ProcessIdentity = processIdentity;
                    variableFilterSource.ServerId = GlobalSettings.ServerId;
                    variableFilterSource.VariableIdentity = existingValue.JsonExpression.SourceVariable;
                    sourceVariable = new Variable();
                    sourceVariable.Identity = existingValue.JsonExpression.SourceVariable;
                    reader.GetVariableValue(sourceVariable, variableFilterSource, false);
                }
                else
                {
                    // A source taken from existingVariables is flagged Found, so the check below
                    // treats it like a database hit.
                    sourceVariable.Found = true;
                }

                if (sourceVariable == null || !sourceVariable.Found)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidNodeTargetValue);
                }
                string jsonDocumentValue = (string)VariableConverter.ConvertVariableValue(sourceVariable.Value,
                    VariableType.String, processIdentity.Name, sourceVariable.Identity.DisplayName);
                // The source's value is converted to a string, and the evaluator combines it with
                // the expression and the supplied init value; the result replaces the source's
                // value.
                sourceVariable.Value = JsonExpressionEvaluator.EvaluateUpdateJsonVariable(existingValue, jsonDocumentValue, initVariable.Value);
            }
            else
            {
                if (!existingVariable.Found)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidNodeTargetValue);
                }
            }
        }

        private void InitializeChecklistVariable(Variable existingVariable, string processName)
        {
            if (existingVariable != null)
            {
                // The checklist value, converted to a string, serves as the collection filter, and
                // the runtime XML read through it replaces the value.
                ChecklistVariableProcessor checklistVariableProcessor = new ChecklistVariableProcessor((string)VariableConverter.ConvertVariableValue(existingVariable.Value, VariableType.String,
                                                                                                      processName, existingVariable.Identity.DisplayName), string.Empty);
                existingVariable.Value = checklistVariableProcessor.RetrieveRuntimeVariableValueXml();
            }
        }

        private void InitializeXmlVariable(Variable existingVariable, Variable initVariable, VariableType inputVariableType, string processName)
        {
            string initSourceXml = string.Empty;
            string existingSourceXml = string.Empty;
            // Only a string input counts as source XML; any other input leaves initSourceXml
            // empty, so the existing value is not replaced below.
            if (inputVariableType == VariableType.String)
            {
                initSourceXml = (string)VariableConverter.ConvertVariableValue(initVariable.Value, VariableType.String, processName,
                    initVariable.Identity.DisplayName);
            }
            if (VariableConverter.GetTypeOfValue(existingVariable.Value, existingVariable.VariableType) == VariableType.String)
            {
                existingSourceXml = (string)VariableConverter.ConvertVariableValue(existingVariable.Value, VariableType.String, processName,
                    existingVariable.Identity.DisplayName);
            }
            // The init variable is updated against the existing XML first, so the value copied
            // below already reflects that update.
            XmlVariable.UpdateXMLVariableContents(initVariable, existingSourceXml);
            // if the source XML has a value set, we need to re-evaluate the runtime XML
            if (initSourceXml.Length > 0)
            {
                existingVariable.Value = VariableConverter.ConvertVariableValue(initVariable.Value, VariableType.String, processName,
                    initVariable.Identity.DisplayName);
            }
        }

        private void SetFinishTime(Job job, ProcessSummary processSummary, MilestoneSummary milestone, DateTime startTime, ref JobServiceStandards jobServiceStandards)
        {
            // There are four cases. With zero duration, no dynamic variable and no named
            // milestone, finish equals start and overrun is 1. A static duration with no dynamic
            // variable or milestone gives start plus duration. A dynamic variable without a
            // milestone keeps the FinishTime set earlier. A named milestone takes its target from
            // JobMilestoneProcessor. In every case SLA dates are set from FinishTime afterwards.
            if (((Duration.ConvertIntoSeconds(processSummary.ExpectedDuration) == 0) &&
                 ((processSummary.ExpectedDuration.DynamicVariable == null) || ((processSummary.ExpectedDuration.DynamicVariable != null) && (string.IsNullOrEmpty(processSummary.ExpectedDuration.DynamicVariable.Id))))) &&
                ((milestone == null) || (string.IsNullOrEmpty(milestone.Identity.Name))))
            {
                jobServiceStandards.FinishTime = startTime;
                jobServiceStandards.ExpectedFinishTime = jobServiceStandards.FinishTime;
                jobServiceStandards.DurationOverrun = 1;
            }
            else
            {
                DateTime presentTime = DateTime.Now;
                if (((processSummary.ExpectedDuration.DynamicVariable == null) || ((processSummary.ExpectedDuration.DynamicVariable != null) && string.IsNullOrEmpty(processSummary.ExpectedDuration.DynamicVariable.Id)))
                    && ((milestone == null) || (string.IsNullOrEmpty(milestone.Identity.Name))))
                {
                    // The duration is built from whole seconds, so for example 90000 seconds
                    // becomes 1 day and 1 hour. Without the business calendar that gives start
                    // plus 25 hours, and with it the calendar receives days 1, hours 1, minutes 0
                    // and seconds 0.
                    TimeSpan duration = new TimeSpan(0, 0, 0, Duration.ConvertIntoSeconds(processSummary.ExpectedDuration));
                    presentTime = startTime;
                    if (GlobalSettings.UseBusinessCalendar)
                    {
                        BusinessCalendar bsCalendar = new BusinessCalendar();
                        // The calendar read runs with the ambient transaction suppressed, so
                        // reading shared properties does not enlist in the caller's transaction.
                        // The scope is disposed in finally even if the read throws.
                        TransactionScope ts= TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress);
                        try
                        {
                            bsCalendar.ReadFromSharedProperties();
                        }
                        finally
                        {
                            if (ts != null)
                            {
                                ((IDisposable)ts).Dispose();
                            }
                        }

                        DateTime finishTime = bsCalendar.GetFutureDateUsingWorkingTime(presentTime, duration.Days, duration.Hours, duration.Minutes, duration.Seconds);
                        jobServiceStandards.FinishTime = finishTime;
                    }
                    else
                    {
                        jobServiceStandards.FinishTime = presentTime + duration;
                    }
                    jobServiceStandards.ExpectedFinishTime = jobServiceStandards.FinishTime;
                }
                else if (milestone == null || string.IsNullOrEmpty(milestone.Identity.Name))
                {
                    // With a dynamic duration variable and no milestone, the FinishTime already
                    // set by SetupJobServiceStandards becomes the expected finish time as well.
                    jobServiceStandards.ExpectedFinishTime = jobServiceStandards.FinishTime;
                }
                else
                {
                    JobIdentity jobIdentity = new JobIdentity();
                    jobIdentity.Id = job.VariableOwnerId;
                    JobMilestoneProcessor jobMilestoneProcessor = new JobMilestoneProcessor();
                    // The milestone target is computed for a job identity made from
                    // VariableOwnerId, so it follows the current variable owner, which for a sub
                    // job is the sub job id.
                    jobServiceStandards.FinishTime = jobMilestoneProcessor.GetJobMilestoneTarget(job, jobIdentity, milestone, job.JobMilestones);
                    jobServiceStandards.ExpectedFinishTime = jobServiceStandards.FinishTime;
                }
                jobServiceStandards.DurationOverrun = 0;
            }
            // Sets the SLA dates which are the same as the expected dates here.
            job.SetSlaDates(jobServiceStandards.FinishTime, processSummary);
        }

        private object GetCaptureVariableFieldValue(string captureFieldId, VariableCollection variables, ResourceIdentity loggedOnResource)
        {
            Object captureVarValue = null;
            string varIdValue = captureFieldId;
            string varField = String.Empty;
            string finalCaptureDocIds = string.Empty;

            string objVarValue = string.Empty;
            bool retrievedValueFromVariable = false;
            CaptureVariableType captureVariableType = CaptureVariableType.None;
            // The id is split into a base id, a field and any document ids. The base variable is
            // then found in variables by a case-insensitive comparison, taking the first match.
            // InvalidNodeTargetValue is thrown when it is absent. A variable that is not a
            // document or folder returns its raw value.
            CaptureVariableProcessor.ProcessPotentialField(VariableType.NotSpecified, ref varIdValue, ref varField, ref finalCaptureDocIds);
            RuntimeCaptureVariableFieldCollection captureFields = new RuntimeCaptureVariableFieldCollection();
            foreach (Variable variable in variables)
            {
                if (String.Compare(variable.Identity.Id, varIdValue, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    captureVarValue = variable.Value;
                    if (captureVarValue != null)
                    {
                        objVarValue = (captureVarValue == null) ? objVarValue :
                                         captureVarValue.ToString();
                    }
                    retrievedValueFromVariable = true;
                    if (variable.VariableType == VariableType.Document)
                    {
                        captureVariableType = CaptureVariableType.Document;
                        break;
                    }
                    if (variable.VariableType == VariableType.Folder)
                    {
                        captureVariableType = CaptureVariableType.Folder;
                        break;
                    }
                    break;
                }
            }

            if (!retrievedValueFromVariable)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidNodeTargetValue);
            }
            if (captureVariableType != CaptureVariableType.None)
            {
                // With no field part, the whole capture value is processed, and its processed form
                // is returned.
                if (string.IsNullOrEmpty(varField))
                {
                    VariableSummary varSummary = new VariableSummary();
                    varSummary.Value = captureVarValue;
                    short dummy = (short)VariableType.None;
                    CaptureVariableProcessor.ProcessCaptureVariable(captureVariableType, ref dummy, ref varSummary);
                    captureVarValue = varSummary.Value;
                }
                else
                {
                    CaptureVariableProcessor.ProcessCaptureField(varIdValue, captureVariableType, varField, finalCaptureDocIds, ref objVarValue, null, captureFields);

                    // Field retrieval runs as the logged-on resource with the ambient transaction
                    // suppressed. Afterwards, the first resolved field's document or folder value
                    // is returned.
                    TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress);
                    try
                    {
                        CaptureVariableProcessor.RetrieveOrUpdateCaptureVariableFields(captureFields, true, loggedOnResource);
                    }
                    finally
                    {
                        if (ts != null)
                        {
                            ((IDisposable)ts).Dispose();
                        }
                    }

                    if (captureVariableType == CaptureVariableType.Document)
                    {
                        captureVarValue = captureFields[0].DocumentFieldValue.Value;
                    }
                    else if (captureVariableType == CaptureVariableType.Folder)
                    {
                        captureVarValue = captureFields[0].FolderFieldValue.Value;
                    }
                }
            }

            return captureVarValue;
        }

        private void UpdateVariablesInDatabase(Job job, JobVariable jobVariable)
        {
            var variableFilter = new VariableFilter();
            variableFilter.VariableIdentity = new VariableIdentity();
            // The filter owner is VariableOwnerId, or the job id when that is empty, with version
            // 0. The writer also receives the in-memory list when it has entries.
            if (!string.IsNullOrEmpty(job.VariableOwnerId))
            {
                variableFilter.VariableIdentity.OwnerId = job.VariableOwnerId;
            }
            else
            {
                variableFilter.VariableIdentity.OwnerId = job.JobIdentity.Id;
            }
            variableFilter.VariableIdentity.Version = 0;
            variableFilter.JobIdentity = job.JobIdentity;
            variableFilter.ProcessIdentity = job.ProcessIdentity;
            variableFilter.ServerId = GlobalSettings.ServerId;

            if (job.JobVariables != null && job.JobVariables.Count > 0)
            {
                variableFilter.UseJobVariableCollection = true;
                variableFilter.JobVariableCollection = job.JobVariables;
            }
            variableFilter.AssociatedCase = job.AssociatedCaseJob;
            // The variable's owner is set to the job id itself, not to VariableOwnerId, before it
            // is converted and written.
            jobVariable.OwnerId = job.JobIdentity.Id;
            var variable = jobVariable.ConvertToVariable();
            var variableWriter = new VariableWriter();
            variableWriter.UpdateVariable(variableFilter, variable);
            JobVariable var = job.JobVariables.FindJobVariable(variable.Identity.Id);
            // After the write, an in-memory DataObject with the same id gets the written value
            // converted to JSON, so memory holds the JSON form.
            if (var != null && var.VariableType == VariableType.DataObject && variable.Value != null)
            {
                DataObjectProcessor dataObjectProcessor = new DataObjectProcessor();
                var.Value = dataObjectProcessor.ConvertVariableValueToJson(variable.Value.ToString());
            }

            // Update the dependent variables of the case based on the newly assigned value from the subjob
            // if the job is not the case itself and if the job's work queue definition id is not empty
            if (job.AssociatedCaseJob != null && string.Compare(job.AssociatedCaseJob.CaseId, job.Id, StringComparison.OrdinalIgnoreCase) != 0 && !string.IsNullOrEmpty(job.WorkQueueDefinitionId))
            {

                // For a job that is not its own case and has a work queue definition, the case's
                // work queue variable is updated with the newly written value.
                WorkQueueDefinitionIdentity wqId = new WorkQueueDefinitionIdentity()
                {
                    Id = job.WorkQueueDefinitionId
                };
                JobIdentity jobIdentity = new JobIdentity()
                {
                    Id = job.AssociatedCaseJob.CaseId
                };
                var wqWriter = new WorkQueueDefinitionWriter();
                wqWriter.UpdateWorkQueueDefinitionVariableForJob(jobIdentity, wqId, variable);
            }
        }
        private object DeSerialize(string xmlData, Type dataType)
        {
            object myObject;
            // Leading whitespace is trimmed because an XML declaration must be the first thing in
            // the document, and XmlSerializer rejects input where whitespace comes before it.
            using (TextReader reader = new StringReader(xmlData.TrimStart()))
            {
                XmlSerializer serializer = new XmlSerializer(dataType);
                myObject = serializer.Deserialize(reader);
            }
            return myObject;
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification ="temp change")]
        private JobVariableCollection FilteroutFieldVariables(JobVariableCollection jobVariables)
        {
            // A new collection is built holding the variables whose ids are not field ids, with an
            // unspecified base type used for the check; the input collection is left unchanged.
            JobVariableCollection newJVariables = new JobVariableCollection();
            foreach (var jVariable in jobVariables)
            {
                string varId = jVariable.Id;
                string varField = string.Empty;
                if (!ProcessPotentialFieldId(VariableType.NotSpecified, ref varId, ref varField))
                {
                    newJVariables.Add(jVariable);
                }
            }
            return newJVariables;
        }

        #endregion private methods
    }
}

/*
 * Writes a new value into a workflow variable by trying a fixed chain of targets until one reports
 * success: data-object backbones, job variables held in memory, database rows under the job, case
 * or server owner, group variables, fields of structured parent variables, capture data, XML
 * memory variables, and the source variables behind JSON and XML expressions. UpdateSimpleVariable
 * runs the chain, and the private helpers each try one target and return a flag. The helpers write
 * owner id, version, type and value straight onto the shared UpdateVariableValue.SimpleVariable.
 * So the caller restores the owner and version it saved at entry before every new attempt. When
 * nothing matches and the owning job is still active, the chain ends with a user exception rather
 * than a false result.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    using Agility.Common.Validation;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Security;
    using DalsaTix.Core.Jobs;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Entities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Variables;

    /// <summary>
    /// Variable repository
    /// </summary>
    public partial class VariableCommonRepository : BaseRepository, IVariableRepository
    {
        /// <summary>
        /// Updates the simple variable.
        /// </summary>
        /// <param name="updateVariableValue">The update variable value.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="actualVariables">The actual variables.</param>
        /// <param name="updatedDataObjectMappedVariables">The updated data object mapped variables.</param>
        /// <param name="parentVariableSummary">The parent variable summary.</param>
        /// <param name="checkForField">if set to <c>true</c> [check for field].</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "required")]
        [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is valid")]
        private bool UpdateSimpleVariable(UpdateVariableValue updateVariableValue,
            ProcessIdentity processIdentity,
            VariableCollection actualVariables,
            VariableCollection updatedDataObjectMappedVariables,
            VariableSummary parentVariableSummary,
            bool checkForField)
        {
            #region validate parameters
            // The three checks run in this order because each one dereferences the object
            // validated before it.
            ArgumentValidator.ValidateForNotNull("updateVariable", updateVariableValue);
            ArgumentValidator.ValidateForNotNull("variable", updateVariableValue.SimpleVariable);
            ArgumentValidator.ValidateForNotNull("variable Identity", updateVariableValue.SimpleVariable.Identity);
            #endregion

            // With no process identity, processName stays empty and is passed to the later lookups
            // as the process name.
            string processName = string.Empty;
            if (processIdentity != null)
            {
                processName = processIdentity.Name;
            }
            // dataTypeToUpdate is the caller's requested base type. It never changes afterwards,
            // and it decides which later fallbacks may run: VariableType.None allows all of them,
            // and any other type limits the chain to the matching steps.
            VariableType dataTypeToUpdate = updateVariableValue.SimpleVariable.BaseVariableType;

            // Despite its name, this is the overall success flag that the method returns.
            bool numberOfRowsUpdated = false;
            bool isFieldUpdated = false;
            RetrieveVariableValue variableInfo = new RetrieveVariableValue();

            // searchId starts as the full requested id. Field and backbone parsing below may
            // shorten it, while cachedVariableId and cachedVarId keep the unparsed form.
            string searchId = updateVariableValue.SimpleVariable.Identity.Id;
            string mappedFieldId = string.Empty;

            // attributeId and entityVariableType are never reassigned in this method, so
            // UpdateFields always receives an empty string and 0 for them.
            string attributeId = string.Empty;
            short entityVariableType = 0;
            CaptureVariableType captureVariableType = CaptureVariableType.None;

            string cachedVariableId = searchId;
            // The incoming value is saved here because helpers such as UpdateFields and the
            // capture processing overwrite SimpleVariable.Value, and it is put back at the end for
            // capture updates.
            object cachedValue = updateVariableValue.SimpleVariable.Value;
            string dataBackboneOwnerId = string.Empty;
            short dataBackboneVarType = 0;
            string cachedVarId = searchId;
            // fieldId stays null and is passed unchanged to ProcessDataBackboneVariable.
            string fieldId = null;
            VariableType varType = updateVariableValue.SimpleVariable.VariableType;
            if (checkForField)
            {//verify if it is a field of a dataobject or if it is CDM.FieldName
                // This may rewrite searchId and report, through dataBackboneVarType, that the id
                // names a data-object backbone. In that case the variable is treated as a data
                // object for the rest of the method.
                JobVariableProcessor.ProcessPotentialDataBackboneId(ref searchId, ref dataBackboneVarType, ref dataBackboneOwnerId);
                if (dataBackboneVarType == (short)VariableType.DataObject)
                {
                    varType = VariableType.DataObject;
                }

                if (varType != VariableType.DataObject)
                {
                    // Field splitting is skipped for data objects. For other types, a field part
                    // may be moved out of searchId into mappedFieldId, and a non-empty
                    // mappedFieldId later routes the update through UpdateFields.
                    JobVariableProcessor.ProcessPotentialFieldId(dataTypeToUpdate, ref searchId, ref mappedFieldId);
                }
            }
            // The parsed id is written back onto the identity, so every later lookup and database
            // update uses the stripped id rather than the full expression.
            updateVariableValue.SimpleVariable.Identity.Id = searchId;

            VariableValidator.ValidateVariableType(updateVariableValue.SimpleVariable);

            // Structured, capture, group, case, entity, checklist and nullable types keep their declared
            // type. Every other type is retyped from the runtime type of the value being assigned.
            if (updateVariableValue.SimpleVariable.VariableType != VariableType.CaptureVerificationResults && updateVariableValue.SimpleVariable.VariableType != VariableType.CaptureDocumentData &&
                updateVariableValue.SimpleVariable.VariableType != VariableType.Group && updateVariableValue.SimpleVariable.VariableType != VariableType.Entity && updateVariableValue.SimpleVariable.VariableType != VariableType.Checklist &&
                updateVariableValue.SimpleVariable.VariableType != VariableType.CaseData && !VariableValidator.IsNullableVariableType(updateVariableValue.SimpleVariable.VariableType))
            {
                // For all remaining types the declared type is replaced by the type inferred from
                // the value, so the later database updates match on the value's actual type.
                updateVariableValue.SimpleVariable.VariableType = updateVariableValue.SimpleVariable.TypeOfValue;
            }

            // Owner and version are saved once here. Every attempt below writes them back first,
            // because UpdateVariableInDatabase and other helpers leave the identity pointing at
            // whichever case or server owner they tried last.
            string ownerId = updateVariableValue.SimpleVariable.Identity.OwnerId;
            double instanceId = updateVariableValue.SimpleVariable.Identity.Version;

            // A detected data object keeps that type. Otherwise varType follows the possibly
            // retyped variable type set just above.
            if (varType != VariableType.DataObject)
            {
                varType = updateVariableValue.SimpleVariable.VariableType;
            }

            Variable existingVariable = null;
            if (actualVariables != null)
            {
                // The trimmed id is used to find any already-known variable.
                // UpdateVariableInDatabase uses it only to decide whether to encrypt a value for a
                // secure variable.
                existingVariable = actualVariables.FindVariable(updateVariableValue.SimpleVariable.Identity.Id.Trim());
            }
            // Structured parents are updated as a whole only when no field part was split off;
            // field-level writes go through UpdateFields later.
            if (varType == VariableType.Entity || varType == VariableType.CaptureVerificationResults || varType == VariableType.CaptureDocumentData || varType == VariableType.CaseData)
            {
                if (string.IsNullOrEmpty(mappedFieldId))
                {
                    // The helper may set both success flags through its ref parameters and returns
                    // the capture kind involved. The saved owner and version are restored right
                    // after it returns.
                    captureVariableType = UpdateFieldParentVariable(updateVariableValue, updatedDataObjectMappedVariables, ownerId, instanceId, processName, captureVariableType, ref isFieldUpdated, ref numberOfRowsUpdated, existingVariable);

                    updateVariableValue.SimpleVariable.Identity.OwnerId = ownerId;
                    updateVariableValue.SimpleVariable.Identity.Version = instanceId;
                }
            }

            //Verify that its a dataobject and not an attachment or explicit dataobject call e.g. (»dataobject.Location.FirstName)
            if (varType == VariableType.DataObject || dataTypeToUpdate == VariableType.DataObject)
            {
                // The unparsed id is restored locally so that the backbone processing receives the
                // full expression. Identity.Id still holds the parsed form.
                searchId = cachedVarId;
                updateVariableValue.SimpleVariable.Identity.OwnerId = ownerId;
                updateVariableValue.SimpleVariable.Identity.Version = instanceId;
                if (varType == VariableType.DataObject)
                {
                    ProcessDataBackboneVariable(searchId,
                        updateVariableValue,
                        ownerId,
                        instanceId,
                        processName, fieldId,
                        variableInfo.DataBackboneVariableFieldCollection);
                }
                // The type is forced to DataObject before the write, even when only
                // dataTypeToUpdate asked for a data object.
                updateVariableValue.SimpleVariable.VariableType = VariableType.DataObject;
                // Both flags take the database result, so a data-object success skips every later
                // fallback unless the in-memory step below overrides numberOfRowsUpdated.
                isFieldUpdated = numberOfRowsUpdated = UpdateVariableInDatabase(updateVariableValue, existingVariable);
            }

            if (updateVariableValue.JobVariableCollection != null &&
                updateVariableValue.JobVariableCollection.Count > 0)
            {
                // Whether the id matched an in-memory job variable replaces the success flag.
                // isFieldUpdated keeps its earlier value.
                numberOfRowsUpdated = UpdateVariableInMemory(updateVariableValue);
            }

            if (!numberOfRowsUpdated)
            {
                // Plain database writes are tried only when the caller asked for no specific type
                // or for a simple type.
                if (dataTypeToUpdate == VariableType.None || dataTypeToUpdate.IsSimpleVariableType())
                {
                    updateVariableValue.SimpleVariable.Identity.OwnerId = ownerId;
                    updateVariableValue.SimpleVariable.Identity.Version = instanceId;
                    updateVariableValue.SimpleVariable.VariableType = varType;
                    isFieldUpdated = numberOfRowsUpdated = UpdateVariableInDatabase(updateVariableValue, existingVariable);
                }
            }


            // A group retry needs an owner id. The variable type is forced to Group for this
            // attempt.
            if (!isFieldUpdated && !numberOfRowsUpdated &&
                !string.IsNullOrEmpty(ownerId))
            {
                if (dataTypeToUpdate == VariableType.None || dataTypeToUpdate.Equals(VariableType.Group))
                {
                    updateVariableValue.SimpleVariable.Identity.OwnerId = ownerId;
                    updateVariableValue.SimpleVariable.Identity.Version = instanceId;
                    updateVariableValue.SimpleVariable.VariableType = VariableType.Group;
                    isFieldUpdated = numberOfRowsUpdated = UpdateVariableInDatabase(updateVariableValue, existingVariable);
                }
            }
            // This runs only when a field part was split from the id. It hands the field update to
            // UpdateFields, together with the unparsed id and the value saved at entry.
            if (!isFieldUpdated && !numberOfRowsUpdated && !string.IsNullOrEmpty(mappedFieldId))
            {
                updateVariableValue.SimpleVariable.Identity.OwnerId = ownerId;
                updateVariableValue.SimpleVariable.Identity.Version = instanceId;

                isFieldUpdated = numberOfRowsUpdated = UpdateFields(updateVariableValue,
                    parentVariableSummary,
                    processName,
                    searchId,
                    cachedValue,
                    attributeId,
                    cachedVariableId,
                    entityVariableType,
                    ref mappedFieldId,
                    ref captureVariableType);
            }

            if (!isFieldUpdated && !numberOfRowsUpdated)
            {
                // Capture variables that are not addressed by field get one more direct database
                // attempt, under their own type.
                if (varType == VariableType.CaptureDocumentData || varType == VariableType.CaptureVerificationResults)
                {
                    updateVariableValue.SimpleVariable.Identity.OwnerId = ownerId;
                    updateVariableValue.SimpleVariable.Identity.Version = instanceId;
                    updateVariableValue.SimpleVariable.VariableType = varType;
                    isFieldUpdated = numberOfRowsUpdated = UpdateVariableInDatabase(updateVariableValue, existingVariable);
                }
            }
            //Verify that its a dataobject and not an attachment or explicit dataobject call e.g. (»dataobject.Location.FirstName)
            if (!isFieldUpdated && !numberOfRowsUpdated)
            {
                if (dataTypeToUpdate == VariableType.None || dataTypeToUpdate == VariableType.DataObject)
                {
                    updateVariableValue.SimpleVariable.Identity.OwnerId = ownerId;
                    updateVariableValue.SimpleVariable.Identity.Version = instanceId;
                    // Only isFieldUpdated receives the backbone result. Its current value, false
                    // at this point, is passed as the default that comes back when the id has no
                    // dot.
                    isFieldUpdated = UpdateDataBackboneVariable(updateVariableValue, varType, isFieldUpdated);
                }
            }

            //Verify that its a JsonExpression or if it also called explicitly with »jsonexpression.variable e.g. (»jsonexpression.Location.CurrentLocation) 
            if (!isFieldUpdated && !numberOfRowsUpdated)
            {
                // Each later step runs only when nothing has succeeded so far and the requested
                // type allows it.
                if (dataTypeToUpdate == VariableType.None || dataTypeToUpdate == VariableType.JsonExpression)
                {
                    updateVariableValue.SimpleVariable.Identity.OwnerId = ownerId;
                    updateVariableValue.SimpleVariable.Identity.Version = instanceId;
                    updateVariableValue.SimpleVariable.VariableType = varType;

                    // A success here fills isFieldUpdated, which also blocks the XML and
                    // job-status steps below.
                    isFieldUpdated = InternalUpdateJsonExpressionSourceVariable(updateVariableValue, variableInfo);
                }
            }

            //Verify if its an xmlmemory variable 
            if (!isFieldUpdated && !numberOfRowsUpdated)
            {
                if (dataTypeToUpdate == VariableType.None || dataTypeToUpdate == VariableType.XmlMemory ||
                    dataTypeToUpdate == VariableType.XmlExpression || dataTypeToUpdate == VariableType.Entity ||
                    dataTypeToUpdate == VariableType.DataObject)
                {
                    updateVariableValue.SimpleVariable.Identity.OwnerId = ownerId;
                    updateVariableValue.SimpleVariable.Identity.Version = instanceId;
                    updateVariableValue.SimpleVariable.VariableType = varType;

                    //Verify that the variable is from type xml because only that kind can be updated by xpath
                    isFieldUpdated = InternalUpdateXMLVariable(updateVariableValue, variableInfo);
                }
            }

            //If it is an XmlExpression
            if (!isFieldUpdated && !numberOfRowsUpdated && variableInfo.XmlExpressionVariable != null)
            {
                if (dataTypeToUpdate == VariableType.None || dataTypeToUpdate == VariableType.XmlExpression)
                {
                    updateVariableValue.SimpleVariable.Identity.OwnerId = ownerId;
                    updateVariableValue.SimpleVariable.Identity.Version = instanceId;
                    updateVariableValue.SimpleVariable.VariableType = varType;

                    // When there is no process summary, a null process identity is passed to the
                    // expression evaluation.
                    numberOfRowsUpdated = UpdateXmlExpressionSourceVariable(updateVariableValue.SimpleVariable.Value, (updateVariableValue.ProcessSummary != null) ? updateVariableValue.ProcessSummary.Identity : null, variableInfo);
                }
            }

            // Reaching here means every target failed. The owning job is looked up only to choose
            // between returning false and raising an error.
            if (!isFieldUpdated && !numberOfRowsUpdated)
            {
                JobReader jobReader = new JobReader();
                JobSummary jobSummary = jobReader.GetJobInformation(ownerId);
                if (jobSummary != null)
                {//These jobs doesn't have an ID we generate so we need to make sure nobody is trying to focus on them.
                    // For a job in any of these five active states, the failed update raises
                    // ErrorCode.StillNotID. A missing job or any other status lets the method
                    // return false.
                    if (jobSummary.JobStatus == JobStatus.Suspended
                        || jobSummary.JobStatus == JobStatus.Running
                        || jobSummary.JobStatus == JobStatus.Ready
                        || jobSummary.JobStatus == JobStatus.Routed
                        || jobSummary.JobStatus == JobStatus.Created)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.StillNotID, null);
                    }
                }

            }
            // Any field-level success counts as an overall success.
            if (isFieldUpdated)
            {
                numberOfRowsUpdated = true;
                // For capture updates made on the whole parent, the caller's variable gets back
                // the value saved at entry, because the steps above may have overwritten it.
                if (captureVariableType != CaptureVariableType.None && string.IsNullOrEmpty(mappedFieldId))
                {
                    updateVariableValue.SimpleVariable.Value = cachedValue;
                }
            }
            return numberOfRowsUpdated;
        }
        /// <summary>
        /// Updates the data backbone variable.
        /// </summary>
        /// <param name="updateVariableValue">The update variable value.</param>
        /// <param name="varType">Type of the var.</param>
        /// <param name="numberOfRowsUpdated">if set to <c>true</c> [number of rows updated].</param>
        private bool UpdateDataBackboneVariable(UpdateVariableValue updateVariableValue,
            VariableType varType,
            bool numberOfRowsUpdated)
        {
            // The given type is applied to the variable even when no update is attempted.
            updateVariableValue.SimpleVariable.VariableType = varType;
            string actualVariableId = updateVariableValue.SimpleVariable.Identity.Id;
            // Only an id with a dot after at least one character is handled. An id without a dot,
            // or one starting with a dot, returns the incoming flag unchanged.
            int indexOfDot = updateVariableValue.SimpleVariable.Identity.Id.IndexOf(".", StringComparison.OrdinalIgnoreCase);
            if (indexOfDot > 0)
            {//aaa.bbb.ccc
                // For "Order.Customer.Name", IndexOf returns 5 and Substring(0, 5) gives "Order",
                // so the whole backbone variable "Order" is updated.
                string beforeFirstDot = updateVariableValue.SimpleVariable.Identity.Id.Substring(0, indexOfDot);
                updateVariableValue.SimpleVariable.Identity.Id = beforeFirstDot;

                numberOfRowsUpdated = InternalUpdateDataBackboneVariable(updateVariableValue);
                // The full id is put back after the update, so the caller's later steps still see
                // "Order.Customer.Name".
                updateVariableValue.SimpleVariable.Identity.Id = actualVariableId;
            }
            return numberOfRowsUpdated;
        }
        /// <summary>
        /// Updates the fields.
        /// </summary>
        /// <param name="updateVariableValue">The update variable value.</param>
        /// <param name="parentVariableSummary">The parent variable summary.</param>
        /// <param name="processName">Name of the process.</param>
        /// <param name="varId">The var id.</param>
        /// <param name="cachedVarValue">The cached var value.</param>
        /// <param name="attributeId">The attribute id.</param>
        /// <param name="cachedVarId">The cached var id.</param>
        /// <param name="entityVariableType">Type of the entity variable.</param>
        /// <param name="mappedFieldId">The mapped field id.</param>
        /// <param name="captureVariableType">Type of the capture variable.</param>
        private bool UpdateFields(UpdateVariableValue updateVariableValue,
            VariableSummary parentVariableSummary,
            string processName,
            string varId,
            object cachedVarValue,
            string attributeId,
            string cachedVarId,
            short entityVariableType,
            ref string mappedFieldId,
            ref CaptureVariableType captureVariableType)
        {
            bool numberOfRowsUpdated = false;

            bool isFieldCaseData = false;
            // When the caller has no parent summary, it is looked up from the unparsed id. That
            // lookup also reports, through isFieldCaseData, whether the parent is case-level data.
            if (parentVariableSummary == null)
            {
                parentVariableSummary = SearchParentVariableInDatabase(updateVariableValue, cachedVarId, processName, ref isFieldCaseData);
            }

            // Nothing is updated unless a parent exists and its type can hold fields. The method
            // then returns false.
            if (parentVariableSummary != null && Variable.CanDataTypeHaveFields(parentVariableSummary.VariableType))
            {
                // varId is rebuilt from the parent's base id and the unparsed id, so it no longer
                // holds the searchId the caller passed.
                varId = parentVariableSummary.CheckForFieldSeparator(parentVariableSummary.BaseVariableId, cachedVarId);
                // The parent's current value is taken as a string and passed by ref to the field
                // processors, which edit the field inside it.
                string varValue = parentVariableSummary.Value.ToString();

                updateVariableValue.SimpleVariable.Value = cachedVarValue;
                if (parentVariableSummary.IsCaptureVariable)
                {
                    // Capture parents are tried first. UpdateCaptureField returns true for every
                    // capture parent, so the case and entity branches below do not run for them.
                    numberOfRowsUpdated = UpdateCaptureField(updateVariableValue, parentVariableSummary, varId, cachedVarValue, ref mappedFieldId, ref attributeId, ref varValue, ref captureVariableType);
                }

                if (!numberOfRowsUpdated && parentVariableSummary.VariableType == VariableType.CaseData)
                {
                    updateVariableValue.SimpleVariable.Value = cachedVarValue;
                    DataObjectProcessor dataObjectProcessor = new DataObjectProcessor();
                    // The field is written into the case-data object before the database update.
                    dataObjectProcessor.ProcessDataObjectField(varId, updateVariableValue, true, varValue);

                    if (isFieldCaseData &&
                        updateVariableValue.ProcessSummary.AssociatedCase != null &&
                        !string.IsNullOrEmpty(updateVariableValue.ProcessSummary.AssociatedCase.CaseId))
                    {
                        // A case-level field is stored under the associated case's id and version
                        // instead of the job owner.
                        updateVariableValue.SimpleVariable.Identity.OwnerId = updateVariableValue.ProcessSummary.AssociatedCase.CaseId;
                        updateVariableValue.SimpleVariable.Identity.Version = updateVariableValue.ProcessSummary.AssociatedCase.Version;
                    }

                    // A case-data field is reported as updated only when
                    // InternalUpdateVariableValue matches a row.
                    numberOfRowsUpdated = InternalUpdateVariableValue(updateVariableValue, null, false, 0, true);
                }

                if (!numberOfRowsUpdated && parentVariableSummary.VariableType == VariableType.Entity)
                {
                    updateVariableValue.SimpleVariable.Value = cachedVarValue;
                    // The entity id is split again here, which may change varId,
                    // entityVariableType and the caller's mappedFieldId through ref.
                    EntityFieldProcessing.ProcessPotentialFieldID(ref varId, ref entityVariableType, ref mappedFieldId);
                    DataFieldEntity fieldValue = new DataFieldEntity();
                    // The new field value is converted to a culture-invariant string before it is
                    // handed to the entity processor.
                    fieldValue.Value = Convert.ToString(updateVariableValue.SimpleVariable.Value, CultureInfo.InvariantCulture);
                    // Success is the negation of the value ProcessEntityField returns.
                    numberOfRowsUpdated = !EntityFieldProcessing.ProcessEntityField(mappedFieldId, ref varId, ref varValue, ref entityVariableType, fieldValue, updateVariableValue.EntityInstanceFieldCollection);
                }
            }
            return numberOfRowsUpdated;
        }

        /// <summary>
        /// Updates the capture field.
        /// </summary>
        /// <param name="updateVariableValue">The update variable value.</param>
        /// <param name="parentVariableSummary">The parent variable summary.</param>
        /// <param name="varId">The var id.</param>
        /// <param name="cachedVarValue">The cached var value.</param>
        /// <param name="mappedFieldId">The mapped field id.</param>
        /// <param name="attributeId">The attribute id.</param>
        /// <param name="varValue">The var value.</param>
        /// <param name="captureVariableType">Type of the capture variable.</param>
        private bool UpdateCaptureField(UpdateVariableValue updateVariableValue, VariableSummary parentVariableSummary, string varId, object cachedVarValue, ref string mappedFieldId, ref string attributeId, ref string varValue, ref CaptureVariableType captureVariableType)
        {
            if (parentVariableSummary.IsCaptureVariable)
            {
                // The capture kind decides how the id is split into field and attribute parts, and
                // it is reported back through captureVariableType.
                if (parentVariableSummary.VariableType == VariableType.CaptureDocumentData)
                {//it could be an actual reference to another docData variable.  e.g.    CaptureDocumentData.DataObject...
                    updateVariableValue.SimpleVariable.Value = cachedVarValue;

                    CaptureVariableProcessor.ProcessPotentialField(VariableType.CaptureDocumentData, ref varId, ref mappedFieldId, ref attributeId);
                    captureVariableType = CaptureVariableType.DocumentData;
                }
                else if (parentVariableSummary.VariableType == VariableType.CaptureVerificationResults)
                {
                    updateVariableValue.SimpleVariable.Value = cachedVarValue;

                    CaptureVariableProcessor.ProcessPotentialField(VariableType.CaptureVerificationResults, ref varId, ref mappedFieldId, ref attributeId);
                    captureVariableType = CaptureVariableType.VerificationResults;
                }
                // If the parent is a capture variable of neither kind above, the capture type the
                // caller passed in is used unchanged.
                CaptureVariableProcessor.ProcessCaptureField(varId, captureVariableType, mappedFieldId, attributeId, ref varValue, updateVariableValue.SimpleVariable.Value, updateVariableValue.CaptureVariableFieldCollection);
                // True is returned once the capture field has been processed, whatever
                // ProcessCaptureField did.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Updates the variable in database.
        /// </summary>
        /// <param name="updateVariableValue">The update variable value.</param>
        /// <param name="existingVariable">the variable that may be already present</param>
        private bool UpdateVariableInDatabase(UpdateVariableValue updateVariableValue, Variable existingVariable)
        {
            // Up to three owners are tried in order: the owner already on the identity, then the
            // associated case, then the server. Each retry runs only if the one before matched no
            // row.
            bool isFieldUpdated = InternalUpdateVariableValue(updateVariableValue, null, false, 0, true);
            // This expects ProcessSummary to be set whenever the first attempt fails, because
            // AssociatedCase is read from it without a check.
            if (!isFieldUpdated && updateVariableValue.ProcessSummary.AssociatedCase != null &&
                !string.IsNullOrEmpty(updateVariableValue.ProcessSummary.AssociatedCase.CaseId))
            {
                updateVariableValue.SimpleVariable.Identity.OwnerId = updateVariableValue.ProcessSummary.AssociatedCase.CaseId;
                updateVariableValue.SimpleVariable.Identity.Version = updateVariableValue.ProcessSummary.AssociatedCase.Version;
                isFieldUpdated = InternalUpdateVariableValue(updateVariableValue, null, false, 0, true);
            }

            if (!isFieldUpdated && !string.IsNullOrEmpty(updateVariableValue.ServerId))
            {
                // Only for the server-level attempt, a non-empty value of a known secure variable
                // is stored as a hex string encrypted with the configured key and IV.
                if (existingVariable != null && existingVariable.IsSecure && updateVariableValue.SimpleVariable.Value != null && !String.IsNullOrEmpty(updateVariableValue.SimpleVariable.Value.ToString()))
                    updateVariableValue.SimpleVariable.Value = CryptoHelper.EncryptAsHexString(updateVariableValue.SimpleVariable.Value.ToString(), GlobalSettings.SecurityKey, ApplicationSettings.SecurityIV);
                updateVariableValue.SimpleVariable.Identity.OwnerId = updateVariableValue.ServerId;
                // Server-level variables are matched with version 0.
                updateVariableValue.SimpleVariable.Identity.Version = 0;
                isFieldUpdated = InternalUpdateVariableValue(updateVariableValue, null, false, 0, true);
            }
            // On return, the identity still holds the last owner and version tried, which is why
            // callers restore their own.
            return isFieldUpdated;
        }

        /// <summary>
        /// Updates the variable in memory.
        /// </summary>
        /// <param name="updateVariableValue">The update variable value.</param>
        private bool UpdateVariableInMemory(UpdateVariableValue updateVariableValue)
        {
            bool isMemoryVariable = false;
            // Ids are compared without regard to case, using invariant upper-casing, and only the
            // first matching job variable is considered.
            foreach (JobVariable jobVariable in updateVariableValue.JobVariableCollection)
            {
                if (jobVariable.Id.ToUpper(CultureInfo.InvariantCulture) == updateVariableValue.SimpleVariable.Identity.Id.ToUpper(CultureInfo.InvariantCulture))
                {
                    isMemoryVariable = true;
                    VariableCompatibility variableCompatibility
                        = VariableValidator.AreVariablesCompatible(
                            new Variable { Identity = { Id = jobVariable.Id }, VariableType = jobVariable.VariableType, Value = jobVariable.Value }, updateVariableValue.SimpleVariable);

                    if (!variableCompatibility.VariableCompatible)
                    {
                        // Incompatible types raise a user exception instead of returning false.
                        throw ExceptionHandler.CreateUserException(ErrorCode.UpdatingVariableValues, null);
                    }
                    // A compatible update that is not allowed leaves the value unchanged but still
                    // returns true, which stops the caller's later fallbacks.
                    if (!variableCompatibility.AllowUpdateVariable)
                    {//if not updating it will not change anything.
                        break;
                    }
                    jobVariable.Value = updateVariableValue.SimpleVariable.Value;
                    // Marking the variable as modified flags the changed in-memory value for later
                    // handling.
                    jobVariable.ChangeStatus = JobVariableChangeControl.Modified;
                    break;
                }
            }
            return isMemoryVariable;
        }

        /// <summary>
        /// Internals the update XML variable.
        /// </summary>
        /// <param name="updateVariableValue">The update variable value.</param>
        /// <param name="variableInfo">The variable information.</param>
        private bool InternalUpdateXMLVariable(UpdateVariableValue updateVariableValue, RetrieveVariableValue variableInfo)
        {
            bool numberOfRowsUpdated = false;

            // The lookup reuses the caller's variable and job variable list, and it asks for the
            // value at the XML path without aborting on error.
            variableInfo.SimpleVariable = updateVariableValue.SimpleVariable;
            variableInfo.UseJobVariableList = true;
            variableInfo.JobVariableCollection = updateVariableValue.JobVariableCollection;
            variableInfo.ProcessSummary = updateVariableValue.ProcessSummary;
            variableInfo.ServerId = updateVariableValue.ServerId;
            variableInfo.GetXmlVariablePathValue = true;
            variableInfo.AbortOnError = false;

            VariableCategory varCate = VariableCategory.None;
            VariableSummary variableSummary = null;
            if (variableInfo.ProcessSummary != null)
            {
                // The lookup also reports, through varCate, whether the value came from process or
                // case scope, which decides the retry owner below.
                variableSummary = GetValueForVariable(variableInfo, ref varCate, DataFormat.None, variableInfo.ProcessSummary.Identity.Name, false, null, null);
            }
            else
            {
                variableSummary = GetValueForVariable(variableInfo, ref varCate, DataFormat.None, string.Empty, false, null, null);
            }


            if (variableSummary != null)
            {
                // When the new value is an XML variable, its contents are merged with the current
                // value found by the lookup.
                if (variableInfo.SimpleVariable.TypeOfValue == VariableType.XmlVariables)
                {
                    XmlVariable.UpdateXMLVariableContents(variableInfo.SimpleVariable, Convert.ToString(variableSummary.Value, CultureInfo.InvariantCulture));
                }
                // The write is stored as an XmlMemory variable, and rows of Entity or DataObject
                // type are excluded from matching.
                updateVariableValue.SimpleVariable.VariableType = VariableType.XmlMemory;
                VariableType[] forbiddenTypes = new VariableType[2];
                forbiddenTypes[0] = VariableType.Entity;
                forbiddenTypes[1] = VariableType.DataObject;

                numberOfRowsUpdated = InternalUpdateVariableValue(updateVariableValue, forbiddenTypes, false, 0, true);

                if (!numberOfRowsUpdated)
                {

                    if (varCate == VariableCategory.Process)
                    {
                        // A process-scoped variable is retried at server level with version 0.
                        updateVariableValue.SimpleVariable.Identity.OwnerId = updateVariableValue.ServerId;
                        updateVariableValue.SimpleVariable.Identity.Version = 0;

                        numberOfRowsUpdated = InternalUpdateVariableValue(updateVariableValue, forbiddenTypes, false, 0, true);
                    }

                    else if (varCate == VariableCategory.Case &&
                        updateVariableValue.ProcessSummary.AssociatedCase != null &&
                        !string.IsNullOrEmpty(updateVariableValue.ProcessSummary.AssociatedCase.CaseId))
                    {
                        // A case-scoped variable is retried under the associated case's id and
                        // version.
                        updateVariableValue.SimpleVariable.Identity.OwnerId = updateVariableValue.ProcessSummary.AssociatedCase.CaseId;
                        updateVariableValue.SimpleVariable.Identity.Version = updateVariableValue.ProcessSummary.AssociatedCase.Version;

                        numberOfRowsUpdated = InternalUpdateVariableValue(updateVariableValue, forbiddenTypes, false, 0, true);
                    }
                }
            }
            return numberOfRowsUpdated;
        }

        /// <summary>
        /// Updates the XML expression source variable.
        /// </summary>
        /// <param name="xmlExpressionNewValue">The XML expression new value.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="variableInfo">The variable information.</param>
        private bool UpdateXmlExpressionSourceVariable(object xmlExpressionNewValue,
            ProcessIdentity processIdentity,
            RetrieveVariableValue variableInfo)
        {
            // When no expression is cached in variableInfo, it is loaded by the variable's id.
            if (variableInfo.XmlExpressionVariable == null)
            {
                variableInfo.XmlExpressionVariable = new XmlExpressionVariable();
                variableInfo.XmlExpressionVariable.Identity.Id = variableInfo.SimpleVariable.Identity.Id;
                InternalGetXmlExpressionVariable(variableInfo, false);
            }
            variableInfo.XmlExpressionVariable.Value = xmlExpressionNewValue;
            // The expression takes the variable's current owner and version, so the source update
            // runs under the owner the caller just restored.
            variableInfo.XmlExpressionVariable.Identity.OwnerId = variableInfo.SimpleVariable.Identity.OwnerId;
            variableInfo.XmlExpressionVariable.Identity.Version = variableInfo.SimpleVariable.Identity.Version;
            // Success means the evaluation returned a non-null result.
            return variableInfo.XmlExpressionVariable.EvaluateAndUpdateSourceVariable(false, null, processIdentity) != null;
        }

        /// <summary>
        /// Internals the update json expression source variable.
        /// </summary>
        /// <param name="updateVariableValue">The update variable value.</param>
        /// <param name="variableInfo">The variable information.</param>
        private bool InternalUpdateJsonExpressionSourceVariable(UpdateVariableValue updateVariableValue, RetrieveVariableValue variableInfo)
        {
            bool numberOfRowsUpdated = false;
            // Without a process summary that has an id, nothing is tried and false is returned.
            if (updateVariableValue.ProcessSummary != null && !string.IsNullOrEmpty(updateVariableValue.ProcessSummary.Identity.Id))
            {//At this point we are not worry about the case owner.  The job Owner ID should be sufficient.   
                // A new lookup variable is built so the caller's variable is not changed by the
                // two lookups below.
                variableInfo.SimpleVariable = new Variable();
                variableInfo.SimpleVariable.Identity.Id = updateVariableValue.SimpleVariable.Identity.Id;
                variableInfo.SimpleVariable.Identity.OwnerId = updateVariableValue.SimpleVariable.Identity.OwnerId;
                variableInfo.SimpleVariable.Identity.Version = updateVariableValue.SimpleVariable.Identity.Version;
                variableInfo.ProcessSummary = updateVariableValue.ProcessSummary;
                variableInfo.AbortOnError = false;
                // The lookup scope uses the configured server id rather than the one on the
                // request.
                variableInfo.ServerId = GlobalSettings.ServerId;
                // The expression is read without evaluating it, so its definition, including its
                // source variable, can be used.
                variableInfo.EvaluateJsonExpression = false;
                VariableCategory varCate = VariableCategory.None;
                String processName = updateVariableValue.ProcessSummary.Identity.Name;
                VariableSummary variableSummary = GetValueForVariable(variableInfo, ref varCate, DataFormat.Xml, processName, true, null, null);
                if (variableSummary != null && variableSummary.VariableType == VariableType.JsonExpression)
                {
                    JsonExpressionVariableValue jsonExpression = variableSummary.Value as JsonExpressionVariableValue;
                    // The second lookup reads the variable that the JSON expression points to,
                    // with data-object JSON retrieval turned off.
                    variableInfo.SimpleVariable.Identity.Id = jsonExpression.JsonExpression.SourceVariable.Id;
                    variableInfo.RetrieveDataObjectJsonValue = false;
                    VariableSummary variableValue = GetValueForVariable(variableInfo, ref varCate, DataFormat.Xml, processName, true, null, null);
                    if (variableValue != null)
                    {
                        // The source value is converted to XML text, which the non-case branch
                        // below uses as input.
                        string xmlContent = (string)VariableConverter.ConvertVariableValue(variableValue.Value, VariableType.XmlVariables, processName, variableValue.Identity.DisplayName);
                        UpdateVariableValue updateVariableForJson = new UpdateVariableValue();
                        updateVariableForJson.SimpleVariable = new Variable();
                        if (variableValue.VariableType == VariableType.CaseData)
                        {
                            DataObjectProcessor dataObjectProcessor = new DataObjectProcessor();
                            // For case-data sources, the new value is built from the case data
                            // object, not from the XML text.
                            updateVariableForJson.SimpleVariable.Value = dataObjectProcessor.GetJsonExpressionSourceVariableValue(jsonExpression, variableValue.Value, updateVariableValue.SimpleVariable.Value);
                        }
                        else
                        {
                            updateVariableForJson.SimpleVariable.Value = Core.JsonExpression.JsonExpressionEvaluator.EvaluateUpdateJsonVariable(jsonExpression, xmlContent, updateVariableValue.SimpleVariable.Value);
                        }
                        // The rebuilt value is written to the source variable under the lookup's
                        // owner, and its version is not set.
                        updateVariableForJson.SimpleVariable.Identity.Id = jsonExpression.JsonExpression.SourceVariable.Id;
                        updateVariableForJson.SimpleVariable.Identity.OwnerId = variableInfo.SimpleVariable.Identity.OwnerId;
                        updateVariableForJson.SimpleVariable.VariableType = variableValue.VariableType;

                        // Entity rows are excluded from the write.
                        VariableType[] forbiddenTypes = new VariableType[1];
                        forbiddenTypes[0] = VariableType.Entity;

                        numberOfRowsUpdated = InternalUpdateVariableValue(updateVariableForJson, forbiddenTypes, false, 0, true);
                    }
                }
            }
            return numberOfRowsUpdated;
        }
    }
}

/*
 * Serves the server's web operations for entity instances and definitions, loops over complex
 * variable arrays, RESTful web service calls, time categories, lookups, currency codes and
 * installed cultures. Most operations first validate the session through SessionValidator, and
 * some of them also demand Execute or Administer permission on the admin ACL. They then hand the
 * work to a new ServerReader or ServerWriter and turn any exception into a fault or a user
 * exception through ExceptionHandler. Writes to entity instances go through
 * ServerWriter.InternalUpdateEntityInstance and are followed by an audit event from
 * ProcessEntityEvent. Loop execution sorts its input into jagged, one-dimensional and
 * two-dimensional arrays before handing it to the array processors.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Integration;
using DalsaTix.Core.Model.BusinessCalendars;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.CurrencyCodes;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.RestfulWebService;
using DalsaTix.Core.Server;
using DalsaTix.Core.Users;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace DalsaTix.Core.Services
{
    using RestfulWebService = DalsaTix.Core.Model.References.WebServices.RestfulWebService;
    using Exception = System.Exception;
    /// <summary>
    /// Web service that handles communication between the external systems and the SmartProcessPlatform
    /// </summary>
    public partial class ServerService : DefaultServiceBehavior, IServerService
    {
        #region IServer Members
        /// <summary>
        /// Gets the entity instance for the given instance identity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityInstanceIdentity">The entity instance identity.</param>
        /// <returns>SPPEntityInstance</returns>
        public SPPEntityInstance GetEntityInstanceNotExecuteDASActions(string sessionId, SPPEntityInstanceIdentity entityInstanceIdentity)
        {
            // The session check and the read share one try block, so a failed validation also
            // leaves as a fault built by ProcessExceptionAsFault rather than as the validator's
            // own exception.
            try
            {
                SessionValidator.Validate(ref sessionId);

                return new ServerReader().GetEntityInstance(entityInstanceIdentity, DataFormat.Json, null);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Updates the entity instance.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityAttributes">attributes collection.</param>
        /// <param name="entityIdentity">The entity id.</param>
        /// <param name="entityInstanceIdentity">The instance id.</param>
        /// <returns>new instance identity</returns>
        public SPPEntityInstanceIdentity UpdateEntityInstance1(string sessionId, EntityFieldMappingCollection entityAttributes, EntityIdentity entityIdentity, SPPEntityInstanceIdentity entityInstanceIdentity)
        {
            // These checks sit outside the try block, so a null argument escapes as whatever
            // ArgumentValidator throws and is not rewrapped as SPP_E_UPDATING_ENTITY_INSTANCE.
            ArgumentValidator.ValidateForNotNull("entityAttributes", entityAttributes);
            ArgumentValidator.ValidateForNotNull("entityIdentity", entityIdentity);
            ArgumentValidator.ValidateForNotNull("entityInstanceIdentity", entityInstanceIdentity);

            try
            {
                // Get Session
                ResourceIdentity user = SessionValidator.Validate(ref sessionId);

                // A fresh instance is built from the entity definition rather than loaded from
                // storage. Only the caller's identity id is copied in later, and the result is
                // written with overwrite set to true.
                SPPEntityInstance entityInstance = new SPPEntityInstance();

                // Get EntityDefinition               
                SPPEntityDefinitionIdentity sppEntityDefinitionID = new SPPEntityDefinitionIdentity();
                sppEntityDefinitionID.ID = entityIdentity.Id;
                ServerReader serverReader = new ServerReader();
                SPPEntityDefinition definition = serverReader.GetEntityDefinition(sppEntityDefinitionID, DataFormat.Json, null);
                // Running count of key fields found so far. It starts at 1 so that the first key
                // field met lands in KeyField1.
                int keyFieldCount = 1;

                // A definition without Entity data is reported as
                // SPP_E_ENTITY_DEFINITION_NOT_FOUND, although the catch at the end rewraps that
                // error as an updating error.
                if (definition.Entity != null)
                {
                    entityInstance.EntityDefinitionIdentity = definition.Identity;
                    entityInstance.DefinitionEntity = definition.Entity;
                    // Entity and DefinitionEntity refer to the same object taken from the
                    // definition, so the field values set below change that definition's field
                    // objects in memory.
                    entityInstance.Entity = definition.Entity;

                    // The outer loop walks the definition's fields in their defined order, and the
                    // inner loop looks for the caller's attribute with the same field id.
                    // Attributes whose ids are not in the definition are ignored. Fields that have
                    // no attribute keep whatever value the definition already holds.
                    foreach (ProcessDataFieldEntity field in entityInstance.Entity.DataFieldsEntity.Fields)
                    {
                        foreach (EntityFieldMapping fieldValue in entityAttributes)
                        {
                            // On the first matching attribute the value is converted to the
                            // field's data type and assigned. The break at the end of this block
                            // then leaves the inner loop, so a duplicate id later in the
                            // collection is never applied.
                            if (field.Field.ID == fieldValue.Id)
                            {
                                object entityFieldVal = null;
                                entityFieldVal = serverReader.EnsureDataTypeCompatibility(field.Field, fieldValue.Value);

                                // A dropdown value must equal the ValueMember of some choice item
                                // when both are compared as strings. For example, a converted
                                // value 3 matches a choice whose ValueMember is 3 or "3". Every
                                // item is compared, and no match raises
                                // SPP_E_OPTION_ITEM_NOT_IN_DROPDOWN_LIST with the field name, type
                                // and value.
                                if (field.Field.Type == ProcessDataType.Dropdownlist)
                                {
                                    bool found = false;
                                    foreach (ChoiceDataSourceEntity item in field.Field.ChoiceItemsSource)
                                    {
                                        if (item.ValueMember.ToString() == entityFieldVal.ToString())
                                        {
                                            field.Field.Value = entityFieldVal;
                                            found = true;
                                        }
                                    }
                                    if (!found)
                                    {
                                        throw ExceptionHandler.CreateUserException(ErrorCode.SPP_E_OPTION_ITEM_NOT_IN_DROPDOWN_LIST, null, field.Field.Name, field.Field.Type.ToString(), entityFieldVal.ToString());
                                    }
                                }
                                else
                                {
                                    field.Field.Value = entityFieldVal;
                                }

                                // The count follows definition field order, not request order. If
                                // the definition's key fields are A then B and the request lists B
                                // before A, A still becomes KeyField1 and B becomes KeyField2. A
                                // fourth key field matches no case and is not stored, though the
                                // count still rises.
                                if (field.Field.Constraints.IsKeyField) // Cannot set KeyField2/3 early in switch as request may include key items in wrong order
                                {
                                    switch (keyFieldCount) // So we use a running count instead to set the field in correct order
                                    {
                                        case 1:
                                            entityInstance.KeyField1 = entityFieldVal.ToString();
                                            break;
                                        case 2:
                                            entityInstance.KeyField2 = entityFieldVal.ToString();
                                            break;
                                        case 3:
                                            entityInstance.KeyField3 = entityFieldVal.ToString();
                                            break;
                                    }
                                    keyFieldCount += 1;
                                }
                                break;
                            }
                        }
                    }
                    // The stored identity takes only the caller's Id, and the identity returned to
                    // the caller is this new object, not the one passed in.
                    entityInstance.Identity = new SPPEntityInstanceIdentity();
                    entityInstance.Identity.Id = entityInstanceIdentity.Id;
                    entityInstance.LastModifiedUser = user;
                    // The internal update performs the write and the audit event without checking
                    // the session again, because the session was already validated at the start of
                    // this method.
                    InternalUpdateEntityInstance(sessionId, entityInstance, true, DataFormat.Json);
                    return entityInstance.Identity;
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SPP_E_ENTITY_DEFINITION_NOT_FOUND);
                }
            }
            catch (Exception ex)
            {
                // Every failure inside the try is rewrapped here with
                // SPP_E_UPDATING_ENTITY_INSTANCE and the caught exception passed along. That
                // includes the definition-not-found and dropdown user exceptions raised above.
                throw ExceptionHandler.CreateUserException(ErrorCode.SPP_E_UPDATING_ENTITY_INSTANCE, ex);
            }
        }

        /// <summary>
        /// Updates the entity instance.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityInstance">The entity instance.</param>
        /// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
        /// <param name="dataFormat">data response format</param>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "Need method to allow build to succeed")]
        public void UpdateEntityInstance(string sessionId, SPPEntityInstance entityInstance, bool overwrite, DataFormat dataFormat)
        {
            // Uses the same writer call as InternalUpdateEntityInstance, but validates the session
            // first and returns nothing. The audit event is recorded only after the writer
            // returns, so a write that throws produces no audit event.
            try
            {
                // Get Session
                SessionValidator.Validate(ref sessionId);

                ServerWriter serverWriter = new ServerWriter();
                serverWriter.InternalUpdateEntityInstance(entityInstance, overwrite, dataFormat);

                //Update the audit log
                ProcessEntityEvent(sessionId, entityInstance, AuditLogChangeType.ModifyInstance, dataFormat);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Updates the entity instance.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityInstance">The entity instance.</param>
        /// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
        /// <param name="dataFormat">data response format</param>
        public SPPEntityInstance InternalUpdateEntityInstance(string sessionId, SPPEntityInstance entityInstance, bool overwrite, DataFormat dataFormat)
        {
            // Holds the writer's result. This method does not validate the session, so callers
            // must do that first, as UpdateEntityInstance1 does.
            SPPEntityInstance instance = null;
            try
            {
                ServerWriter serverWriter = new ServerWriter();
                // The audit event below receives the instance the caller passed, not the object
                // the writer returned.
                instance = serverWriter.InternalUpdateEntityInstance(entityInstance, overwrite, dataFormat);

                //Update the audit log
                ProcessEntityEvent(sessionId, entityInstance, AuditLogChangeType.ModifyInstance, dataFormat);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return instance;
        }

        /// <summary>
        /// Calculates the loop iterations
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="complexVariableValue">The complex variable value Array</param>
        /// <param name="numberOfColumns">The number of columns.</param>
        /// <param name="startIndex">The start index.</param>
        /// <param name="varMembers">The variable mappings.</param>
        /// <returns>LoopOutputs</returns>
        public LoopOutput ExecuteLoop(string sessionId, object complexVariableValue, int numberOfColumns, int startIndex, ComplexVarColumnMappingCollection varMembers)
        {
            // Checked outside the try, so a null mapping collection is not converted into
            // SPP_E_EXECUTING_LOOP.
            ArgumentValidator.ValidateForNotNull("varMembers", varMembers);
            LoopOutput outputs = new LoopOutput();

            try
            {
                // Running a loop requires Execute permission on the admin ACL, in addition to a
                // valid session.
                SessionValidator.Validate(ref sessionId, false, AclType.Admin, PermissionType.Execute);

                if (complexVariableValue != null)
                {
                    // The type tests run in this order because, through array covariance, a jagged
                    // object[][] is also an object[]. Testing object[] first would send jagged
                    // input to the one-dimensional processor.
                    if (complexVariableValue is object[][]) // Jagged array
                    {
                        object[][] inputArray = (object[][])complexVariableValue;
                        // An empty outer array produces no iterations. The output only carries the
                        // unchanged start index, and unlike the null case below, no column
                        // mappings are touched.
                        if (inputArray.GetLength(0) > 0)
                        {
                            // convert it first to a 2dimentional array before processing this is to address the TW-34054
                            // Serialization of a 2dimentional arrays converts it to jagged array in C#
                            object[,] newInputArray = DalsaTix.Core.Model.Variables.VariableConverter.ConvertJaggedArrayTo2DArray(inputArray);
                            outputs = ProcessTwoDimentionArray(newInputArray, startIndex, varMembers);
                        }
                        else
                        {
                            // set updated index
                            outputs.UpdatedIndex = startIndex;
                        }
                    }
                    else if (complexVariableValue is object[]) // 1-dim array 
                    {
                        outputs = ProcessOneDimentionArray((object[])complexVariableValue, startIndex, varMembers);
                    }
                    else // 2-dim array 
                    {
                        // Any value that is neither jagged nor one-dimensional is cast to a
                        // two-dimensional array. Another type, such as a plain string, makes the
                        // cast throw, and the catch reports that as SPP_E_EXECUTING_LOOP.
                        object[,] inputArray = (object[,])complexVariableValue;
                        outputs = ProcessTwoDimentionArray(inputArray, startIndex, varMembers);
                    }
                }
                else
                {
                    // With a null value the index stays at startIndex, and the mappings are still
                    // passed to UpdateColumnMappingsWithDoNotUpdateValue before returning.
                    outputs.UpdatedIndex = startIndex;
                    UpdateColumnMappingsWithDoNotUpdateValue(startIndex, varMembers, outputs, false);
                }
            }
            catch (Exception e)
            {
                // Only the message of the caught error is kept in the user exception. The
                // exception object itself is not passed along, because null goes in its place.
                throw ExceptionHandler.CreateUserException(ErrorCode.SPP_E_EXECUTING_LOOP, null, e.Message);
            }
            return outputs;
        }

        /// <summary>
        /// Calculates the loop iterations
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="loopInput">The LoopInput.</param>
        /// <returns></returns>
        public LoopOutput ExecuteLoop2(string sessionId, LoopInput loopInput)
        {
            // Fetches the folder's Documents field from the capture document service and loops
            // over its value. Session validation happens inside ExecuteLoop, after the capture
            // service has already been called with the same session id.
            ArgumentValidator.ValidateForNotNull("loopInput", loopInput);
            LoopOutput outputs = new LoopOutput();
            try
            {
                // This empty value is replaced by the service result before it is used.
                FolderFieldValue fieldElements = new FolderFieldValue();
                CaptureDocumentProcessor processor = new CaptureDocumentProcessor();
                CaptureObject captureObj = new CaptureObject() { FolderId = loopInput.FolderId };
                RuntimeFieldIdentity runtimeFieldIdentity = new RuntimeFieldIdentity() { Name = "Documents" };
                // The using block disposes the channel factory only after ExecuteLoop has
                // returned, so the loop runs while the factory is still open.
                using (Core.Model.Factories.CoreServiceChannelFactory<ICaptureDocumentService> captureDocService = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    fieldElements = captureDocService.CreateChannel().GetFolderFieldValue(sessionId, new ReportingData(), captureObj, runtimeFieldIdentity, (ResourceIdentity)null);
                    // Errors from ExecuteLoop already carry SPP_E_EXECUTING_LOOP. The catch below
                    // wraps them once more with the same code and their message.
                    outputs = ExecuteLoop(sessionId, fieldElements.Value, loopInput.NumberOfColumns, loopInput.StartIndex, loopInput.VariableMappings);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.SPP_E_EXECUTING_LOOP, null, e.Message);
            }
            return outputs;
        }

        /// <summary>
        /// Executes the rest service methods.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="restfulWebService">The restful web service.</param>
        /// <param name="restfulWebServiceInputs">The restful web service inputs.</param>
        /// <param name="expressionVariables">The expression variables.</param>
        /// <returns>RestfulWebServiceOutput</returns>
        public RestfulWebServiceOutput ExecuteRestfulWebService(string sessionId, RestfulWebService restfulWebService, RestfulWebServiceInputCollection restfulWebServiceInputs, RestfulServiceExpressionCollection expressionVariables)
        {
            try
            {
                // Validation and execution share one try, so errors raised by the RESTful call
                // itself also come back as faults.
                SessionValidator.Validate(ref sessionId);

                RestfulWebServiceExecutor restfulWebServiceExecutor = new RestfulWebServiceExecutor();
                return restfulWebServiceExecutor.ExecuteMethod(restfulWebService, restfulWebServiceInputs, expressionVariables);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        /// <summary>
        /// Executes the rest service methods.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="restfulServiceInput">The restful web service data toexecute.</param>
        /// <returns>RestfulWebServiceOutputData</returns>
        public RestfulWebServiceOutputData ExecuteRestfulWebService2(string sessionId, RestfulServiceInputData restfulServiceInput)
        {
            try
            {
                // Takes the whole request as one RestfulServiceInputData and calls
                // ExecuteRestfulServiceMethod instead of ExecuteMethod. Otherwise the flow matches
                // ExecuteRestfulWebService.
                SessionValidator.Validate(ref sessionId);

                RestfulWebServiceExecutor restfulWebServiceExecutor = new RestfulWebServiceExecutor();
                return restfulWebServiceExecutor.ExecuteRestfulServiceMethod(restfulServiceInput);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes the time category.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="timeCategory">The time category to delete.</param>
        public void DeleteTimeCategory(string sessionId, TimeCategoryEntity timeCategory)
        {
            // Deleting requires Administer permission on the admin ACL, while the time category
            // reads below only need a valid session.
            ServerWriter serverWriter = new ServerWriter();
            try
            {
                // Get Session
                SessionValidator.Validate(ref sessionId, false, AclType.Admin, PermissionType.Administer);
                serverWriter.DeleteTimeCategory(timeCategory);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the time category.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="timeCategoryEntity">The TimeCategoryEntity.</param>
        /// <returns> The TimeCategory.</returns>
        public TimeCategory GetTimeCategory(string sessionId, TimeCategoryEntity timeCategoryEntity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);

                return new ServerReader().GetTimeCategory(timeCategoryEntity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Updates the time category.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="timeCategory">The time category.</param>
        /// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
        public void UpdateTimeCategory(string sessionId, TimeCategory timeCategory, bool overwrite)
        {
            ArgumentValidator.ValidateForNotNull("timeCategory", timeCategory);
            try
            {
                // Get Session
                ResourceIdentity user = SessionValidator.Validate(ref sessionId, false, AclType.Admin, PermissionType.Administer);
                // A LastModifiedUser supplied by the caller is kept. Only an empty one is filled
                // with the id of the session's user.
                if (string.IsNullOrEmpty(timeCategory.LastModifiedUser))
                {
                    timeCategory.LastModifiedUser = user.Id;
                }
                new ServerWriter().UpdateTimeCategory(timeCategory, overwrite);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        /// <summary>
        /// Gets Collection of time categories.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns> A TimeCategoryCollection.</returns>
        public TimeCategoryCollection GetTimeCategories(string sessionId)
        {
            // The initial empty collection is replaced by the reader's result whenever no
            // exception occurs.
            TimeCategoryCollection categories = new TimeCategoryCollection();
            try
            {
                SessionValidator.Validate(ref sessionId);
                categories = new ServerReader().GetTimeCategories();
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return categories;
        }

        /// <summary>
        /// Adds a time category.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="timeCategory">The time category.</param>
        /// <returns> A TimeCategory.</returns>
        public TimeCategory AddTimeCategory(string sessionId, TimeCategory timeCategory)
        {
            // Both checks are outside the try, so a null category or an empty name is not turned
            // into a fault by ExceptionHandler.
            ArgumentValidator.ValidateForNotNull("timeCategory", timeCategory);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("timeCategoryName", timeCategory.Name);
            try
            {
                // Get Session
                ResourceIdentity user = SessionValidator.Validate(ref sessionId, false, AclType.Admin, PermissionType.Administer);
                if (string.IsNullOrEmpty(timeCategory.LastModifiedUser))
                {
                    timeCategory.LastModifiedUser = user.Id;
                }
                // DebitOrCredit must be 0 or 1. For example, 2 or -1 raises
                // SPP_E_TIME_CATEGORY_DEBITORCREDIT, which the catch then turns into a fault.
                if (timeCategory.DebitOrCredit < 0 || timeCategory.DebitOrCredit > 1)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SPP_E_TIME_CATEGORY_DEBITORCREDIT);
                }

                // The writer's returned category replaces the argument, so the caller receives
                // what the writer produced rather than the object it sent.
                timeCategory = new ServerWriter().AddTimeCategory(timeCategory);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return timeCategory;
        }

        /// <summary>
        /// Gets Collection of entity instances.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityInstancesIdentity"> The entity instances identity collection.</param>
        /// <param name="dataFormat">Sets response format</param>
        /// <returns> A SPPEntityInstanceCollection.</returns>
        public SPPEntityInstanceCollection GetEntityInstances(string sessionId, SPPEntityInstancesIdentity entityInstancesIdentity, DataFormat dataFormat)
        {
            // A null identity set is rejected before the session check and outside the try.
            ArgumentValidator.ValidateForNotNull("entityInstancesIdentity", entityInstancesIdentity);

            SPPEntityInstanceCollection instances = new SPPEntityInstanceCollection();
            try
            {
                SessionValidator.Validate(ref sessionId);
                instances = new ServerReader().GetEntityInstances(entityInstancesIdentity, dataFormat);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return instances;
        }

        /// <summary>
        /// Deletes the entity instance.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityInstanceIdentity">The entity instance identity.</param>
        public void DeleteEntityInstance(string sessionId, SPPEntityInstanceIdentity entityInstanceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("entityInstanceIdentity", entityInstanceIdentity);

            try
            {
                SessionValidator.Validate(ref sessionId);

                // The instance is read before it is deleted so that the audit event below still
                // has its data. If the read fails, nothing is deleted.
                SPPEntityInstance entityInstance = new ServerReader().GetEntityInstance(entityInstanceIdentity, DataFormat.Json, null);
                new ServerWriter().DeleteEntityInstance(entityInstanceIdentity);

                //Update the audit log
                ProcessEntityEvent(sessionId, entityInstance, AuditLogChangeType.DeleteInstance, DataFormat.Json);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the resource entity definition.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns> A SPPEntityDefinition.</returns>
        public SPPEntityDefinition GetResourceEntityDefinition(string sessionId)
        {
            SPPEntityDefinition entityDefinition = new SPPEntityDefinition();
            try
            {
                SessionValidator.Validate(ref sessionId);
                // Needs only a valid session. The empty definition created above is replaced by
                // the reader's result on success.
                entityDefinition = new ServerReader().GetResourceEntityDef();
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return entityDefinition;
        }

        /// <summary>
        /// Updates a lookup
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="lookup"> The lookup to be created.</param>
        /// <param name="overwrite">Whether to overwrite the lookup or not.</param>
        public void UpdateLookup(string sessionId, DalsaTix.Core.Model.Lookups.Lookup lookup, bool overwrite)
        {
            try
            {
                // Here validation runs inside the try and before the session check, so a missing
                // lookup, identity, id, category or name is reported as a fault like any other
                // error. Each parent is checked before its child is read.
                ArgumentValidator.ValidateForNotNull("lookup", lookup);
                ArgumentValidator.ValidateForNotNull("LookupIdentity", lookup.Identity);
                ArgumentValidator.ValidateForNotNull("Lookup Id", lookup.Identity.Id);
                ArgumentValidator.ValidateForNotNull("Category", lookup.CategoryIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Category Id", lookup.CategoryIdentity.Id);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Lookup Name", lookup.Identity.Name);

                // The validated user is handed to the writer as a separate argument instead of
                // being stored on the lookup.
                ResourceIdentity user = SessionValidator.Validate(ref sessionId, false, AclType.Admin, PermissionType.Administer);

                new ServerWriter().UpdateLookup(lookup, user, overwrite);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Updates a currency code
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="currencyCode"> The currency code to be created.</param>
        /// <param name="overwrite">True to overwrite the object.</param>
        public void UpdateCurrencyCode(string sessionId, CurrencyCode currencyCode, bool overwrite)
        {
            try
            {
                // Symbol, code and name must all be non-empty. These checks run inside the try, so
                // their failures also leave as faults.
                ArgumentValidator.ValidateForNotNull("currencyCode", currencyCode);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("CurrencyCode Symbol", currencyCode.Symbol);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("CurrencyCode Code", currencyCode.Code);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("CurrencyCode Name", currencyCode.Name);
               
                ResourceIdentity user = SessionValidator.Validate(ref sessionId, false, AclType.Admin, PermissionType.Administer);

                new ServerWriter().UpdateCurrencyCode(currencyCode, user, overwrite);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Updates a entity Definition.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityDefinition"> The entity definition.</param>
        /// <param name="overwrite">Whether to overwrite the entitydefinition or not.</param>
        /// <param name="isImport">is the call an import package call if so we don't need to check for key fields</param>
        public void UpdateEntityDefinition(string sessionId, SPPEntityDefinition entityDefinition, bool overwrite, bool isImport)
        {
            try
            {
                // Each parent object is checked before its child is read, so a null at any depth
                // is reported by name rather than as a null reference. The name "Entity Fields" is
                // used for both the field container and its list.
                ArgumentValidator.ValidateForNotNull("entityDefinition", entityDefinition);
                ArgumentValidator.ValidateForNotNull("entityDefinitionIdentity", entityDefinition.Identity);
                ArgumentValidator.ValidateForNotNull("EntityDefinition Id", entityDefinition.Identity.ID);
                ArgumentValidator.ValidateForNotNull("entityDefinition", entityDefinition.Category);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Category Id", entityDefinition.Category.Id);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("EntityDefinition Name", entityDefinition.Identity.Name);
                ArgumentValidator.ValidateForNotNull("Entity Data", entityDefinition.Entity);
                ArgumentValidator.ValidateForNotNull("Entity Fields", entityDefinition.Entity.DataFieldsEntity);
                ArgumentValidator.ValidateForNotNull("Entity Fields", entityDefinition.Entity.DataFieldsEntity.Fields);

                ResourceIdentity user = SessionValidator.Validate(ref sessionId, false, AclType.Admin, PermissionType.Administer);

                // A definition needs at least one field and at least one key field. Here the test
                // applies to every call, imports included, and isImport is only passed on to the
                // writer.
                if (entityDefinition.Entity.DataFieldsEntity.Fields.Count == 0  || (!entityDefinition.Entity.IsKeyFieldSpecified()))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SPP_E_ENTITY_DEFINITION_MUST_CONTAIN_KEY_FIELD);
                }

                // Entity event processing runs before the write, so it still happens if the writer
                // then fails.
                DoEntityEventProcessing(sessionId, entityDefinition);

                new ServerWriter().UpdateEntityDefinition(entityDefinition, user, overwrite, DataFormat.Json, isImport);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Checks if a lookup is used in an entity definition.
        /// </summary>
        /// <param name="lookupIdentity"> The lookup to be checked.</param>
        /// <returns> returns true/false</returns>
        public bool IsLookupInUse(LookupIdentity lookupIdentity)
        {
            // Starts false and becomes true on the first field that refers to the lookup. The
            // breaks below then leave each loop level in turn.
            bool isLookupInUse = false;

            try
            {
                ArgumentValidator.ValidateForNotNull("lookupIdentity", lookupIdentity);

                ServerReader serverReader = new ServerReader();
                SPPEntityDefinitionsIdentity entityDefinitionsIdentity = new SPPEntityDefinitionsIdentity();
                // The flag is set because the scan below reads the fields in each definition's
                // Entity.
                entityDefinitionsIdentity.RetrieveEntityData = true;

                SPPEntityDefinitionCollection entityDefinitionCollection = serverReader.GetEntityDefinitions(entityDefinitionsIdentity, DataFormat.Json);
                if (entityDefinitionCollection != null)
                {
                    if (entityDefinitionCollection.Count > 0)
                    {
                        foreach (SPPEntityDefinition entityDefinition in entityDefinitionCollection)
                        {
                            foreach (ProcessDataFieldEntity tempEntity in entityDefinition.Entity.DataFieldsEntity.Fields)
                            {
                                // A field refers to the lookup in one of two ways. Either it is
                                // itself a static data list with that id, or it is a StaticList
                                // field with an entry in its List that has the same id.
                                if (tempEntity.Field.IsStaticDataList && tempEntity.Field.StaticListId == lookupIdentity.Id)
                                {
                                    isLookupInUse = true;
                                    break;
                                }
                                if (tempEntity.Field.Type == ProcessDataType.StaticList)
                                {
                                    if (tempEntity.List != null)
                                    {
                                        if (tempEntity.List.Count > 0)
                                        {
                                            foreach (DataFieldEntity dataField in tempEntity.List)
                                            {
                                                if (dataField.IsStaticDataList && dataField.StaticListId == lookupIdentity.Id)
                                                {
                                                    isLookupInUse = true;
                                                    break;
                                                }
                                            }
                                            // This break and the one after the field loop carry a
                                            // match found in the inner list out through the field
                                            // loop and the definition loop.
                                            if (isLookupInUse)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            if (isLookupInUse)
                            {
                                break;
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return isLookupInUse;
        }

        /// <summary>
        /// Gets Collection of installed cultures.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns> A CultureCollection.</returns>
        public CultureCollection GetCultures(string sessionId)
        {
            CultureCollection cultureCollection = new CultureCollection();
            List<Culture> sortList;
            try
            {
                SessionValidator.Validate(ref sessionId);

                CultureInfo[] cultures = CultureInfo.GetCultures(CultureTypes.InstalledWin32Cultures);
                foreach (CultureInfo culture in cultures)
                {
                    // Cultures with an empty Name are skipped. Each one kept is listed by its Name
                    // and its English name.
                    if (!string.IsNullOrEmpty(culture.Name))
                    {
                        Culture cultureInfo = new Culture();
                        cultureInfo.Name = culture.Name;
                        cultureInfo.DisplayName = culture.EnglishName;
                        cultureCollection.Add(cultureInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            // Sorting happens after the try and orders by English display name with the default
            // string comparison. The collection is cleared and refilled, so the same object is
            // returned in sorted order.
            var sorting = from Culture culture in cultureCollection.ToList() orderby culture.DisplayName select culture;
            sortList = (sorting.ToList<Culture>());
            cultureCollection.Clear();
            cultureCollection.AddRange(sortList);

            return cultureCollection;
        }

        #endregion IServer Members

    }
}

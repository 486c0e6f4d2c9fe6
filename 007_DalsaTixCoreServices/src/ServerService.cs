/*
 * Implements server-side service operations for lookups, currency codes, entity definitions,
 * entity instances and user sessions. Most operations share the same flow: check the arguments,
 * validate the session through SessionValidator (some with a required ACL permission), then pass
 * the request to a new ServerReader for reads or a new ServerWriter for writes. Any exception
 * caught inside an operation's try is rethrown as a fault through
 * ExceptionHandler.ProcessExceptionAsFault. Some argument checks run before the try, so what they
 * throw skips that conversion. The attribute and instance helpers reuse the public operations, so
 * one request can pass through session validation and fault conversion more than once.
 */
#define CODE_ANALYSIS
#pragma warning disable
using System;
using System.Data.SqlClient;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Categories;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.CurrencyCodes;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Server;
using DalsaTix.Core.Users;
using DalsaTix.Core.Model.Audit;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Users;
using System.ServiceModel;
using System.Collections.Generic;
using System.Globalization;
using DalsaTix.Common.ErrorHandling;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    public partial class ServerService : DalsaTix.Common.CustomAttributes.DefaultServiceBehavior, IServerService
#pragma warning restore
    {
        #region IAgent Interface Implementation
#pragma warning disable CA1502 // This method needs refactoring but presently, it is not possible. Hence suppressing it.
        /// <summary>
        /// Decides whether an entity definition given as XML may be imported. It returns true when
        /// no definition with that ID exists, or when one exists, overwrite is set and the existing
        /// definition has no instances. If instances exist, every existing key field must appear in
        /// the input with the same key flag, uniqueness and type, and no field may become newly
        /// required. Any failure, including a bad session or unreadable XML, is rethrown as a
        /// fault.
        /// </summary>
        public bool CanImportEntityDefinition(string sessionId, string entityDefinitionXml, bool overwrite)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);

                // Cast to SPPEntityDefinition; XML that converts to another type raises an
                // InvalidCastException, which the catch turns into a fault.
                var inputEntity = (SPPEntityDefinition)XmlConverter.ConvertFromXml(entityDefinitionXml, typeof(SPPEntityDefinition));
                // Only the ID is taken from the input identity; RetrieveEntityData asks for the
                // field data that the comparison below needs.
                var entityIdentity = new SPPEntityDefinitionIdentity { ID = inputEntity.Identity.ID, RetrieveEntityData = true };
                // Calls this service's own GetEntityDefinition, so the session is used again for
                // the lookup.
                var existingEntity = GetEntityDefinition(sessionId, entityIdentity, DataFormat.Unknown, null);
                // A result with an empty identity ID counts as no existing definition, so the
                // method falls through to the final return true.
                if (existingEntity != null && !string.IsNullOrEmpty(existingEntity.Identity.ID))
                {
                    if (!overwrite)
                    {
                        return false;
                    }
                    // HasInstances is nullable; calling Value on a null raises an
                    // InvalidOperationException, which the catch converts like any other failure.
                    if (!existingEntity.HasInstances.Value)
                    {
                        return true;
                    }

                    // Maps field ID to "matched in the input". Each existing key field starts as
                    // false, and the final loop rejects the import if any stays false.
                    var existingFiledDictionary = new Dictionary<string, bool>();
                    // Set when the input adds a requirement the existing data may not meet, either
                    // by turning a field required or by requiring a field that does not yet exist.
                    var isInputEntityDefinationDiffers = false;

                    foreach (var existingEntityField in existingEntity.Entity.DataFieldsEntity.Fields)
                    {
                        if (existingEntityField.Field.Constraints.IsKeyField)
                        {
                            // Dictionary.Add throws on a duplicate key, so two existing key fields
                            // with the same ID end in a fault, not a result.
                            existingFiledDictionary.Add(existingEntityField.Field.ID, false);
                        }
                        foreach (var inputEntityField in inputEntity.Entity.DataFieldsEntity.Fields)
                        {
                            // IDs are matched ignoring case, so "Code" and "CODE" are treated as
                            // the same field.
                            if (string.Compare(existingEntityField.Field.ID, inputEntityField.Field.ID, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                if (existingEntityField.Field.Constraints.IsKeyField == inputEntityField.Field.Constraints.IsKeyField && existingEntityField.Field.Constraints.IsUnique == inputEntityField.Field.Constraints.IsUnique
                                    && existingEntityField.Field.Type == inputEntityField.Field.Type)
                                {
                                    // The indexer adds the entry when it is missing, so a matching
                                    // non-key field also gets a true entry; true entries never
                                    // cause rejection.
                                    existingFiledDictionary[existingEntityField.Field.ID] = true;
                                }
                            }
                            // Example: existing "Name" is optional and the input marks "Name"
                            // required, so this flags a difference and the method returns false.
                            if (!isInputEntityDefinationDiffers && string.Compare(existingEntityField.Field.ID, inputEntityField.Field.ID, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                if (!existingEntityField.Field.Constraints.IsRequired && inputEntityField.Field.Constraints.IsRequired)
                                {
                                    isInputEntityDefinationDiffers = true;
                                }
                            }
                            // This check sits inside the loop over existing fields, so it runs
                            // only when the existing definition has at least one field. It is
                            // repeated for each existing field until a difference is found.
                            if (!isInputEntityDefinationDiffers && inputEntityField.Field.Constraints.IsRequired)
                            {
                                var found = false;
                                // Searches the existing fields again for the required input field.
                                // Example: input requires "Region" and no existing field has that
                                // ID, so found stays false.
                                foreach (var definitionField in existingEntity.Entity.DataFieldsEntity.Fields)
                                {
                                    if (string.Compare(definitionField.Field.ID, inputEntityField.Field.ID, StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        found = true;
                                        break;
                                    }
                                }
                                if (!found)
                                {
                                    isInputEntityDefinationDiffers = true;
                                }
                            }
                        }
                    }

                    // Example: existing key "Code" of type string, input "Code" as a number. The
                    // entry stays false and the import is refused.
                    foreach (var fieldExistence in existingFiledDictionary)
                    {
                        if (!fieldExistence.Value)
                        {
                            return false;
                        }
                    }
                    if (isInputEntityDefinationDiffers)
                    {
                        return false;
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            // Reached only when no existing definition with that ID was found.
            return true;
        }

        /// <summary>
        /// Returns the lookups matching the filter after the caller's category access has been
        /// checked.
        /// </summary>
        public LookupCollection GetLookups(string sessionId, LookupFilter lookupFilter)
        {
            // Runs outside the try, so what it throws reaches the caller without going through
            // ProcessExceptionAsFault.
            ArgumentValidator.ValidateForNotNull("lookupFilter", lookupFilter);

            var result = new LookupCollection();
            try
            {
                // The resource identity returned for the session is written into the filter
                // itself, so the access check and the reader both see the caller's identity,
                // whatever the caller put there.
                lookupFilter.ResourceIdentity = SessionValidator.Validate(ref sessionId, false);

                var accessor = new CategoryAccessor();
                // The access check comes before the read, so a caller without access to the
                // category gets a fault and no data.
                accessor.CheckCategoryAccess(lookupFilter.Category, lookupFilter.ResourceIdentity);

                var serverReader = new ServerReader();
                result = serverReader.GetLookups(lookupFilter);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }
        /// <summary>
        /// Returns all currency codes known to the server; the only input is the session, which
        /// must be valid.
        /// </summary>
        public CurrencyCodeCollection GetCurrencyCodes(string sessionId)
        {
            var result = new CurrencyCodeCollection();
            try
            {

                SessionValidator.Validate(ref sessionId);

                var serverReader = new ServerReader();
                result = serverReader.GetCurrencyCodes();
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        #endregion

        #region ISPP_Service Interface Implementation
#pragma warning disable CA1801 // We need to port the old code as it is, Hence no changes are required.
        /// <summary>
        /// Returns the current value, type and name of each requested field of one entity instance.
        /// The result has one mapping per requested ID, in request order.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        public EntityFieldMappingCollection GetEntityAtributes(string sessionId, string instanceId, EntityFieldIdentityCollection requiredAttributes)
        {
            // Both argument checks run before the main try. A missing instanceId is reported with
            // the USR_E_MISSINGORINVALIDPROCESSID user error code, not as a general argument
            // fault.
            ArgumentValidator.ValidateForNotNull("requiredAttributes", requiredAttributes);

            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("instanceId", instanceId);
            }
            catch (ArgumentException ex)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.USR_E_MISSINGORINVALIDPROCESSID, ex);
            }

            var mappingCollection = new EntityFieldMappingCollection();
            try
            {
                SessionValidator.Validate(ref sessionId);
                var serverReader = new ServerReader();

                var identity = new SPPEntityInstanceIdentity();
                // The instanceId string is resolved to the internal instance ID before the
                // instance is read.
                identity.Id = serverReader.GetInstanceId(instanceId);
                var entityInstance = serverReader.GetEntityInstance(identity, DataFormat.Unknown);
                if (entityInstance != null)
                {
                    if (entityInstance.Entity != null)
                    {
                        // Mappings are created first with only the ID set. A requested ID that
                        // matches no field comes back with Value, Type and Name left unset.
                        foreach (var requiredAttribute in requiredAttributes)
                        {
                            var mapping = new EntityFieldMapping();
                            mapping.Id = requiredAttribute.Id;
                            mappingCollection.Add(mapping);
                        }

                        foreach (var field in entityInstance.Entity.DataFieldsEntity.Fields)
                        {
                            foreach (var mappingDetails in mappingCollection)
                            {
                                // The match is an exact, case-sensitive string comparison. If the
                                // same ID is requested twice, each copy is filled.
                                if (field.Field.ID == mappingDetails.Id)
                                {
                                    // Values are turned into text with the invariant culture, so
                                    // numbers and dates do not depend on the server's regional
                                    // settings.
                                    mappingDetails.Value = Convert.ToString(field.Field.Value, CultureInfo.InvariantCulture);
                                    mappingDetails.Type = (short)field.Field.Type;
                                    mappingDetails.Name = field.Field.Name;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Both missing-data cases raise USR_E_CORRUPTENTITYDATA. Because this is
                        // thrown inside the try, it then passes through ProcessExceptionAsFault.
                        throw ExceptionHandler.CreateUserException(ErrorCode.USR_E_CORRUPTENTITYDATA, null);
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.USR_E_CORRUPTENTITYDATA, null);
                }
                return mappingCollection;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
#pragma warning restore CA1801

        /// <summary>
        /// Opens a session for a named user without a password. First it checks the server's
        /// DisableLogOnWithoutPassword setting through ValidationHelper, then it validates
        /// resourceName.
        /// </summary>
        public Session GetSessionId(string resourceName, short logOnType, AuthenticationProviderIdentity authenticationProviderIdentity = null)
        {
            Session result = null;

            try
            {

                ValidationHelper.ValidateDisableLogOnWithoutPasswordSetting(DalsaTix.Core.Model.GlobalSettings.ServerSettings.ServerEntity.DisableLogOnWithoutPassword);

                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceName", resourceName);

                // logOnType is cast directly to LogOnProtocol. A C# enum cast does not check that
                // the number is a defined member.
                var identity = new UserIdentity()
                {
                    LogOnProtocol = (DalsaTix.Core.Model.Enumerations.LogOnProtocol)logOnType,
                    UserId = resourceName
                };

                // The false flag here differs from the true passed by GetSingleSignOnSession,
                // which is the only difference between the two calls to GetSessionInternal.
                result = GetSessionInternal(identity, false);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Gets Session of User based on UserIdentity object.
        /// No password will be required to get session id of the user.
        /// Call to this operation should only be allowed for internal server components.
        /// </summary>
        /// <param name="systemSessionId">Id of the session created for the system user.</param>
        /// <param name="userIdentity">User identity.</param>
        /// <returns>Session object containing user's session details.</returns>
        public Session GetSingleSignOnSession(string systemSessionId, UserIdentity2 userIdentity)
        {
            Session result = null;

            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("systemSessionId", systemSessionId);
                ArgumentValidator.ValidateForNotNull("userIdentity", userIdentity);

                // The system session is checked before the identity is built, so an invalid system
                // session never reaches GetSessionInternal.
                SessionValidator.ValidateForSystemSession(systemSessionId);
                // Only the log-on protocol and the user ID are copied from the caller's identity.
                var identity = new UserIdentity()
                {
                    LogOnProtocol = userIdentity.LogOnProtocol,
                    UserId = userIdentity.UserId
                };
                result = GetSessionInternal(identity, true);

            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        public void SetEntityAtributes(string sessionId, string instanceId, EntityFieldMappingCollection requiredAttributes)
        {
            ArgumentValidator.ValidateForNotNull("requiredAttributes", requiredAttributes);

            // Both argument checks run before the try, so what they throw is not converted by
            // ProcessExceptionAsFault.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("instanceId", instanceId);
            try
            {
                SessionValidator.Validate(ref sessionId, false);

                var serverReader = new ServerReader();

                var identity = new SPPEntityInstanceIdentity();

                identity.Id = serverReader.GetInstanceId(instanceId);

                // The instance is read without running data access service actions, unlike the
                // GetEntityInstance call used by GetEntityAtributes.
                var entityInstance = serverReader.GetEntityInstanceNotExecuteDataAccessServiceActions(identity);
                if (entityInstance != null)
                {
                    var definitionIdentity = new SPPEntityDefinitionIdentity();
                    definitionIdentity.ID = entityInstance.EntityDefinitionIdentity.ID;
                    // The stored definition is read here; its field set replaces the instance's
                    // definition fields just before saving.
                    var entityDefinition = serverReader.GetEntityDefinition(definitionIdentity, DataFormat.Unknown);
                    // keyIndex counts key-field slots, starting at 1. SetFieldValue receives it
                    // and returns the next value, so the slot carries over from one field to the
                    // next.
                    var keyIndex = 1;
                    if (entityInstance.Entity != null)
                    {
                        // The loop runs over the definition's fields, not the instance's data
                        // fields, so only fields present in the definition are written.
                        foreach (var instanceField in entityInstance.DefinitionEntity.DataFieldsEntity.Fields)
                        {
                            var found = false;
                            // Starts from the field's current value, so a requested attribute
                            // whose Value is null rewrites the existing value instead of clearing
                            // it.
                            var instanceValue = GetCurrentEntityFieldValue(instanceField, entityInstance);
                            foreach (var requiredAttribute in requiredAttributes)
                            {
                                if (instanceField.Field.ID == requiredAttribute.Id)
                                {
                                    object valueToSet = null;
                                    if (requiredAttribute.Value != null)
                                    {
                                        instanceValue = requiredAttribute.Value;
                                    }
                                    // The value is converted to the field's data type first. A
                                    // result that is null or turns into an empty string is
                                    // skipped, and the search goes on to later attributes with the
                                    // same ID.
                                    valueToSet = serverReader.EnsureDataTypeCompatibility(instanceField.Field, instanceValue);
                                    if (valueToSet != null && !string.IsNullOrEmpty(Convert.ToString(valueToSet, CultureInfo.InvariantCulture)))
                                    {
                                        keyIndex = SetFieldValue(entityInstance, keyIndex, instanceField, valueToSet);
                                        found = true;
                                        break;
                                    }
                                }
                            }
                            if (!found)
                            {
                                // Fallback when no requested attribute supplied a usable value:
                                // the value already in the instance's data fields is written back,
                                // when it is non-empty.
                                foreach (var field in entityInstance.Entity.DataFieldsEntity.Fields)
                                {
                                    if (instanceField.Field.ID == field.Field.ID && field.Field.Value != null && !string.IsNullOrEmpty(Convert.ToString(field.Field.Value, CultureInfo.InvariantCulture)))
                                    {
                                        keyIndex = SetFieldValue(entityInstance, keyIndex, instanceField, field.Field.Value);
                                        break;
                                    }
                                }
                            }
                        }
                        entityInstance.Entity.DataFieldsEntity = entityInstance.DefinitionEntity.DataFieldsEntity;
                        entityInstance.DefinitionEntity.DataFieldsEntity = entityDefinition.Entity.DataFieldsEntity;
                        // Saved through this service's UpdateEntityInstance with the same session.
                        UpdateEntityInstance(sessionId, entityInstance, true, DataFormat.Unknown);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.USR_E_CORRUPTENTITYDATA, null);
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.USR_E_CORRUPTENTITYDATA, null);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        #endregion

        #region IDataAccess Interface Implementation

        /// <summary>
        /// Adds a lookup to its category. The caller needs Save permission on the system category
        /// ACL.
        /// </summary>
        public void AddLookup(string sessionId, Lookup lookup)
        {
            try
            {
                // Unlike several operations above, these checks sit inside the try, so what they
                // throw is also converted to a fault.
                ArgumentValidator.ValidateForNotNull("lookup", lookup);
                ArgumentValidator.ValidateForNotNull("LookupIdentity", lookup.Identity);
                ArgumentValidator.ValidateForNotNull("Category", lookup.CategoryIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Category Id", lookup.CategoryIdentity.Id);

                ArgumentValidator.ValidateStringForNotNullOrEmpty("Lookup Name", lookup.Identity.Name);

                var resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.SystemCategory, PermissionType.Save);

                var serverWriter = new ServerWriter();
                // The modification time is stamped with the server's local clock, replacing any
                // value the caller sent.
                lookup.LastModifiedDate = DateTime.Now;

                Lookup newLookup = new Lookup();
                // The lookup the writer passes back through newLookup is not returned to the
                // caller.
                serverWriter.AddLookup(lookup, resourceIdentity, false, false, ref newLookup);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Adds a currency code. Code, name and symbol must all be non-empty, and the caller needs
        /// Save permission on the system category ACL.
        /// </summary>
        public void AddCurrencyCode(string sessionId, CurrencyCode currencyCode)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("currencyCode", currencyCode);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("code", currencyCode.Code);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Currency Name", currencyCode.Name);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Currency Symbol", currencyCode.Symbol);
                var resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.SystemCategory, PermissionType.Save);
                var serverWriter = new ServerWriter();
                serverWriter.AddCurrencyCode(currencyCode, resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Adds a new entity definition and returns the identity assigned by the writer. The
        /// identity created at the start is returned only when no exception occurs, because every
        /// failure is rethrown.
        /// </summary>
        public SPPEntityDefinitionIdentity AddEntityDefinition(string sessionId, SPPEntityDefinition entityDefinition, DataFormat dataFormat)
        {
            var entityIdentity = new SPPEntityDefinitionIdentity();
            try
            {
                ArgumentValidator.ValidateForNotNull("entityDefinition", entityDefinition);
                ArgumentValidator.ValidateForNotNull("EntityDefinitionIdentity", entityDefinition.Identity);
                ArgumentValidator.ValidateForNotNull("Category", entityDefinition.Category);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Category Id", entityDefinition.Category.Id);

                ArgumentValidator.ValidateStringForNotNullOrEmpty("EntityDefinition Name", entityDefinition.Identity.Name);
                ArgumentValidator.ValidateForNotNull("Entity Data", entityDefinition.Entity);
                ArgumentValidator.ValidateForNotNull("Entity Fields", entityDefinition.Entity.DataFieldsEntity);
                ArgumentValidator.ValidateForNotNull("Entity Fields", entityDefinition.Entity.DataFieldsEntity.Fields);
                // Arguments are checked before the session, so a malformed definition is rejected
                // before any permission lookup.
                var sessionIdentity = SessionValidator.Validate(ref sessionId, false, AclType.SystemCategory, PermissionType.Save);
                // An empty field list and a definition without a key field raise the same error
                // code, USR_E_ENTITYMUSTCONTAINATLEAST1FIELD.
                if (entityDefinition.Entity.DataFieldsEntity.Fields.Count == 0 || !entityDefinition.Entity.IsKeyFieldSpecified())
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.USR_E_ENTITYMUSTCONTAINATLEAST1FIELD, null);
                }

                // Entity event processing runs before the write, so if it throws, nothing is
                // written.
                DoEntityEventProcessing(sessionId, entityDefinition);

                var serverWriter = new ServerWriter();
                entityIdentity = serverWriter.AddEntityDefinition(entityDefinition, sessionIdentity, false, false, dataFormat, false);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return entityIdentity;
        }

        /// <summary>
        /// Stores a new entity instance, then raises an AddInstance entity event for it. Returns
        /// the instance that comes back from the writer.
        /// </summary>
        public SPPEntityInstance AddEntityInstance(string sessionId, SPPEntityInstance entityInstance, DataFormat dataFormat)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("entityInstance", entityInstance);
                var resourceIdentity = SessionValidator.Validate(ref sessionId);

                // The session's resource identity overwrites any LastModifiedUser the caller
                // supplied.
                entityInstance.LastModifiedUser = resourceIdentity;

                var serverWriter = new ServerWriter();
                entityInstance = serverWriter.AddEntityInstance(entityInstance, dataFormat);

                // The event uses the instance returned by the writer. The write has already
                // completed when ProcessEntityEvent runs, so a failure here is reported as a fault
                // even though the instance was already written.
                ProcessEntityEvent(sessionId, entityInstance, AuditLogChangeType.AddInstance, dataFormat);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return entityInstance;
        }

        /// <summary>
        /// Builds a new instance from a definition and a list of ID/value mappings, then saves it
        /// through AddEntityInstance and returns the identity that results. entityAttributes is
        /// checked outside the try; entityIdentity is not checked here.
        /// </summary>
        public SPPEntityInstanceIdentity AddEntityInstance2(string sessionId, SPPEntityDefinitionIdentity entityIdentity, EntityFieldMappingCollection entityAttributes, DataFormat dataFormat, string language)
        {
            ArgumentValidator.ValidateForNotNull("entityAttributes", entityAttributes);
            try
            {
                SessionValidator.Validate(ref sessionId);
                SPPEntityInstance entityInstance = new SPPEntityInstance();
                var serverReader = new ServerReader();
                // If this returns null, the next line raises a NullReferenceException, which the
                // catch converts to a fault.
                var entityDefinition = serverReader.GetEntityDefinition(entityIdentity, dataFormat, language);
                var keyIndex = 1;

                if (entityDefinition.Entity != null)
                {
                    entityInstance.EntityDefinitionIdentity = entityDefinition.Identity;
                    entityInstance.DefinitionEntity = entityDefinition.Entity;
                    // Entity and DefinitionEntity are both set from entityDefinition.Entity, so
                    // values assigned below are written into the definition's fields as read.
                    entityInstance.Entity = entityDefinition.Entity;

                    foreach (var field in entityInstance.Entity.DataFieldsEntity.Fields)
                    {
                        foreach (var mapping in entityAttributes)
                        {
                            // IDs are compared exactly. The break at the end of this block stops
                            // at the first mapping that yields a non-empty value; mappings with
                            // empty values are passed over.
                            if (field.Field.ID == mapping.Id)
                            {
                                object formattedValue = null;
                                formattedValue = serverReader.EnsureDataTypeCompatibility(field.Field, mapping.Value);
                                if (formattedValue != null && !string.IsNullOrWhiteSpace(Convert.ToString(formattedValue, CultureInfo.InvariantCulture)))
                                {
                                    // A choice value is accepted only if its text equals the text
                                    // of some choice item's ValueMember. Otherwise
                                    // USR_E_UNABLETOASSIGNVALUETOCHOICEFIELD is raised with the
                                    // field name, type and value.
                                    if (field.Field.Type == ProcessDataType.Choice)
                                    {
                                        var validChoice = false;
                                        foreach (var choice in field.Field.ChoiceItemsSource)
                                        {
                                            if (choice.ValueMember.ToString() == formattedValue.ToString())
                                            {
                                                field.Field.Value = formattedValue;
                                                validChoice = true;
                                            }

                                        }

                                        if (!validChoice)
                                        {
                                            throw ExceptionHandler.CreateUserException(ErrorCode.USR_E_UNABLETOASSIGNVALUETOCHOICEFIELD, null, new object[]
                                            {
                                            field.Field.Name, field.Field.Type.ToString(), formattedValue.ToString()
                                            });
                                        }
                                    }
                                    else
                                    {
                                        field.Field.Value = formattedValue;
                                    }

                                    // Key values fill KeyField1 to KeyField3 in field order,
                                    // counting only key fields that received a value. Example:
                                    // keys A and C with values, B not a key: A goes to KeyField1,
                                    // C to KeyField2. A fourth key still moves keyIndex on but
                                    // fills no slot.
                                    if (field.Field.Constraints.IsKeyField)
                                    {
                                        switch (keyIndex)
                                        {
                                            case 1:
                                                entityInstance.KeyField1 = formattedValue.ToString();
                                                break;
                                            case 2:
                                                entityInstance.KeyField2 = formattedValue.ToString();
                                                break;
                                            case 3:
                                                entityInstance.KeyField3 = formattedValue.ToString();
                                                break;
                                            default:
                                                break;
                                        }
                                        keyIndex++;
                                    }
                                    break;
                                }
                            }
                        }
                    }

                    // Reuses the public AddEntityInstance, so the session is validated again and a
                    // failure inside it is converted to a fault there and again by this method's
                    // catch.
                    entityInstance = AddEntityInstance(sessionId, entityInstance, dataFormat);
                    return entityInstance.Identity;
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.USR_E_CORRUPTENTITYDATA, null);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Thin pass-through: after the session is validated, the identity collection goes to
        /// ServerReader unchecked.
        /// </summary>
        public SPPEntityInstanceCollection GetEntityInstancesData(string sessionId, SPPEntityInstanceIdentityCollection entityInstancesIdentityCollection)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);

                var serverReader = new ServerReader();
                var entityInstances = serverReader.GetEntityInstancesData(entityInstancesIdentityCollection);
                return entityInstances;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Pass-through that returns the reader's string result for the definition and key-field
        /// values given.
        /// </summary>
        public string GetEntityDefinitionSingleInstance(string sessionId, SPPEntityDefinitionIdentity entityIdentity, EntityFieldMappingCollection keyFields)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);

                var serverReader = new ServerReader();
                var result = serverReader.GetEntityDefinitionSingleInstance(entityIdentity, keyFields);
                return result;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        /// <summary>
        /// Pass-through that returns the reader's key-field summaries for the instances matching
        /// the key-field values given.
        /// </summary>
        public SPPEntityKeyFieldsSummaryCollection GetEntityDefinitionMultipleInstances(string sessionId, SPPEntityDefinitionIdentity entityIdentity, EntityFieldMappingCollection keyFields)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);

                var serverReader = new ServerReader();
                var result = serverReader.GetEntityDefinitionMultipleInstances(entityIdentity, keyFields);

                return result;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Reads one entity instance in the requested format and language. The identity is checked
        /// before the try, outside fault conversion.
        /// </summary>
        public SPPEntityInstance GetEntityInstance(string sessionId, SPPEntityInstanceIdentity entityInstanceIdentity, DataFormat dataFormat, string language)
        {
            ArgumentValidator.ValidateForNotNull("entityInstanceIdentity", entityInstanceIdentity);

            SPPEntityInstance result = null;

            try
            {
                SessionValidator.Validate(ref sessionId);
                var serverReader = new ServerReader();

                result = serverReader.GetEntityInstance(entityInstanceIdentity, dataFormat, language);
                // A missing instance is reported as USR_E_CORRUPTENTITYDATA, never as a null
                // result, and like other errors in the try it passes through
                // ProcessExceptionAsFault.
                if (result == null)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.USR_E_CORRUPTENTITYDATA, null);
                }

            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return result;
        }
        #endregion
    }

}
#pragma warning restore

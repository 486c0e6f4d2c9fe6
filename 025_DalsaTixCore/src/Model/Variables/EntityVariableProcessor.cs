/*
 * Works with entity variables, whose values are XML that names an entity instance or an entity
 * definition. It runs create, retrieve, update and delete actions through DAS entity storage,
 * writes an instance id into entity variable XML, and expands entity variables into per-field
 * child variables or variable summaries. GetEntityFields reads one variable's fields from the
 * server, either from a stored instance or from its definition, and MergeEntityFieldsIfRequired
 * appends those fields to a collection as child variables. GetEntityAttributes fetches definitions
 * from ServerReader in at most two batch calls, first the top-level definitions and then one level
 * of referenced child definitions. UpdateEntityAttributeCollection then turns the fetched fields
 * into summaries, with ids joined by underscores and names joined by dots. The processor holds no
 * state between calls; each call creates its own storage, reader and serializer objects.
 */
namespace DalsaTix.Core.Model.Variables
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Xml.XPath;
    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Das;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Entities;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Server;

    /// <summary>
    /// Class used to work with the Entity Variables.
    /// </summary>
    public class EntityVariableProcessor
    {
        /// <summary>
        /// Used to perform the actions on an entity instance
        /// </summary>
        /// <param name="entityInstance">Entity instance</param>
        /// <param name="action">Specified the action to be performed</param>
        /// <returns>Returns the entity instance after the appropriate action is performed</returns>
        public SPPEntityInstance PerformActions(SPPEntityInstance entityInstance, string action)
        {
            // Starts as the input instance, so an action string that matches none of the four
            // branches returns the caller's instance unchanged and makes no storage call.
            SPPEntityInstance newEntityInstance = entityInstance;
            try
            {
                // A new storage object is created on every call, so nothing is shared between
                // calls.
                DASEntityStorage dasEntityStorage = new DASEntityStorage();
                // The action strings are compared with ==, which is ordinal and case-sensitive, so
                // "create event" or "Create Event " with a trailing space matches no branch.
                if (action == "Create Event")
                {
                    newEntityInstance = dasEntityStorage.ExecuteCreateEntity(entityInstance);
                }
                else if (action == "Retrieve Event")
                {
                    newEntityInstance = dasEntityStorage.ExecuteRetrieveEntity(entityInstance);
                }
                else if (action == "Update Event")
                {
                    newEntityInstance = dasEntityStorage.ExecuteUpdateEntity(entityInstance);
                }
                else if (action == "Delete Event")
                {
                    newEntityInstance = dasEntityStorage.ExecuteDeleteEntity(entityInstance);
                }
            }
            catch (Exception ex)
            {
                // The exception is passed to ProcessException first. For the four known actions it
                // is then replaced by a user exception with the same
                // ErrorCode.Entity_WhileExecutingEvents and an action-specific message, and the
                // original exception is kept as the inner exception.
                ExceptionHandler.ProcessException(ex);
                switch (action)
                {
                    case "Create Event":
                        throw ExceptionHandler.CreateUserException(ErrorCode.Entity_WhileExecutingEvents, ex, "Error occurred while executing the events configured for creating entity instance.");
                    case "Retrieve Event":
                        throw ExceptionHandler.CreateUserException(ErrorCode.Entity_WhileExecutingEvents, ex, "Error occurred while executing the events configured for retrieving entity instance.");
                    case "Update Event":
                        throw ExceptionHandler.CreateUserException(ErrorCode.Entity_WhileExecutingEvents, ex, "Error occurred while executing the events configured for updating entity instance.");
                    case "Delete Event":
                        throw ExceptionHandler.CreateUserException(ErrorCode.Entity_WhileExecutingEvents, ex, "Error occurred while executing the events configured for deleting entity instance.");
                }
            }

            // For a matched action without an error, this is whatever instance the storage call
            // returned.
            return newEntityInstance;
        }

        /// <summary>
        /// Used to get the instance id from new varible value and Set into OldVariableValue
        /// </summary>
        /// <param name="entityVariableXml"></param>            
        /// <param name="instanceId"></param>
        public void UpdateInstanceIdInEntityVariable(string entityVariableXml, string instanceId)
        {
            // Both arguments must be non-empty; a null or empty value throws before any XML is
            // parsed.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("entityVariableXML", entityVariableXml);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("instanceId", instanceId);
            XmlData newXml = new XmlData(entityVariableXml);
            // The navigator starts at the document root, so the XPath queries below are evaluated
            // against the whole parsed document.
            XPathNavigator xpathNavigator = newXml.XmlDocument.CreateNavigator();
            // The InstanceID and IsPreviousValue nodes are looked up under the root element.
            if (xpathNavigator != null && xpathNavigator.Value != null)
            {
                XPathNavigator instanceIdNode = xpathNavigator.SelectSingleNode("/*/InstanceID");
                if (instanceIdNode != null)
                {
                    // When no InstanceID element exists, nothing is added and the document keeps
                    // no instance id.
                    instanceIdNode.SetValue(instanceId);
                }

                XPathNavigator isPreviousValueNode = xpathNavigator.SelectSingleNode("/*/IsPreviousValue");
                if (isPreviousValueNode != null)
                {
                    // SetTypedValue(false) writes the XML boolean text "false" into the element,
                    // which marks the value as current rather than previous.
                    isPreviousValueNode.SetTypedValue(false);
                }

                // InnerXml read at the root navigator gives the serialized form of the edited
                // document, including both node changes above.
                entityVariableXml = xpathNavigator.InnerXml;
            }
        }

        /// <summary>
        /// Used to update the Old Variable entity VariableValue with InstanceId if New variable is not null and have the InstanceId
        /// </summary>
        /// <param name="variableType"></param>
        /// <param name="newVariableValue"></param>
        /// <param name="exitingVariableValue"></param>
        public void CheckForEntityVariableInstanceId(VariableType variableType, object newVariableValue, object exitingVariableValue)
        {
            // Only entity variables with a non-null new value are considered; any other type, or a
            // null new value, leaves everything untouched.
            if (variableType == VariableType.EntityVariable && newVariableValue != null)
            {
                // The new value and the existing value (on the next lines) are converted the same
                // way: empty strings and every flag false, so both end up as plain string forms of
                // the entity variable.
                string newVariable = (string)VariableConverter.ConvertVariableValue(newVariableValue, VariableType.EntityVariable, string.Empty, string.Empty, false, false, false, false, false, false, false);
                // Only a value whose text begins with "<" is treated as XML; a value in any other
                // form skips the instance id handling entirely.
                if (newVariable.StartsWith("<", StringComparison.OrdinalIgnoreCase))
                {
                    string oldVariable = (string)VariableConverter.ConvertVariableValue(exitingVariableValue, VariableType.EntityVariable, string.Empty, string.Empty, false, false, false, false, false, false, false);
                    // The instance id read from the new variable's XML is written into the old
                    // variable's XML.
                    EntityVariable newEntityVariable = new EntityVariable();
                    newEntityVariable.Value = newVariable;
                    // Parses the new value's XML so that InstanceId reflects it before it is
                    // checked below.
                    newEntityVariable.ConvertFromXml();
                    // An empty or missing instance id in the new XML means the existing variable's
                    // XML is not edited.
                    if (!string.IsNullOrEmpty(newEntityVariable.InstanceId))
                    {
                        this.UpdateInstanceIdInEntityVariable(oldVariable, newEntityVariable.InstanceId);
                    }
                    newVariableValue = oldVariable;
                }
            }
        }


        /// <summary>
        /// Gets the dynamic field values for the entity variable. 
        /// Based on entity instance id or entity definition id.
        /// </summary>
        /// <param name="entityVariable">Entity variable to be worked upon.</param>
        /// <returns>The dynamic fields.</returns>
        public ProcessDataFieldEntityCollection GetEntityFields(EntityVariable entityVariable)
        {
            // A null variable throws; an instance or definition id is needed to decide what to
            // read.
            ArgumentValidator.ValidateForNotNull("entityVariable", entityVariable);

            // Parses the variable's XML value first, because both branches below read properties
            // that come from that value.
            entityVariable.ConvertFromXml();

            ServerReader serverReader = new ServerReader();

            // Query based on entity instance id.
            if (!string.IsNullOrEmpty(entityVariable.InstanceId))
            {
                // An instance id takes precedence: the stored instance's current fields are
                // returned, and PreviousInstance is passed through to the server read.
                SPPEntity currentEntityInstance = serverReader.GetEntityInstanceData(entityVariable.InstanceId, entityVariable.PreviousInstance);
                return currentEntityInstance.DataFieldsEntity.Fields;
            }
            else
            {
                // Query based on entity definition id.
                SPPEntityDefinitionIdentity sppEntityDefinitionIdentity = new SPPEntityDefinitionIdentity();
                sppEntityDefinitionIdentity.ID = entityVariable.EntityDefinitionId;
                // Without an instance id, the definition is fetched in XML format, so the fields
                // returned carry the definition's values rather than any instance's data.
                SPPEntityDefinition currentEntityDefinition = serverReader.GetEntityDefinition(sppEntityDefinitionIdentity, DataFormat.Xml, null);
                return currentEntityDefinition.Entity.DataFieldsEntity.Fields;
            }
        }

        /// <summary>
        /// This method gets attributes for an entity variable and all its children entity attributes.
        /// </summary>
        /// <param name="variables">Collection of variables.</param>
        public void MergeEntityFieldsIfRequired(VariableCollection variables)
        {
            ArgumentValidator.ValidateForNotNull("variables", variables);

            // Child variables are collected here and appended only after the loop, so the loop
            // never adds to the collection it is enumerating, and children added in this call are
            // not expanded again.
            VariableCollection mergedVariables = new VariableCollection();

            foreach (Variable variable in variables)
            {
                if (variable.VariableType == VariableType.EntityVariable)
                {
                    // Create an entity variable for getting entity fields.
                    EntityVariable entityAttributeVariable = new EntityVariable();
                    entityAttributeVariable.Identity = variable.Identity;
                    entityAttributeVariable.Value = variable.Value;

                    ProcessDataFieldEntityCollection fields = null;
                    // A null or empty value makes no server call, so the entity variable gets no
                    // child variables.
                    if (entityAttributeVariable.Value != null && !String.IsNullOrEmpty((string)entityAttributeVariable.Value))
                    {
                        fields = this.GetEntityFields(entityAttributeVariable);
                    }

                    if (fields != null && fields.Count > 0)
                    {
                        // Get the fields and add to variables collection.
                        foreach (ProcessDataFieldEntity childFields in fields)
                        {
                            Variable childVariable = VariableConverter.ConvertEntityFieldToVariable(childFields);
                            // The converter's id is overwritten with the parent id and the field
                            // id joined by an underscore; for example, parent "V1" and field "F2"
                            // give "V1_F2".
                            childVariable.Identity.Id = variable.Identity.Id + "_" + childFields.Field.ID;
                            mergedVariables.Add(childVariable);
                        }
                    }
                }
            }

            // Add to base variables collection
            variables.AddRange(mergedVariables);
        }

        /// <summary>
        /// This method gets attributes for an entity variable and all its children entity attributes.
        /// </summary>
        /// <param name="variables">Collection of variables.</param>
        [SuppressMessage("Microsoft.Maintainability","CA1502:AvoidExcessiveComplexity",Justification="ok")]
        public VariableSummaryCollection GetEntityAttributes(VariableCollection variables)
        {
            // A null collection throws; an empty one falls through and returns an empty summary
            // collection.
            ArgumentValidator.ValidateForNotNull("variables", variables);

            VariableCollection entityVariables = new VariableCollection();
            VariableSummaryCollection attributeVariableSummaries = new VariableSummaryCollection();
            if (variables != null && variables.Count > 0)
            {
                // The query is lazy: Count() runs it once and the foreach runs it again, each time
                // over the current contents of variables.
                IEnumerable<Variable> entityVars = from entityVar in variables where entityVar.VariableType == VariableType.EntityVariable select entityVar;
                if (entityVars.Count() > 0)
                {
                    SPPEntityDefinitionIdentityCollection entityDefIdentityCollection = new SPPEntityDefinitionIdentityCollection();

                    foreach (Variable entVariable in entityVars)
                    {
                        // Variables with a null or whitespace-only value are skipped here, so they
                        // reach neither entityVariables nor the returned summaries.
                        if (entVariable.Value != null && !string.IsNullOrWhiteSpace(entVariable.Value.ToString()))
                        {
                            //Deserialize the entity-Variable value
                            EntityVariableValue entityVariableValue = new EntityVariableValue();
                            // The value is deserialized only to read its DefinitionID; the
                            // variable itself is stored unchanged.
                            entityVariableValue = (EntityVariableValue)this.DeSerialize(entVariable.Value.ToString(), entityVariableValue.GetType());
                            entityVariables.Add(entVariable);

                            //To not repeat the entity definitions, check if this entity definition has already been added to entitydeflist
                            SPPEntityDefinitionIdentity entityDef = entityDefIdentityCollection.FirstOrDefault(item => item.ID.Equals(entityVariableValue.DefinitionID, StringComparison.OrdinalIgnoreCase));
                            if (entityDef == null)
                            {
                                //Collect entity definition identities s.t all entity definitions can be fetched at one call, reducing back and forth calls. 
                                entityDefIdentityCollection.Add(new SPPEntityDefinitionIdentity() { ID = entityVariableValue.DefinitionID });
                            }
                        }
                    }
                    // All top-level definitions are fetched in a single server call; when that
                    // call returns null, the method returns an empty summary collection.
                    ServerReader reader = new ServerReader();
                    SPPEntityDefinitionCollection entityDefinitions = reader.GetEntityDefinitionsList(entityDefIdentityCollection);
                    if (entityDefinitions != null)
                    {
                        //Collect entity definition ids for child entities of each entity variable, so it can ne fetched in 1 call
                        SPPEntityDefinitionIdentityCollection childEntityDefIdentityCollection = new SPPEntityDefinitionIdentityCollection();
                        foreach (SPPEntityDefinition sppEntityDef in entityDefinitions)
                        {
                            // Each fetched definition's fields are scanned for Entity and
                            // EntityCollection fields, which point at other definitions that may
                            // also be needed.
                            foreach (ProcessDataFieldEntity dataFieldEntity in sppEntityDef.Entity.DataFieldsEntity.Fields)
                            {
                                string entityDefId = string.Empty;
                                if (dataFieldEntity.Field.Type == ProcessDataType.Entity)
                                {
                                    EntityField entField = new EntityField();
                                    // For an Entity field, the field value is XML for an
                                    // EntityField whose EntityID.DefinitionID names the referenced
                                    // definition.
                                    entField = (EntityField)this.DeSerialize(dataFieldEntity.Field.Value.ToString(), entField.GetType());
                                    // Definitions already returned by the first call are not
                                    // requested again.
                                    if (entityDefinitions.FirstOrDefault(item => item.Identity.ID.Equals(entField.EntityID.DefinitionID, System.StringComparison.Ordinal)) == null)
                                    {
                                        entityDefId = entField.EntityID.DefinitionID;
                                    }
                                }
                                else if (dataFieldEntity.Field.Type == ProcessDataType.EntityCollection)
                                {
                                    List<EntityField> entFields = new List<EntityField>();
                                    // For an EntityCollection field, the value is XML for a list
                                    // of EntityField, and an empty list adds nothing to request.
                                    entFields = (List<EntityField>)this.DeSerialize(dataFieldEntity.Field.Value.ToString(), entFields.GetType());
                                    if (entFields.Count > 0)
                                    {
                                        //Fetch the entitydef for the 1st element of the collection as all elements are of same EntityDefId
                                        EntityField entField = entFields[0];
                                        // Only the first element's definition is checked, since
                                        // every element of the collection is taken to share it.
                                        if (entityDefinitions.FirstOrDefault(item => item.Identity.ID.Equals(entField.EntityID.DefinitionID, System.StringComparison.Ordinal)) == null)
                                        {
                                            entityDefId = entField.EntityID.DefinitionID;
                                        }
                                    }
                                }

                                // An empty entityDefId means either a plain field or a reference
                                // to a definition that was already fetched.
                                if (!string.IsNullOrEmpty(entityDefId))
                                {
                                    // Ordinal comparison against both the fetched list and the
                                    // pending list keeps each child definition id in the batch at
                                    // most once.
                                    if (entityDefinitions.Any(def => def.Identity.ID.Equals(entityDefId, StringComparison.Ordinal))
                                        || childEntityDefIdentityCollection.Any(def => def.ID.Equals(entityDefId, StringComparison.Ordinal)))
                                    {
                                        //If already fetched or listed for fetch, no need to add again
                                        continue;
                                    }
                                    else
                                    {
                                        //Collecting the child entity definition ids into a list so that it can be fetched in 1 call, reducing back and forth calls.
                                        childEntityDefIdentityCollection.Add(new SPPEntityDefinitionIdentity() { ID = entityDefId });
                                    }
                                }
                            }
                        }

                        // Starts empty so the AddRange below works even when no child definitions
                        // are needed and the second server call is skipped.
                        SPPEntityDefinitionCollection childEntityDefinitions = new SPPEntityDefinitionCollection();
                        if (childEntityDefIdentityCollection.Count > 0)
                        {
                            // This second batch call fetches one level of child definitions only;
                            // definitions referenced by those children are not fetched.
                            childEntityDefinitions = reader.GetEntityDefinitionsList(childEntityDefIdentityCollection);
                        }

                        // Parents and children go into one collection so that
                        // UpdateEntityAttributeCollection can find both kinds by id with the same
                        // lookup.
                        entityDefinitions.AddRange(childEntityDefinitions);
                        attributeVariableSummaries = this.UpdateEntityAttributeCollection(entityDefinitions, entityVariables);
                    }
                }
            }

            return attributeVariableSummaries;
        }

        /// <summary>
        /// This method gets attributes for an entity variable and all its children entity attributes.
        /// </summary>
        /// <param name="variables">Collection of variables.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is ok for now.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is ok for now.")]
        private VariableSummaryCollection UpdateEntityAttributeCollection(SPPEntityDefinitionCollection entityDefinitions, VariableCollection entityVariables)
        {
            // An empty collection is returned when either argument is null.
            VariableSummaryCollection attributes = new VariableSummaryCollection();

            if (entityDefinitions != null && entityVariables != null)
            {
                // The foreach casts each element of entityVariables to EntityVariable as it
                // iterates.
                foreach (EntityVariable entityVariable in entityVariables)
                {
                    //Deserialize the entity-Variable value
                    EntityVariableValue entityVariableValue = new EntityVariableValue();
                    // The value is deserialized again here to find the definition this variable
                    // uses.
                    entityVariableValue = (EntityVariableValue)this.DeSerialize(entityVariable.Value.ToString(), entityVariableValue.GetType());

                    // Get the entity definition based on the definition id.
                    SPPEntityDefinition entityDef = entityDefinitions.FirstOrDefault(item => item.Identity.ID.Equals(entityVariableValue.DefinitionID, System.StringComparison.Ordinal));
                    // A variable whose definition was not returned by the server contributes no
                    // summaries.
                    if (entityDef != null)
                    {
                        // Iterate through the attributes and get the child attributes into variables.
                        foreach (ProcessDataFieldEntity fields in entityDef.Entity.DataFieldsEntity.Fields)
                        {
                            // Fields are handled in three ways: an Entity field expands into its
                            // child definition's fields, an EntityCollection field does the same
                            // through its first element, and any other field gives one summary.
                            if (fields.Field.Type == ProcessDataType.Entity)
                            {
                                EntityField entField = new EntityField();
                                entField = (EntityField)this.DeSerialize(fields.Field.Value.ToString(), entField.GetType());

                                // Get the entity definition based on the definition id.
                                SPPEntityDefinition childEntityDef = entityDefinitions.FirstOrDefault(item => item.Identity.ID.Equals(entField.EntityID.DefinitionID, System.StringComparison.Ordinal));
                                // When the child definition was not fetched, the Entity field
                                // contributes no summaries at all.
                                if (childEntityDef != null)
                                {
                                    // Iterate through the attributes and get the child attributes into variables.
                                    foreach (ProcessDataFieldEntity childFields in childEntityDef.Entity.DataFieldsEntity.Fields)
                                    {
                                        VariableSummary attribute = new VariableSummary();

                                        //Set Variable Identity
                                        VariableIdentity tempVariableIdentity = new VariableIdentity();
                                        // Example: variable Id "V1" and Name "Order", field ID
                                        // "F2" Name "Customer", and child field ID "F7" Name
                                        // "City" give Id "V1_F2_F7" and Name and DisplayName
                                        // "Order.Customer.City".
                                        tempVariableIdentity.Id = entityVariable.Identity.Id + "_" + fields.Field.ID + "_" + childFields.Field.ID;
                                        tempVariableIdentity.DisplayName = tempVariableIdentity.Name = entityVariable.Identity.Name + "." + fields.Field.Name + "." + childFields.Field.Name;
                                        tempVariableIdentity.OwnerId = entityVariable.Identity.OwnerId;
                                        tempVariableIdentity.Version = entityVariable.Identity.Version;

                                        //set Variable Value
                                        attribute.Value = childFields.Field.Value;
                                        // The summary value is copied from the child definition
                                        // field, and its type is mapped through
                                        // ConvertToVariableFromEntityAttributeType and then to a
                                        // VariableType.
                                        attribute.VariableType = VariableConverter.GetVariableTypeFromSimpleVariableType(this.ConvertToVariableFromEntityAttributeType(childFields.Field.Type));

                                        //set Variable Identity
                                        attribute.Identity = tempVariableIdentity;
                                        attributes.Add(attribute);
                                    }
                                }
                            }
                            else if (fields.Field.Type == ProcessDataType.EntityCollection)
                            {
                                List<EntityField> entFields = new List<EntityField>();
                                entFields = (List<EntityField>)this.DeSerialize(fields.Field.Value.ToString(), entFields.GetType());
                                // A null or empty list contributes no summaries for this field.
                                if (entFields != null && entFields.Count > 0)
                                {
                                    // Get the entity definition based on the definition id.
                                    SPPEntityDefinition childEntityDef = entityDefinitions.FirstOrDefault(item => item.Identity.ID.Equals(entFields[0].EntityID.DefinitionID, System.StringComparison.Ordinal));
                                    // The first element's definition stands for the whole
                                    // collection, so its fields are listed once rather than once
                                    // per element.
                                    if (childEntityDef != null)
                                    {
                                        // Iterate through the attributes and get the child attributes into variables.
                                        foreach (ProcessDataFieldEntity childFields in childEntityDef.Entity.DataFieldsEntity.Fields)
                                        {
                                            VariableSummary attribute = new VariableSummary();

                                            //Set Variable Identity
                                            VariableIdentity tempVariableIdentity = new VariableIdentity();
                                            // The same three-part id and dotted name as for an
                                            // Entity field, so the two kinds of reference produce
                                            // summaries that look alike.
                                            tempVariableIdentity.Id = entityVariable.Identity.Id + "_" + fields.Field.ID + "_" + childFields.Field.ID;
                                            tempVariableIdentity.DisplayName = tempVariableIdentity.Name = entityVariable.Identity.Name + "." + fields.Field.Name + "." + childFields.Field.Name;
                                            tempVariableIdentity.OwnerId = entityVariable.Identity.OwnerId;
                                            tempVariableIdentity.Version = entityVariable.Identity.Version;

                                            //set Variable Value
                                            attribute.Value = childFields.Field.Value;
                                            attribute.VariableType = VariableConverter.GetVariableTypeFromSimpleVariableType(this.ConvertToVariableFromEntityAttributeType(childFields.Field.Type));

                                            //set Variable Identity
                                            attribute.Identity = tempVariableIdentity;
                                            attributes.Add(attribute);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A plain field gives one summary with a two-part id, for example
                                // "V1_F3", and a name such as "Order.Total".
                                VariableSummary tempVariable = new VariableSummary();
                                VariableIdentity tempVariableIdentity = new VariableIdentity();
                                tempVariableIdentity.Id = entityVariable.Identity.Id + "_" + fields.Field.ID;
                                tempVariableIdentity.DisplayName = tempVariableIdentity.Name = entityVariable.Identity.Name + "." + fields.Field.Name;
                                tempVariableIdentity.OwnerId = entityVariable.Identity.OwnerId;
                                tempVariableIdentity.Version = entityVariable.Identity.Version;

                                tempVariable.Value = fields.Field.Value;
                                // Uses the same type mapping as the child summaries above.
                                tempVariable.VariableType = VariableConverter.GetVariableTypeFromSimpleVariableType(this.ConvertToVariableFromEntityAttributeType(fields.Field.Type));

                                tempVariable.Identity = tempVariableIdentity;
                                attributes.Add(tempVariable);
                            }
                        }
                    }
                }
            }

            return attributes;
        }

        /// <summary>
        /// Method to convert XML to an entity or list of entity fields.
        /// </summary>
        /// <param name="xmlData">Xml data to be casted.</param>
        /// <returns>Entity or list of entity fields.</returns>
        private object DeSerialize(string xmlData, Type dataType)
        {
            // Leading whitespace is trimmed because XML that begins with whitespace before its
            // declaration cannot be deserialized.
            using (TextReader reader = new StringReader(xmlData.TrimStart()))
            {
                // A new serializer is built for the requested type on every call; the result must
                // be cast by the caller to that same type.
                XmlSerializer innerSerializer = new XmlSerializer(dataType);
                return innerSerializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// Maps an entity field data type onto the simple variable type used when building
        /// summaries.
        /// </summary>
        private SimpleVariableType ConvertToVariableFromEntityAttributeType(ProcessDataType entityAttributeType)
        {
            switch (entityAttributeType)
            {
                // Integer, Decimal, Text and DateTime all become String, while Numeric, Money and
                // Date keep their own types.
                case ProcessDataType.Integer:
                case ProcessDataType.Decimal:
                case ProcessDataType.Text:
                case ProcessDataType.DateTime:
                    return SimpleVariableType.String;
                case ProcessDataType.Bool:
                    return SimpleVariableType.Boolean;
                case ProcessDataType.Binary:
                    return SimpleVariableType.Document;
                case ProcessDataType.Numeric:
                    return SimpleVariableType.Numeric;
                case ProcessDataType.Money:
                    return SimpleVariableType.CurrencyAmount;
                case ProcessDataType.Date:
                    return SimpleVariableType.Date;
                // Entity and EntityCollection fields both map to EntityVariable.
                case ProcessDataType.Entity:
                case ProcessDataType.EntityCollection:
                    return SimpleVariableType.EntityVariable;
                // Any data type not listed above falls back to String.
                default:
                    return SimpleVariableType.String;
            }
        }
    }
}

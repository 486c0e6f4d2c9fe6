/*
 * Gathers what an exported form depends on into the shared formInfo and securityTokenIdsCollection
 * fields: security token ids, tags, global data models, entity definitions (including ones nested
 * inside entity fields), business rules and web services. Definitions are looked up in the
 * preloaded allEntities, allBusinessRules and allWebServiceCollection, while tags and data models
 * come from TagReader and DataModelReader. Adds go through unique-add methods, so an artifact that
 * several forms or actions share is stored once. The parameterless GetEmbeddedEntities only
 * expands definitions already in formInfo.Entities, so entities from controls and actions must be
 * added before it runs if their nested definitions are to be exported.
 */
using System;
using System.Linq;
using DalsaTix.Common;
using DalsaTix.Common.Xml;
using DalsaTix.Core.DataModel;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Core.Tags;
using StringCollection = DalsaTix.Core.Model.StringCollection;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.DotNet;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Integration.Restful;
using DalsaTix.Common.ErrorHandling;
using System.Net.Http;
using System.Transactions;
using System.Xml.Serialization;

namespace DalsaTix.Core.ImportExport
{
    #region FormImporterExporter

    public partial class FormImporterExporter
    {
        /// <summary>
        /// Populates the Security Tokens Ids.
        /// </summary>
        /// <param name="form">The Form.</param>
        private void PopulateSecurityTokensIds(Form form)
        {
            // Tokens are first collected into a local collection and then merged one by one with
            // AddUniqueString, so ids from several forms accumulate in the field without
            // duplicates.
            StringCollection tokensIds = new StringCollection();
            form.GetSecurityTokens(form.Columns, tokensIds);
            foreach (string id in tokensIds)
            {
                securityTokenIdsCollection.AddUniqueString(id);
            }
        }

        /// <summary>
        /// Looks up the tags attached to the form's id under the given item type and records a
        /// TaggedItem for it.
        /// </summary>
        private void GetItemTagsInfo(FormIdentity formIdentity, TagItemType tagItemType)
        {
            TagItemIdentity tagItemIdentity = new TagItemIdentity();
            tagItemIdentity.Id = formIdentity.Id;
            tagItemIdentity.ItemType = tagItemType;

            TagReader tagReader = new TagReader();
            TagIdentityCollection tagForItem = tagReader.GetTagsForItem(tagItemIdentity);
            // A form with no tags adds no TaggedItem, so the export holds no empty tag entries.
            if (tagForItem.Count > 0)
            {
                TaggedItem taggedItem = new TaggedItem();
                taggedItem.ItemIdentity = tagItemIdentity;
                taggedItem.Tags = tagForItem;

                formInfo.TaggedItems.Add(taggedItem);
            }
        }

        /// <summary>
        /// Populate Global Datamodels
        /// </summary>
        /// <param name="formVariables">Form Variables list.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "requiered")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "requiered")]
        private void GetGlobalDataModels(FormVariableCollection formVariables)
        {

            // First pass: collects the identities of every global data model named by a
            // CEDataModel form variable.
            DataModelIdentityCollection allGlobalDataModelsIdentities = new DataModelIdentityCollection();

            // The variable type and the enum member are compared by their ToString names, not by
            // value.
            foreach (FormVariable formVariable in formVariables.FindAll(x => x.VariableType.ToString() == FormVariableType.CEDataModel.ToString()))
            {
                // The variable's value is JSON that must carry ModelIdentity.Id and
                // ModelIdentity.Name, each read through .Value; a null parse result skips the
                // variable.
                dynamic globalDataModelVar = JsonConverter.ConvertToObject(formVariable.Value.ToString(), typeof(object));
                if (globalDataModelVar != null)
                {
                    DataModelIdentity modelIdentity = new DataModelIdentity();
                    modelIdentity.Id = globalDataModelVar.ModelIdentity.Id.Value;
                    modelIdentity.Name = globalDataModelVar.ModelIdentity.Name.Value;
                    allGlobalDataModelsIdentities.AddUnique(modelIdentity);
                }
            }

            DataModelReader datamodelReader = new DataModelReader();
            StringCollection globalDataModelIDs = new StringCollection();
            // Deduplicates the ids, so two variables that reference model "A" give one id "A".
            globalDataModelIDs.AddUniqueRange(allGlobalDataModelsIdentities.Select(x => x.Id));

            // The collection is reset so that only the latest identities returned by the reader
            // are used from here on; if the reader returns null or nothing, it stays empty and the
            // rest of the method is skipped.
            allGlobalDataModelsIdentities = new DataModelIdentityCollection();

            if (globalDataModelIDs.Count > 0)
            {
                DataModelIdentityCollection latestGlobalModels = datamodelReader.GetLatestGlobalDataModelIdentities(globalDataModelIDs);
                if (latestGlobalModels != null && latestGlobalModels.Count > 0)
                {
                    foreach (var latestModel in latestGlobalModels)
                    {
                        allGlobalDataModelsIdentities.AddUnique(latestModel);
                    }
                }
            }

            if (allGlobalDataModelsIdentities.Count > 0)
            {
                globalDataModelIDs = new StringCollection();
                globalDataModelIDs.AddUniqueRange(allGlobalDataModelsIdentities.Select(x => x.Id));

                // The full models are fetched by the ids of the latest identities, not by the ids
                // originally stored in the variables.
                DataModelCollection globalDataModels = datamodelReader.GetGlobalDataModels(globalDataModelIDs, true);

                //This section is to check if global data model exist or not based on model id
                foreach (var dataModelId in globalDataModelIDs)
                {
                    // Each requested id must come back from the reader; a missing one throws a
                    // DataModelDoesNotExist user exception carrying that id, which stops the
                    // export.
                    if (globalDataModels.Find(x => x.Identity.Id == dataModelId) == null)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.DataModelDoesNotExist, null, dataModelId);
                    }
                }

                //Add data model to form since it is used in global variable
                if (globalDataModels != null && globalDataModels.Count > 0)
                {
                    // The global models are exported with the form because its variables depend on
                    // them; AddUniqueRange avoids duplicating models already added.
                    formInfo.DataModels.AddUniqueRange(globalDataModels);
                }

                TagReader tagReader = new TagReader();
                // Tags are looked up for each latest data model in the same way GetItemTagsInfo
                // handles forms, with item type DataModel, and only models with tags are recorded.
                foreach (DataModelIdentity dataModelIdentity in allGlobalDataModelsIdentities)
                {
                    TagItemIdentity tagItemIdentity = new TagItemIdentity();
                    tagItemIdentity.Id = dataModelIdentity.Id;
                    tagItemIdentity.ItemType = TagItemType.DataModel;

                    TagIdentityCollection tagForItem = tagReader.GetTagsForItem(tagItemIdentity);
                    if (tagForItem.Count > 0)
                    {
                        TaggedItem taggedItem = new TaggedItem();
                        taggedItem.ItemIdentity = tagItemIdentity;
                        taggedItem.Tags = tagForItem;

                        formInfo.TaggedItems.Add(taggedItem);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the Embedded entities.
        /// </summary>
        private void GetEmbeddedEntities()
        {
            //Get the embedded entities which are in the properties of entity fields
            SPPEntityDefinitionCollection embeddedEntities = new SPPEntityDefinitionCollection();

            // New definitions go into a separate collection and are merged after the loop, so
            // formInfo.Entities is not changed while it is being enumerated.
            foreach (SPPEntityDefinition embeddedEntity in formInfo.Entities)
            {
                GetEmbeddedEntities(embeddedEntity, embeddedEntities);
            }

            formInfo.Entities.AddUniqueRange(embeddedEntities);
        }

        /// <summary>
        /// Gets the embedded entities used in properties.
        /// </summary>
        /// <param name="entityDefinition">The entity definition.</param>
        /// <param name="embeddedEntities">The embedded entities.</param>
        private void GetEmbeddedEntities(SPPEntityDefinition entityDefinition, SPPEntityDefinitionCollection embeddedEntities)
        {

            // Reused across iterations; each Entity or EntityList field overwrites it before it is
            // read.
            string entityDefID = string.Empty;
            foreach (ProcessDataFieldEntity dataFieldEntity in entityDefinition.Entity.DataFieldsEntity.Fields)
            {
                // Only Entity and EntityList fields refer to other entity definitions; fields of
                // other types are ignored.
                if ((dataFieldEntity.Field.Type == ProcessDataType.EntityList || dataFieldEntity.Field.Type == ProcessDataType.Entity))
                {
                    if (dataFieldEntity.Field.Type == ProcessDataType.EntityList)
                    {
                        // An entity list is stored as XML of an array, and only its first element
                        // is used to find the definition; an empty array skips the field.
                        EntityField[] entityFields = (EntityField[])XmlConverter.ConvertFromXml(dataFieldEntity.Field.Value.ToString(), typeof(EntityField[]));
                        if (entityFields.Length == 0)
                        {
                            continue;
                        }
                        // For example, a list of three entity fields whose first element points at
                        // definition "X" yields "X"; the definitions of later elements are not
                        // read.
                        entityDefID = entityFields[0].EntityID.DefinitionID;
                    }
                    else
                        entityDefID = ((EntityField)XmlConverter.ConvertFromXml(dataFieldEntity.Field.Value.ToString(), typeof(EntityField))).EntityID.DefinitionID;

                    // Definitions already on the form are skipped, as they are exported anyway and
                    // the outer loop handles their nested fields.
                    if (formInfo.Entities.FindEntityDefinition(entityDefID) == null)
                    {
                        // An id missing from allEntities is silently ignored.
                        SPPEntityDefinition entityDef = allEntities.FindEntityDefinition(entityDefID);
                        // Checking embeddedEntities before recursing prevents endless recursion on
                        // cycles: if B references C and C references B, B is added, C is added
                        // while recursing into B, and C's field pointing back at B stops because B
                        // is already collected.
                        if (entityDef != null && embeddedEntities.FirstOrDefault(item => item.Identity.ID == entityDef.Identity.ID) == null)
                        {
                            embeddedEntities.AddUniqueEntityDefinition(entityDef);
                            GetEmbeddedEntities(entityDef, embeddedEntities);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the entities which are used in form controls.
        /// </summary>
        /// <param name="form">The form.</param>
        private void GetEntitiesUsedInFormControls(Form form)
        {
            // Each EntityInstance control names one entity definition by id; ids not found in
            // allEntities are skipped, and found ones are added once.
            foreach (FormControl formControl in form.GetFormControlsBasedOnType(FormControlType.EntityInstance))
            {
                EntityInstanceControl entityInstanceControl = formControl as EntityInstanceControl;
                SPPEntityDefinition entityDef = allEntities.FindEntityDefinition(entityInstanceControl.EntityDefinitionID.ID);
                if (entityDef != null)
                {
                    formInfo.Entities.AddUniqueEntityDefinition(entityDef);
                }
            }
        }

        /// <summary>
        /// Gets the web services, business rules and Business Entities used in the form.
        /// </summary>
        /// <param name="form">The Form.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Ok")]
        private void GetBusinessRulesAndEntitiesAndWebservicesToExport(Form form, bool exportBusinessRules)
        {
            // Each action type finds the id it depends on in a different place; types with no
            // dependencies, or not listed, leave formInfo unchanged.
            foreach (FormAction action in form.Actions)
            {
                switch (action.Identity.ActionType)
                {
                    case FormActionType.BusinessRule:
                        // Business rules are gathered only when the caller asks to export them;
                        // otherwise these actions add nothing.
                        if (exportBusinessRules)
                        {
                            BusinessRule businessRule = null;
                            // The rule id's location depends on the method: the first member of
                            // the second parameter for EvaluateBusinessRule, the first member of
                            // the first parameter for EvaluateBusinessRule2, and the first
                            // sub-member of that member for EvaluateBusinessRule3. Any other
                            // method name leaves businessRule null.
                            if (action.Method.Name == "EvaluateBusinessRule")
                            {
                                if (!string.IsNullOrEmpty(action.Method.Parameters[1].Member[0].Value))
                                {
                                    businessRule = allBusinessRules.FindBusinessRule(action.Method.Parameters[1].Member[0].Value);
                                }
                            }
                            else if (action.Method.Name == "EvaluateBusinessRule2")
                            {
                                if (!string.IsNullOrEmpty(action.Method.Parameters[0].Member[0].Value))  //businessRuleId 
                                {
                                    businessRule = allBusinessRules.FindBusinessRule(action.Method.Parameters[0].Member[0].Value);
                                }
                            }
                            else if(action.Method.Name == "EvaluateBusinessRule3")
                            {
                                if (!string.IsNullOrEmpty(action.Method.Parameters[0].Member[0].SubMember[0].Value))  // check businessRuleId
                                {
                                    businessRule = allBusinessRules.FindBusinessRule(action.Method.Parameters[0].Member[0].SubMember[0].Value);
                                }
                            }
                            // A rule id not found in allBusinessRules is skipped, and
                            // AddUniqueRule stores a rule used by several actions only once.
                            if (businessRule != null)
                            {
                                formInfo.BusinessRules.AddUniqueRule(businessRule);
                            }
                        }
                        break;
                    case FormActionType.WebService:
                        // SOAP-style web service actions carry the service id directly; an empty
                        // id or an unknown service adds nothing.
                        WebServiceAction webServiceAction = action as WebServiceAction;
                        if (!string.IsNullOrEmpty(webServiceAction.Id))
                        {
                            WebService webService = allWebServiceCollection.FindWebService(webServiceAction.Id);
                            if (webService != null)
                            {
                                formInfo.WebServices.AddUniqueWebService(webService);
                            }
                        }
                        break;
                    case FormActionType.RESTfulService:
                        // For RESTful actions, the helper pulls the member holding the service id
                        // out of the parameters; the service is looked up in the same collection
                        // and exported into the same WebServices list as SOAP ones.
                        Member webserviceMember = RestfulServiceHelper.GetWebServiceMember((action as RestfulServiceAction).Method.Parameters);
                        if (!string.IsNullOrEmpty(webserviceMember.Value))
                        {
                            WebService restfulService = allWebServiceCollection.FindWebService(webserviceMember.Value);
                            if (restfulService != null)
                            {
                                formInfo.WebServices.AddUniqueWebService(restfulService);
                            }
                        }
                        break;
                    case FormActionType.SaveEntity:
                    case FormActionType.DeleteEntity:
                        // Save and delete actions hold the entity definition id in the first
                        // member of the second parameter; the lookup and add are left to
                        // GetEntityDefinitionUsedInFormAction.
                        if (!string.IsNullOrEmpty(action.Method.Parameters[1].Member[0].Value))
                        {
                            GetEntityDefinitionUsedInFormAction(action.Method.Parameters[1].Member[0].Value);
                        }
                        break;
                    case FormActionType.LoadEntity:
                    case FormActionType.CopyEntity:
                        // Load and copy actions carry the definition id in EntityDefinitionId
                        // instead of in method parameters.
                        if (!string.IsNullOrEmpty(action.EntityDefinitionId))
                        {
                            GetEntityDefinitionUsedInFormAction(action.EntityDefinitionId);
                        }
                        break;
                    // These action types are matched explicitly but add no dependency to the
                    // export.
                    case FormActionType.GetEntities:
                        break;
                    case FormActionType.RunPreviewLibrary:
                        break;
                    case FormActionType.GenerateBarcode:
                        break;
                }
            }
        }

    }

    #endregion
}

/*
 * Exposes the write side of the generative AI integration, and each public method runs its
 * repository calls inside a transaction scope that is completed only after every step succeeds.
 * Generation is asynchronous: a request is stored as a pending worker task, and the Get methods
 * later read the stored item by that task's identity and turn its JSON into a process, decision
 * table, form, data model, lookup or translated strings. RAG integrations and MCP servers are both
 * persisted as integration sites whose settings are flattened into name/value pairs. Their OAuth
 * server links are rebuilt as integration references after the site is written.
 */
using Agility.Common.Validation;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.DataModel;
using DalsaTix.Core.GenerativeAI;
using DalsaTix.Core.Integration.AzureStorage;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Integration.MCP;
using DalsaTix.Core.Model.Integration.RagAI;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.References.Integration;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.OAuthServer;
using DalsaTix.Core.Security;
using DalsaTix.Core.Server;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using JsonConverter = DalsaTix.Common.Xml.JsonConverter;

namespace DalsaTix.Core.Integration.GenerativeAI
{
    /// <summary>
    /// Generative AI Integration Insert/Update/Delete API
    /// </summary>
    public class AIWriter
    {
        #region  .  Public methods  .
        #region AI Provider
        /// <summary>
        /// Adds a generative ai provider. 
        /// </summary>
        /// <param name="provider">Properties of the provider</param>
        /// <returns>Generative AI Provider Identity of the added provider</returns>
        public AIProviderIdentity AddAIProvider(AIProvider provider)
        {
            AIProviderIdentity identity = null;

            // Required is the System.Transactions option that joins an ambient transaction when
            // one exists and otherwise starts a new one, so these writer methods can be called
            // from inside a caller's scope.
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                identity = RepositoryFactory.CreateAIRepository().AddAIProvider(provider);

                // Complete is reached only when the repository call returns; if it throws, the
                // scope is disposed uncompleted and the insert is rolled back.
                ts.Complete();
            }

            // The identity is produced by the repository, not by this method, and it is only
            // returned once the transaction has been marked complete.
            return identity;
        }

        /// <summary>
        /// Updates a generative ai provider.
        /// </summary>
        /// <param name="provider">Properties of the provider</param>
        public void UpdateAIProvider(AIProvider provider)
        {
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // The whole provider object is handed to the repository in one call; this method
                // adds no validation of its own.
                RepositoryFactory.CreateAIRepository().UpdateAIProvider(provider);

                ts.Complete();
            }
        }

        /// <summary>
        /// Deletes a generative ai provider.
        /// </summary>
        /// <param name="providerIdentity">AI provider identity of the deleted AI provider</param>
        public void DeleteAIProvider(AIProviderIdentity providerIdentity)
        {
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // The delete runs inside its own Required scope, so when a caller already holds a
                // transaction it is rolled back together with that transaction.
                RepositoryFactory.CreateAIRepository().DeleteAIProvider(providerIdentity);

                ts.Complete();
            }
        }
        #endregion

        /// <summary>
        /// Cancel background process.
        /// </summary>
        /// <param name="workerTaskIdentity">WorkerTaskIdentity identity of the background process to cancel.</param>
        public void CancelGenerateItem(WorkerTaskIdentity workerTaskIdentity)
        {
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // Cancelling is delegated entirely to the repository using the worker task
                // identity returned earlier by GenerateItemAsync.
                RepositoryFactory.CreateAIRepository().CancelGenerateItem(workerTaskIdentity);

                ts.Complete();
            }
        }

        /// <summary>
        /// Generate work flow, form, decision table or any other.
        /// </summary>
        /// <param name="process">Item being generated.</param>
        /// <returns>Work Flow Worker Task Id.</returns>
        public string GenerateItemAsync(ItemToGenerate process)
        {
            string startGenerateActionId = string.Empty;

            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // AddWorkerTask validates the request, sanitises its prompts, serialises it and
                // inserts the worker task, all inside this scope, so a failed insert leaves no
                // partial task.
                startGenerateActionId = AddWorkerTask(process);

                ts.Complete();
            }

            // The returned string is the new worker task's GUID, which callers wrap in a
            // WorkerTaskIdentity to poll the Get methods or to cancel.
            return startGenerateActionId;
        }

        /// <summary>
        /// Get AI generated process.
        /// </summary>
        /// <param name="workerTaskIdentity">WorkerTaskIdentity identity of the background process to get.</param>
        /// <param name="resource">Resource wanting to retrieve the generated process.</param>
        /// <returns>Generated process.</returns>
        public GeneratedProcess GetGeneratedProcess(WorkerTaskIdentity workerTaskIdentity, ResourceIdentity resource)
        {
            // The result object is created before the lookup, so an unknown task id yields an
            // empty GeneratedProcess with only its constructor defaults rather than null.
            GeneratedProcess process = new GeneratedProcess();
            ItemToGenerate itemToGenerate = null;

            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // The stored item carries the status, the error details and the raw JSON produced
                // by the background task.
                itemToGenerate = RepositoryFactory.CreateAIRepository().GetGeneratedItem(workerTaskIdentity);

                if (itemToGenerate != null)
                {
                    process.Status = itemToGenerate.Status;

                    // Only a Success status is built into a process; every other status is
                    // reported through GetErrorMessageForGeneratedItem with the stored status left
                    // unchanged.
                    if (process.Status == GeneratedItemStatus.Success)
                    {
                        // Any failure while building the process is reported as an error message,
                        // and Status is set to Failed, as in the decision table getter.
                        try
                        {
                            process.Process = new ProcessBuilder().Build(itemToGenerate, resource);
                            // The raw JSON is set only after Build returns, so on failure
                            // ProcessJSON stays unset while Status becomes Failed.
                            process.ProcessJSON = itemToGenerate.ItemJson;
                        }
                        catch
                        {
                            process.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.AIGenerate_ProcessModelToHTMLFail);
                            process.Status = GeneratedItemStatus.Failed;
                        }
                    }
                    else
                    {
                        // Pending or failed items get their message here, which may be empty when
                        // the item has neither an error code nor an error message.
                        process.ErrorMessage = GetErrorMessageForGeneratedItem(itemToGenerate);
                    }
                }

                ts.Complete();
            }

            return process;
        }

        /// <summary>
        /// Get AI generated decision table.
        /// </summary>
        /// <param name="workerTaskIdentity">WorkerTaskIdentity identity of the background process to get.</param>
        /// <param name="resource">Resource wanting to retrieve the generated decision table.</param>
        /// <returns>Generated decision table.</returns>
        public GeneratedDecisionTable GetGeneratedDecisionTable(WorkerTaskIdentity workerTaskIdentity, ResourceIdentity resource)
        {
            // As with the process getter, a missing item leaves this object at its defaults, with
            // no status copied and no message.
            GeneratedDecisionTable decisionTable = new GeneratedDecisionTable();
            ItemToGenerate itemToGenerate = null;

            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                itemToGenerate = RepositoryFactory.CreateAIRepository().GetGeneratedItem(workerTaskIdentity);

                if (itemToGenerate != null)
                {
                    decisionTable.Status = itemToGenerate.Status;

                    // Status is copied first so that a build failure in the catch blocks below can
                    // downgrade Success to Failed.
                    if (decisionTable.Status == GeneratedItemStatus.Success)
                    {
                        try
                        {
                            // DecisionTableJSON is assigned after Build, so it stays unset
                            // whenever building throws.
                            decisionTable.DecisionTable = new DecisionTableBuilder().Build(itemToGenerate, resource);
                            decisionTable.DecisionTableJSON = itemToGenerate.ItemJson;
                        }
                        catch (FormatException)
                        {
                            // Format and null reference failures during building are both reported
                            // with the generic decision-table failure string.
                            decisionTable.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.AIGenerate_DecisionTableGenerationFail);
                            decisionTable.Status = GeneratedItemStatus.Failed;
                        }
                        catch (NullReferenceException)
                        {
                            decisionTable.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.AIGenerate_DecisionTableGenerationFail);
                            decisionTable.Status = GeneratedItemStatus.Failed;
                        }
                        catch (DalsaTix.Common.ErrorHandling.SystemException e)
                        {
                            // The type is fully qualified because both System and the
                            // error-handling namespace are imported, so an unqualified
                            // SystemException would be ambiguous; its own message is passed
                            // through as the error text.
                            decisionTable.ErrorMessage = e.Message;
                            decisionTable.Status = GeneratedItemStatus.Failed;
                        }
                        catch
                        {
                            // Any other exception type falls back to the generic failure string,
                            // so only the error-handling SystemException surfaces its own wording.
                            decisionTable.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.AIGenerate_DecisionTableGenerationFail);
                            decisionTable.Status = GeneratedItemStatus.Failed;
                        }
                    }
                    else
                    {
                        decisionTable.ErrorMessage = GetErrorMessageForGeneratedItem(itemToGenerate);
                    }
                }

                ts.Complete();
            }

            return decisionTable;
        }

        /// <summary>
        /// Get AI generated form.
        /// </summary>
        /// <param name="workerTaskIdentity">WorkerTaskIdentity identity of the background process to get.</param>
        /// <param name="resourceIdentity"> Resource wanting to retrieve the generated form</param>        
        /// <returns>Generated form.</returns>
        public GeneratedForm GetGeneratedForm(WorkerTaskIdentity workerTaskIdentity, ResourceIdentity resourceIdentity)
        {
            // A missing item leaves the form result at its constructor defaults.
            GeneratedForm generatedForm = new GeneratedForm();
            ItemToGenerate itemToGenerate = null;

            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                itemToGenerate = RepositoryFactory.CreateAIRepository().GetGeneratedItem(workerTaskIdentity);

                if (itemToGenerate != null)
                {
                    generatedForm.Status = itemToGenerate.Status;

                    if (generatedForm.Status == GeneratedItemStatus.Success)
                    {
                        // There is no try block here, so an exception from FormBuilder propagates
                        // to the caller and the scope is disposed without Complete.
                        generatedForm.Form = new FormBuilder().Build(itemToGenerate, resourceIdentity);
                        generatedForm.FormJSON = itemToGenerate.ItemJson;
                    }
                    else
                    {
                        // Non-success statuses produce a readable message, while Form and FormJSON
                        // are left unset.
                        generatedForm.ErrorMessage = GetErrorMessageForGeneratedItem(itemToGenerate);
                    }
                }

                ts.Complete();
            }

            return generatedForm;
        }

        /// <summary>
        /// Get AI generated data model.
        /// </summary>
        /// <param name="workerTaskIdentity">WorkerTaskIdentity identity of the background process to get.</param>        
        /// <returns>Generated data model.</returns>
        public GeneratedDataModel GetGeneratedDataModel(WorkerTaskIdentity workerTaskIdentity)
        {
            // A missing item leaves the data model result at its constructor defaults.
            GeneratedDataModel generatedDataModel = new GeneratedDataModel();
            ItemToGenerate itemToGenerate = null;

            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                itemToGenerate = RepositoryFactory.CreateAIRepository().GetGeneratedItem(workerTaskIdentity);

                if (itemToGenerate != null)
                {
                    generatedDataModel.Status = itemToGenerate.Status;

                    if (generatedDataModel.Status == GeneratedItemStatus.Success)
                    {
                        // The stored JSON is read as an AIDataModel wrapper that carries a name
                        // and the sample model JSON, each used separately below.
                        AIDataModel dataModel = JsonConverter.ConvertFromJson<AIDataModel>(itemToGenerate.ItemJson);

                        // DataModelJson is turned back into a JSON string because the builder
                        // takes sample JSON text rather than an object.
                        string sampleDataModelJSON = JsonConvert.SerializeObject(dataModel.DataModelJson);

                        // The builder infers the model's shape from the sample JSON, and the
                        // identity is then replaced with a new one.
                        generatedDataModel.DataModel = new DataModelBuilder().CreateFromSampleJSON(sampleDataModelJSON);
                        generatedDataModel.DataModel.Identity = new DataModelIdentity();
                        // A fresh GUID is generated on every call, so reading the same task twice
                        // gives two data models with different ids.
                        generatedDataModel.DataModel.Identity.Id = BinaryConverter.GenerateGuid();
                        generatedDataModel.DataModel.Identity.Name = dataModel.Name;
                        // DataModelJSON keeps the whole stored item JSON, including the name, not
                        // only the sample passed to the builder.
                        generatedDataModel.DataModelJSON = itemToGenerate.ItemJson;
                    }
                    else
                    {
                        generatedDataModel.ErrorMessage = GetErrorMessageForGeneratedItem(itemToGenerate);
                    }
                }

                ts.Complete();
            }

            return generatedDataModel;
        }

        /// <summary>
        /// Get AI generated Lookup.
        /// </summary>
        /// <param name="workerTaskIdentity">WorkerTaskIdentity identity of the background process to get.</param>        
        /// <returns>Generated lookup.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "This is required")]
        public GeneratedLookup GetGeneratedLookup(WorkerTaskIdentity workerTaskIdentity)
        {
            // Lookup, identity and item collection are created before the database read, so even
            // an unknown task returns a non-null lookup with no items.
            GeneratedLookup generatedLookup = new GeneratedLookup();
            generatedLookup.Lookup = new Model.Lookups.Lookup();
            generatedLookup.Lookup.Identity = new Model.Lookups.LookupIdentity();
            generatedLookup.Lookup.Items = new Model.Entities.ChoiceDataSourceEntityCollection();
            ItemToGenerate itemToGenerate = null;

            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                itemToGenerate = RepositoryFactory.CreateAIRepository().GetGeneratedItem(workerTaskIdentity);

                if (itemToGenerate != null)
                {
                    generatedLookup.Status = itemToGenerate.Status;

                    if (generatedLookup.Status == GeneratedItemStatus.Success)
                    {
                        // The item JSON is read as an AILookup whose LookupItems are raw JSON
                        // tokens that may be strings or objects.
                        AILookup lookup = JsonConverter.ConvertFromJson<AILookup>(itemToGenerate.ItemJson);

                        // ToArray takes a snapshot of the tokens so the loop below iterates a
                        // plain array.
                        var lookupItems = lookup.LookupItems.ToArray();

                        foreach (JToken lookupItem in lookupItems)
                        {
                            Model.Entities.ChoiceDataSourceEntity item = new Model.Entities.ChoiceDataSourceEntity();

                            // Object tokens use their name property and any other token is read as
                            // a string, so ["Red", {"name":"Blue"}] yields the two items Red/Red
                            // and Blue/Blue.
                            if (lookupItem is JObject)
                            {
                                JObject jObject = lookupItem as JObject;
                                // Display and value are both taken from the same name property; an
                                // object with no name gives null for both, because Newtonsoft
                                // converts a null token to a null string.
                                item.DisplayMember = (string)jObject.SelectToken("name");
                                item.ValueMember = (string)jObject.SelectToken("name");
                            }
                            else
                            {
                                // Value<string> on a non-object token reads its primitive value as
                                // text for both display and value.
                                item.DisplayMember = lookupItem.Value<string>();
                                item.ValueMember = lookupItem.Value<string>();
                            }

                            generatedLookup.Lookup.Items.Add(item);
                        }

                        // Only the name comes from the generated JSON; the audit and category
                        // fields below are fixed values set by this method.
                        generatedLookup.Lookup.Identity.Name = lookup.Name;
                        // The last modified user is always this fixed resource id, not the
                        // resource making the request.
                        generatedLookup.Lookup.LastModifiedUser = new ResourceIdentity() { Id = "7DF43CCDF24611D2804B00104B71BD15" };
                        // DateTime.Now records local server time, not UTC.
                        generatedLookup.Lookup.LastModifiedDate = DateTime.Now;
                        // Every generated lookup is placed in this fixed category identity
                        // regardless of the caller.
                        generatedLookup.Lookup.CategoryIdentity = new Model.Categories.CategoryIdentity() { Id = "201F370CA5164F76ADDD8EEEFF666AF7", Name = "Default Category" };
                        // LookupJSON keeps the unparsed item JSON next to the built lookup.
                        generatedLookup.LookupJSON = itemToGenerate.ItemJson;
                    }
                    else
                    {
                        generatedLookup.ErrorMessage = GetErrorMessageForGeneratedItem(itemToGenerate);
                    }
                }

                ts.Complete();
            }

            return generatedLookup;
        }

        /// <summary>
        /// Get AI generated translated strings.
        /// </summary>
        /// <param name="workerTaskIdentity">WorkerTaskIdentity identity of the background process to get.</param>        
        /// <returns>Translated strings.</returns>
        public TranslatedStrings GetTranslatedStrings(WorkerTaskIdentity workerTaskIdentity)
        {
            // A missing item leaves the result at its constructor defaults.
            TranslatedStrings translatedStrings = new TranslatedStrings();
            ItemToGenerate itemToGenerate = null;

            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                itemToGenerate = RepositoryFactory.CreateAIRepository().GetGeneratedItem(workerTaskIdentity);

                if (itemToGenerate != null)
                {
                    translatedStrings.Status = itemToGenerate.Status;

                    if (translatedStrings.Status == GeneratedItemStatus.Success)
                    {
                        // The stored JSON is deserialised straight into the collection; a
                        // deserialisation failure is not caught and propagates out of the
                        // uncompleted scope.
                        translatedStrings.LocalisedStrings = JsonConverter.ConvertFromJson<LocalisedStringCollection>(itemToGenerate.ItemJson);
                    }
                    else
                    {
                        translatedStrings.ErrorMessage = GetErrorMessageForGeneratedItem(itemToGenerate);
                    }
                }

                ts.Complete();
            }

            return translatedStrings;
        }

        /// <summary>
        /// Creates AI RAG Integration.
        /// </summary>
        /// <param name="aiRagIntegrationSettings">AI Rag integration settings</param>
        public void SaveAIRagIntegration(AIRagIntegrationSettings aiRagIntegrationSettings)
        {
            // Validation runs before the transaction scope opens, so a null argument fails without
            // touching the database.
            ArgumentValidator.ValidateForNotNull("aiRagIntegrationSettings", aiRagIntegrationSettings);

            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // The settings are flattened into an integration site before anything is written;
                // the site's identity is the settings identity, which later steps use as the key.
                IntegrationSite integrationSite = GenerateIntegrationSiteDetails(aiRagIntegrationSettings);

                // The site row is written first because the references and access tokens below are
                // keyed by the same identity id.
                RepositoryFactory.CreateIntegrationRepository().AddIntegrationSite(integrationSite);

                // First add any integrations
                AddIntegrationReferencesForAuthenticationType(aiRagIntegrationSettings);

                // Add Access Token References
                RepositoryFactory.CreateSecurityRepository().AddResourceAccessTokens(aiRagIntegrationSettings.ResourceAccessTokens, aiRagIntegrationSettings.Identity.Id, 0);

                ts.Complete();
            }
        }

        /// <summary>
        /// Updates AI RAG Integration.
        /// </summary>
        /// <param name="aiRagIntegrationSettings">AI Rag integration settings</param>
        public void UpdateAIRagIntegration(AIRagIntegrationSettings aiRagIntegrationSettings)
        {
            ArgumentValidator.ValidateForNotNull("aiRagIntegrationSettings", aiRagIntegrationSettings);

            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                IntegrationSite integrationSite = GenerateIntegrationSiteDetails(aiRagIntegrationSettings);

                // Update the db with detailed records
                RepositoryFactory.CreateIntegrationRepository().UpdateIntegrationSite(true, integrationSite);
                // First add any integration
                AddIntegrationReferencesForAuthenticationType(aiRagIntegrationSettings);

                // Update Access Token References
                ISecurityRepository securityRepository = RepositoryFactory.CreateSecurityRepository();
                // Access tokens are replaced rather than merged: every existing token for the id
                // is deleted, then the submitted collection is added, so tokens missing from the
                // request are removed.
                securityRepository.DeleteResourceAccessTokens(aiRagIntegrationSettings.Identity.Id, 0, true);
                securityRepository.AddResourceAccessTokens(aiRagIntegrationSettings.ResourceAccessTokens, aiRagIntegrationSettings.Identity.Id, 0);

                ts.Complete();
            }
        }

        /// <summary>
        /// Delete AI RAG Integration.
        /// </summary>
        /// <param name="integrationSiteIdentity">Integration Site Identity</param>
        public void DeleteAIRagIntegration(IntegrationSiteIdentity integrationSiteIdentity)
        {
            ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);

            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // The site and its access tokens are removed in the same transaction, so a failure
                // in either leaves both in place.
                RepositoryFactory.CreateIntegrationRepository().DeleteIntegrationSite(integrationSiteIdentity);
                RepositoryFactory.CreateSecurityRepository().DeleteResourceAccessTokens(integrationSiteIdentity.Id, 0, true);

                ts.Complete();
            }
        }

        /// <summary>
        /// Private Method to Generate Settings from Rag Settings Collection
        /// </summary>
        /// <param name="aiRagIntegrationSettings">AI Rag integration settings</param>
        private IntegrationSite GenerateIntegrationSiteDetails(AIRagIntegrationSettings aiRagIntegrationSettings)
        {
            // Name, identity and last-modified resource are copied straight from the settings; no
            // GUID is generated here, so callers must supply the identity.
            IntegrationSite integrationSite = new IntegrationSite
            {
                Name = aiRagIntegrationSettings.ID,
                Identity = aiRagIntegrationSettings.Identity,
                LastModifiedResource = aiRagIntegrationSettings.LastModifiedResource
            };

            // The whole RAG configuration, including the display name and description, is
            // serialised to XML and stored as one setting.
            string aiRagSettingsXML = XmlConverter.ConvertToXml(aiRagIntegrationSettings.RagConfigurationSettings);

            // AI Settings Collection
            integrationSite.IntegrationSiteSettings = new IntegrationSiteSettingCollection();
            // DisplayName and Description are also stored as separate plain settings alongside the
            // XML, so they can be read without parsing it.
            IntegrationSiteSetting setting = new IntegrationSiteSetting();
            setting.Name = "DisplayName";
            setting.Value = aiRagIntegrationSettings.RagConfigurationSettings.DisplayName;
            integrationSite.IntegrationSiteSettings.Add(setting);

            setting = new IntegrationSiteSetting();
            setting.Name = "Description";
            setting.Value = aiRagIntegrationSettings.RagConfigurationSettings.Description;
            integrationSite.IntegrationSiteSettings.Add(setting);

            setting = new IntegrationSiteSetting();
            setting.Name = "RagConfigurationSettings";
            setting.Value = aiRagSettingsXML;
            integrationSite.IntegrationSiteSettings.Add(setting);

            return integrationSite;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Adds a worker task to the database.
        /// </summary>
        /// <param name="process">Worker task to add.</param>
        /// <returns>Worker Task Id that have been added to the db.</returns>
        private string AddWorkerTask(ItemToGenerate process)
        {
            // Validation here covers direct calls as well as GenerateItemAsync, and it fails
            // before any GUID is generated.
            ArgumentValidator.ValidateForNotNull("process", process);
            // The same GUID becomes the task id and the return value, which is the handle for the
            // Get and Cancel methods.
            string processId = BinaryConverter.GenerateGuid();
            WorkerTask workerTask = new WorkerTask();
            workerTask.Identity.Id = processId;
            workerTask.TaskType = WorkerTaskType.GenerativeAIItemTask;
            workerTask.Status = WorkerTaskStatus.Pending;
            workerTask.Active = true;
            // DueDateTime is set to local now, so the task is due immediately.
            workerTask.DueDateTime = DateTime.Now;
            // 300 seconds gives a five-minute TakenTimeoutPeriodInSeconds for the task.
            workerTask.TakenTimeoutPeriodInSeconds = 300;
            // The prompts are cleaned in place, so the caller's ItemToGenerate is changed too;
            // this must happen before ConvertToXml, because the request is stored as XML.
            for (int i = 0; i < process.InputPrompts.Count; i++)
            {
                process.InputPrompts[i] = XmlConverter.RemoveUnsupportedSpecialCharactersInXml(process.InputPrompts[i]);
            }
            // The whole request, with its cleaned prompts, is stored as the task's DataXML
            // payload.
            workerTask.DataXML = XmlConverter.ConvertToXml(process);
            RepositoryFactory.CreateServerRepository().AddWorkerTask(workerTask, false);

            return processId;
        }

        /// <summary>
        /// Gets the human readable error message for the generated item.
        /// </summary>
        /// <param name="itemToGenerate">Item To Generate to get error message.</param>
        /// <returns>Error Message for the itemToGenerate.</returns>
        private string GetErrorMessageForGeneratedItem(ItemToGenerate itemToGenerate)
        {
            // The message is chosen in a fixed order: no code gives the raw message, the
            // undefined-message code also gives the raw message, the response-generation failure
            // code gives the localised text plus the raw message, and any other code gives only
            // the localised text.
            string errorMessage = string.Empty;

            // ErrorCode is nullable; a null code means only the free-text ErrorMessage recorded by
            // the background task is available.
            if (itemToGenerate.ErrorCode != null)
            {
                // For this code, the raw message is inserted through the localised template with
                // invariant formatting and appended to the localised error text, so both the
                // general failure and the returned detail appear.
                if (itemToGenerate.ErrorCode == ErrorCode.AIGenerate_UnableToGenerateGeminiResponse)
                {
                    errorMessage = ErrorStrings.GetErrorString(itemToGenerate.ErrorCode.Value) + string.Format(System.Globalization.CultureInfo.InvariantCulture,
                        Agility.Common.Strings.GetString(Agility.Common.StringName.AIGeminiErrorMessage), itemToGenerate.ErrorMessage);
                }
                else if (itemToGenerate.ErrorCode == ErrorCode.AIGenerate_ErrorMessageCodeNotDefined)
                {
                    // This code marks an error with no localised string, so the stored text is
                    // shown as it is.
                    errorMessage = itemToGenerate.ErrorMessage;
                }
                else
                {
                    // Any other code is shown by its localised string alone, and the stored
                    // ErrorMessage is dropped.
                    errorMessage = ErrorStrings.GetErrorString(itemToGenerate.ErrorCode.Value);
                }
            }
            else
            {
                // This branch can return null or empty when the task recorded neither a code nor a
                // message.
                errorMessage = itemToGenerate.ErrorMessage;
            }

            return errorMessage;
        }
        #endregion

        #region MCP Server
        /// <summary>
        /// Creates an MCP server.
        /// </summary>
        /// <param name="mcpServer">MCP server to create</param>
        public void AddMCPServer(MCPServer mcpServer)
        {
            // A null server fails before the scope is opened.
            ArgumentValidator.ValidateForNotNull("mcpServer", mcpServer);

            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // The conversion may generate a new id, and it also validates the location against
                // the service URL whitelist, so an invalid URL throws before anything is written.
                IntegrationSite integrationSite = GenerateIntegrationSiteDetailsForMCPServer(mcpServer);

                // The site is added before its references because the references below are keyed
                // by the site's id.
                RepositoryFactory.CreateIntegrationRepository().AddIntegrationSite(integrationSite);

                // First add any integrations
                UpdateIntegrationSiteReferences(integrationSite);

                ts.Complete();
            }
        }

        /// <summary>
        /// Updates an MCP server.
        /// </summary>
        /// <param name="mcpServer">MCP server to update</param>
        public void UpdateMCPServer(MCPServer mcpServer)
        {
            ArgumentValidator.ValidateForNotNull("mcpServer", mcpServer);

            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // The same conversion as for add is used, so an update with an empty id would get
                // a new GUID rather than matching the existing site.
                IntegrationSite integrationSite = GenerateIntegrationSiteDetailsForMCPServer(mcpServer);

                // Update the db with detailed records
                RepositoryFactory.CreateIntegrationRepository().UpdateIntegrationSite(true, integrationSite);

                // First add any integration
                UpdateIntegrationSiteReferences(integrationSite);

                ts.Complete();
            }
        }

        /// <summary>
        /// Deletes an MCP server.
        /// </summary>
        /// <param name="integrationSiteIdentity">Integration Site Identity</param>
        public void DeleteMCPServer(IntegrationSiteIdentity integrationSiteIdentity)
        {
            ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);

            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // Only the integration site is deleted here; this method makes no access-token
                // call.
                RepositoryFactory.CreateIntegrationRepository().DeleteIntegrationSite(integrationSiteIdentity);

                ts.Complete();
            }
        }

        /// <summary>
        /// Private Method to Generate Settings from MCPServer
        /// </summary>
        /// <param name="mcpServer">MCP Server</param>
        private IntegrationSite GenerateIntegrationSiteDetailsForMCPServer(MCPServer mcpServer)
        {
            IntegrationSite integrationSite = new IntegrationSite();

            // A missing or empty id gets a new GUID, but only on the site; mcpServer.Identity.Id
            // is not updated, so the caller cannot read the new id from its own object.
            if (string.IsNullOrEmpty(mcpServer.Identity.Id))
            {
                integrationSite.Identity.Id = BinaryConverter.GenerateGuid();
            }
            else
            {
                integrationSite.Identity.Id = mcpServer.Identity.Id;
            }
            // Every MCP site gets this fixed add-in identity, and UpdateIntegrationSiteReferences
            // maps it to an integration type.
            integrationSite.Identity.AddInId.Id = "A8D90EC3527C4A67989C191E24AB429A";
            integrationSite.Identity.AddInId.Name = "MCPServer";
            integrationSite.Identity.CategoryId = mcpServer.Identity.CategoryId;
            integrationSite.LastModifiedDate = DateTime.Now;
            integrationSite.LastModifiedResource = mcpServer.LastModifiedResource;
            // Only a non-empty location is checked against the whitelist; an empty or null
            // location is copied through without a check.
            if (!string.IsNullOrEmpty(mcpServer.Identity.Location))
            {
                WhitelistValidator.ValidateForServiceUrlWhitelist(mcpServer.Identity.Location);
            }
            integrationSite.Identity.Location = mcpServer.Identity.Location;
            integrationSite.Name = mcpServer.Id;
            // The custom tools are serialised before the settings are built, so they can be added
            // as the final setting.
            string customProcessTools = XmlConverter.ConvertToXml(mcpServer.CustomProcessTools);

            // Settings Collection
            integrationSite.IntegrationSiteSettings = new IntegrationSiteSettingCollection();
            IntegrationSiteSetting setting = new IntegrationSiteSetting();
            setting.Name = "DisplayName";
            setting.Value = mcpServer.DisplayName;
            integrationSite.IntegrationSiteSettings.Add(setting);

            setting = new IntegrationSiteSetting();
            setting.Name = "AuthenticationType";
            // The enum name is stored as text, for example "APIKey".
            setting.Value = mcpServer.AuthenticationType.ToString();
            integrationSite.IntegrationSiteSettings.Add(setting);

            // Which extra settings are added depends on the type: OAuth adds one, APIKey adds two,
            // CustomAuth adds one and any other type adds none, giving four, five, four or three
            // settings in total.
            if (mcpServer.AuthenticationType == MCPAuthenticationType.OAuth)
            {
                setting = new IntegrationSiteSetting();
                setting.Name = "OAuthServer";
                // Only the OAuth server's name is stored; UpdateIntegrationSiteReferences later
                // resolves it to a full identity by that name, and OAuthServer must be non-null on
                // this path.
                setting.Value = mcpServer.OAuthServer.Name;
                integrationSite.IntegrationSiteSettings.Add(setting);
            }
            else if (mcpServer.AuthenticationType == MCPAuthenticationType.APIKey)
            {
                setting = new IntegrationSiteSetting();
                setting.Name = "APIKeyHeaderName";
                setting.Value = mcpServer.APIKeyHeaderName;
                integrationSite.IntegrationSiteSettings.Add(setting);

                setting = new IntegrationSiteSetting();
                setting.Name = "APIKey";
                setting.Value = mcpServer.APIKey;
                integrationSite.IntegrationSiteSettings.Add(setting);
            }
            else if (mcpServer.AuthenticationType == MCPAuthenticationType.CustomAuth)
            {
                // The credential secret variable names are stored as one XML-serialised setting
                // value.
                setting = new IntegrationSiteSetting();
                setting.Name = "CredentialsSecretNameVars";
                setting.Value = XmlConverter.ConvertToXml(mcpServer.CredentialsSecretNameVars);
                integrationSite.IntegrationSiteSettings.Add(setting);
            }


            // CustomProcessTools is added for every authentication type and is always the last
            // setting.
            setting = new IntegrationSiteSetting();
            setting.Name = "CustomProcessTools";
            setting.Value = customProcessTools;
            integrationSite.IntegrationSiteSettings.Add(setting);

            return integrationSite;
        }

        /// <summary>
        /// Updates the reference data for the MCP Server.
        /// </summary>
        /// <param name="site">Integration site</param>
        private void UpdateIntegrationSiteReferences(IntegrationSite site)
        {
            // This stays null unless a non-empty OAuthServer setting is found, and only then is a
            // reference written.
            OAuthServerIdentity oauthServerIdentity = null;

            // The integration type is derived from the add-in id, not passed in, so it follows the
            // fixed id set during conversion.
            IntegrationType integrationType = Enums.GetIntegrationType(site.Identity.AddInId.Id);
            // Find the references
            IntegrationSiteSetting settingOAuthServer = ((List<IntegrationSiteSetting>)site.IntegrationSiteSettings).FirstOrDefault(x => x.Name == "OAuthServer");
            // The cast requires IntegrationSiteSettings to be a List<IntegrationSiteSetting>, or
            // an InvalidCastException is thrown; a missing or empty OAuthServer setting leaves no
            // OAuth server to link.
            if (settingOAuthServer != null && !string.IsNullOrEmpty(settingOAuthServer.Value))
            {
                oauthServerIdentity = new OAuthServerIdentity() { Name = settingOAuthServer.Value };
            }

            // Existing references are always deleted first, so moving a server from OAuth to
            // APIKey clears its old OAuth reference and adds nothing back.
            IIntegrationRepository repository = RepositoryFactory.CreateIntegrationRepository();
            // Now delete the existing references from the db.
            repository.DeleteIntegrationReferences(site.Identity.Id);

            if (oauthServerIdentity != null)
            {
                // The identity built from the name alone is resolved by the reader, and the
                // returned Id and Name are the ones stored in the reference.
                OAuthServerIdentity fulloAuthServer = (new OAuthServerReader()).GetOAuthServerIdentity(oauthServerIdentity);
                IntegrationReferenceCollection references = new IntegrationReferenceCollection();
                references.Add(new IntegrationReference(fulloAuthServer.Id, fulloAuthServer.Name, IntegrationReferenceType.OAuthServer));
                // Passing this method's repository instance lets the add use the same repository
                // that just deleted the old references.
                this.UpdateIntegrationReferences(site.Identity.Id, integrationType, references, repository);
            }
        }

        /// <summary>
        /// Updates the references for an integration.
        /// </summary>
        /// <param name="integrationId">Integration Id</param>
        /// <param name="integrationType">Integration Type</param>
        /// <param name="references">Integration References.</param>
        /// <param name="integarationRepository">Repository implementating IIntegrationRepository.</param>
        public void UpdateIntegrationReferences(string integrationId, IntegrationType integrationType, IntegrationReferenceCollection references, IIntegrationRepository integarationRepository)
        {
            // Both arguments are validated, but integrationId is not.
            ArgumentValidator.ValidateForNotNull("references", references);
            ArgumentValidator.ValidateForNotNull("integarationRepository", integarationRepository);

            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // An empty collection writes nothing, yet the scope is still completed, so a call
                // with no references succeeds without error.
                if (references.Count > 0)
                {
                    integarationRepository.AddIntegrationReferences(integrationId, integrationType, references);
                }

                ts.Complete();
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Private Method to Generate AI Rag Integration References
        /// </summary>
        /// <param name="aiRagIntegrationSettings">AI Rag integration settings</param>
        private void AddIntegrationReferencesForAuthenticationType(AIRagIntegrationSettings aiRagIntegrationSettings)
        {
            // The collection collects the distinct OAuth servers used by the RAG settings, across
            // three sections.
            IntegrationReferenceCollection integrationReferenceCollection = new IntegrationReferenceCollection();
            
            #region " AI Provider Integration References "

            // OAuth2 Authentication
            if (aiRagIntegrationSettings.RagConfigurationSettings.RagAIProviderSearchSettings.AzureRagAIProviderSearchSettings.AIProviderAuthenticationType == AIProviderAuthenticationType.OAuth2)
            {
                // The provider reference is added first and without a duplicate check, because the
                // collection is still empty at this point.
                integrationReferenceCollection.Add(new IntegrationReference
                {
                    ReferenceId = aiRagIntegrationSettings.RagConfigurationSettings.RagAIProviderSearchSettings.AzureRagAIProviderSearchSettings.AIProviderOAuthServer.Id,
                    ReferenceName = aiRagIntegrationSettings.RagConfigurationSettings.RagAIProviderSearchSettings.AzureRagAIProviderSearchSettings.AIProviderOAuthServer.Name,
                    ReferenceType = IntegrationReferenceType.OAuthServer
                });
            }

            #endregion

            #region " Document Storage Integration References "

            // OAuth2 Authentication
            if (aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.AISearchAuthenticationType == AISearchAuthenticationType.OAuthServer &&
                !integrationReferenceCollection.Any(i => i.ReferenceId == aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.AISearchOAuthServer.Id))
            {
                // A reference is skipped when an OAuth server with the same Id is already present;
                // for example, if the provider and search both use server "X", only one reference
                // for "X" is stored.
                integrationReferenceCollection.Add(new IntegrationReference
                {
                    ReferenceId = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.AISearchOAuthServer.Id,
                    ReferenceName = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.AISearchOAuthServer.Name,
                    ReferenceType = IntegrationReferenceType.OAuthServer
                });
            }

            // The embedding check compares against references already added, so an OAuth server
            // shared with the provider or the search is stored once.
            if (aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.EmbeddingAuthenticationType == AIProviderAuthenticationType.OAuth2 &&
                !integrationReferenceCollection.Any(i => i.ReferenceId == aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.EmbeddingOAuthServer.Id))
            {
                integrationReferenceCollection.Add(new IntegrationReference
                {
                    ReferenceId = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.EmbeddingOAuthServer.Id,
                    ReferenceName = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.EmbeddingOAuthServer.Name,
                    ReferenceType = IntegrationReferenceType.OAuthServer
                });
            }

            #endregion

            #region " Document Chunking Integration References "

            // Document chunking gets the same de-duplication by ReferenceId, so at most four
            // references are collected and only distinct server ids are kept.
            if (aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentChunkingSettings.AzureRagDocumentChunkingSettings.AzureDocIntelligenceAuthenticationType == DocIntelAuthenticationType.OAuth2 &&
                !integrationReferenceCollection.Any(i => i.ReferenceId == aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentChunkingSettings.AzureRagDocumentChunkingSettings.AzureDocIntelligenceOAuthServer.Id))
            {
                integrationReferenceCollection.Add(new IntegrationReference
                {
                    ReferenceId = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentChunkingSettings.AzureRagDocumentChunkingSettings.AzureDocIntelligenceOAuthServer.Id,
                    ReferenceName = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentChunkingSettings.AzureRagDocumentChunkingSettings.AzureDocIntelligenceOAuthServer.Name,
                    ReferenceType = IntegrationReferenceType.OAuthServer
                });
            }

            #endregion

            #region " Updates Integration References "

            // References are written only when at least one OAuth server is used. With none,
            // existing references are removed.
            if (integrationReferenceCollection.Count > 0)
            {
                // The identity id of the settings, which is also the integration site id, keys the
                // references, and the type is fixed to the RAG integration setting.
                new IntegrationWriter().UpdateIntegrationReferences(
                    aiRagIntegrationSettings.Identity.Id,
                    IntegrationType.AIRagIntegrationSetting,
                    integrationReferenceCollection
                );
            }
            else
            {
                // With no OAuth server in use, the site's existing references are deleted, so
                // switching every section away from OAuth leaves none behind.
                RepositoryFactory.CreateIntegrationRepository().DeleteIntegrationReferences(aiRagIntegrationSettings.Identity.Id);
            }

            #endregion
        }
        #endregion
    }
}

/*
 * Answers read-style server queries, nearly all through one pattern. Each method validates its
 * arguments where it checks them, opens a TransactionScope from TransactionFactory requesting
 * TransactionScopeOption.Suppress, builds a fresh server repository from RepositoryFactory, makes
 * one repository call, completes the scope and returns what the repository gave back. No state is
 * kept between calls, and each call gets its own repository instance. GetEntityName adds a probing
 * loop that finds a free "CopyNOf_" name. GetNavigationMenu post-processes its result after the
 * scope closes. The identity-list overload of GetNavigationMenus2 opens no scope of its own and
 * instead calls GetNavigationMenu once per identity.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Checklists;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.WorkAllocation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Forms;


namespace DalsaTix.Core.Server
{
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
    public partial class ServerReader
    {

        /// <summary>
        /// Reports whether the repository already knows the given entity definition identity. The
        /// identity is forwarded without a null check here, so handling of a null identity is left
        /// to the repository.
        /// </summary>
        public bool DoesEntityDefinitionAlreadyExist(SPPEntityDefinitionIdentity entityDefinitionIdentity)
        {
            bool result = false;
            // Suppress is the TransactionScope option under which enclosed work runs with no
            // ambient transaction, so this lookup is not meant to join a transaction the caller
            // may have open.
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
                result = serverRepository.DoesEntityDefinitionExist(entityDefinitionIdentity);
                // Complete is reached only when the repository call returns normally; an exception
                // leaves the using block through Dispose alone and skips the return below.
                transaction.Complete();
            }
            return result;
        }

        /// <summary>
        /// Checks lookup name exists or not
        /// </summary>
        /// <param name="name">Name</param>
        /// <returns>This method returns flag name exists or not</returns>
        public bool DoesLookupNameExists(string name, string categoryId)
        {
            bool flag = false;
            #pragma warning disable 56502 // Temporarily disable warning 'Avoid constructs that might cause deadlocks'
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Existence is judged only by GetLookupId returning a non-null value; the id
                // itself is discarded. Both name and categoryId are forwarded unchecked, and the
                // category narrows the lookup, so the same name can exist in one category and not
                // in another.
                if (RepositoryFactory.CreateServerRepository().GetLookupId(name, categoryId) != null)
                {
                    flag = true;
                }

                transaction.Complete();
            }
            #pragma warning restore 56502

            return flag;
        }

        /// <summary>
        /// Returns a definition name in the category that does not clash with any other definition.
        /// If name is free, or is held by currentDef itself, name comes back unchanged. Otherwise
        /// "Copy1Of_name", "Copy2Of_name" and so on are probed in order until one is free or
        /// belongs to currentDef. Example: "Invoice" is taken by another definition and
        /// "Copy1Of_Invoice" is taken too, so the result is "Copy2Of_Invoice" if that is unused.
        /// All probes use one repository inside one suppressed scope.
        /// </summary>
        public string GetEntityName(string name, string categoryId, SPPEntityDefinition currentDef)
        {
            string entityName = name;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
                SPPEntityDefinition entityDef = new SPPEntityDefinition();
                entityDef = serverRepository.GetSPPEntityDefinitionDetails(name, categoryId);

                // workToDo becomes true only when the plain name is held by a definition whose
                // Identity.ID differs from currentDef's. When currentDef is null, any existing
                // definition with the name counts as a clash.
                bool workToDo = false;
                if (entityDef != null)
                {
                    if (currentDef != null)
                    {
                        if (entityDef.Identity.ID != currentDef.Identity.ID)
                            workToDo = true;
                    }
                    else
                        workToDo = true;
                }

                if (workToDo)
                {
                    bool done = false;
                    // Numbering starts at 1, so the first candidate is "Copy1Of_name" and never
                    // "Copy0Of_name".
                    int i = 1;
                    while (!done)
                    {
                        // Each pass assumes the candidate is usable and flips done back to false
                        // only when a different definition already owns it. The loop therefore
                        // ends at the first free name or at the first name owned by currentDef,
                        // and it has no other bound.
                        done = true;
                        // Each candidate is built from the original name, never from the previous
                        // candidate, so names do not nest into "Copy1Of_Copy1Of_".
                        // InvariantCulture keeps the counter as plain digits whatever the server
                        // culture is.
                        entityName = string.Format(CultureInfo.InvariantCulture, "Copy{0}Of_{1}", i, name);
                        entityDef = serverRepository.GetSPPEntityDefinitionDetails(entityName, categoryId);

                        if (entityDef != null)
                        {
                            if (currentDef != null)
                            {
                                // This is the same ownership rule as above: a candidate already
                                // held by currentDef counts as available, so renaming a definition
                                // to its own existing copy name keeps that name.
                                if (entityDef.Identity.ID != currentDef.Identity.ID)
                                {
                                    done = false;
                                    i++;
                                }
                            }
                            else
                            {
                                done = false;
                                i++;
                            }
                        }
                    }
                }
                
                // The scope is completed only after the loop finishes, so an exception from any
                // probe abandons the whole search.
                transaction.Complete();
            }
            return entityName;
        }

        /// <summary>
        /// Returns the version identities that the repository lists for the given rule identity.
        /// The identity is forwarded without validation.
        /// </summary>
        public BusinessRuleIdentityCollection GetRuleVersions(BusinessRuleIdentity businessRuleIdentity)
        {
            BusinessRuleIdentityCollection businessRuleIdCollection = new BusinessRuleIdentityCollection();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The repository's result replaces the empty collection created above. The caller
                // therefore receives exactly what the repository returns, and the initial instance
                // is never handed out.
                businessRuleIdCollection = RepositoryFactory.CreateServerRepository().GetBusinessRuleVersions(businessRuleIdentity);
                transaction.Complete();
            }

            return businessRuleIdCollection;
        }

        /// <summary>
        /// Asks the repository whether the event definition already exists. No argument check is
        /// made before the call.
        /// </summary>
        public bool IsBusinessEventExists(EventDefinition eventDefinition)
        {
            bool isBusinessEventExist = false;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                isBusinessEventExist = RepositoryFactory.CreateServerRepository().IsBusinessEventExists(eventDefinition);
                transaction.Complete();
            }

            return isBusinessEventExist;
        }

        public NoteCollection GetNotes(string ownerId, NoteFilter noteFilter)
        {
            // ownerId must be non-null and non-empty, and it is checked before any scope or
            // repository is created, so bad input fails without touching the store. noteFilter is
            // forwarded unchecked.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ownerId", ownerId);
            NoteCollection noteResult = new NoteCollection();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                noteResult = RepositoryFactory.CreateServerRepository().GetNotes(ownerId, noteFilter);
                transaction.Complete();
            }

            return noteResult;
        }

        /// <summary>
        /// Counts the notes for an owner that match the given status code. The short status is
        /// passed through as is, with no range check.
        /// </summary>
        public int GetNoteCount(string ownerId, short status)
        {
            // This is the same owner check as GetNotes, so an empty owner id is rejected rather
            // than counted as zero notes.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ownerId", ownerId);
            int noteCount = 0;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                noteCount = RepositoryFactory.CreateServerRepository().GetNoteCount(ownerId, status);
                transaction.Complete();
            }

            return noteCount;
        }
        /// <summary>
        /// Returns the page renditions exactly as the repository supplies them, under the same
        /// suppressed scope pattern.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Needed")]
        public PageRenditionCollection GetPageRenditions()
        {
            PageRenditionCollection pageRenditionCollection = new PageRenditionCollection();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                pageRenditionCollection = RepositoryFactory.CreateServerRepository().GetPageRenditions();
                transaction.Complete();
            }

            return pageRenditionCollection;
        }
        /// <summary>
        /// Returns the reporting tags exactly as the repository supplies them. There are no
        /// parameters and no filtering here.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Needed")]
        public ReportingTagCollection GetReportingTags()
        {
            ReportingTagCollection reportingTagCollection = new ReportingTagCollection();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                reportingTagCollection = RepositoryFactory.CreateServerRepository().GetReportingTags();
                transaction.Complete();
            }

            return reportingTagCollection;
        }

        /// <summary>
        /// Process all the events in the independent and dependent event list for a schema update of the data field corresponding to the data field id.
        /// </summary>
        /// <param name="dataFieldId">Id of the data field whose schema was updated.</param>
        /// <returns>Returns true if processing succeeded.</returns>
        public bool ProcessDataFieldUsedInEvent(string dataFieldId)
        {
            // An empty or null id is rejected before the repository runs the event processing, so
            // the repository never receives a blank data field id.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("dataFieldId", dataFieldId);
            bool isSucceeded = false;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // All event processing happens inside the repository. This method only relays its
                // success flag and adds no retry and no rollback of its own.
                isSucceeded = RepositoryFactory.CreateServerRepository().ProcessDataFieldUsedInEvent(dataFieldId);
                transaction.Complete();
            }

            return isSucceeded;
        }

        /// <summary>
        /// This method returns all the Entity Definition Summaries
        /// </summary>
        /// <returns>Entity Definition Summaries</returns>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public EntitySummaryCollection GetEntitySummaries()
        {
            // The empty collection is only a placeholder that the repository result overwrites.
            // The caller gets whatever GetEntitySummaries returns.
            EntitySummaryCollection entitySummaries = new EntitySummaryCollection();

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                entitySummaries = RepositoryFactory.CreateServerRepository().GetEntitySummaries();
                transaction.Complete();
            }

            return entitySummaries;
        }

        public bool IsWorkQueueDefinitionInUse(string definitionId)
        {
            bool isDefinitionInUse = false;

            // Validation comes after the default is set but before the scope opens, so an invalid
            // id throws instead of returning false.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("definitionId", definitionId);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                isDefinitionInUse = RepositoryFactory.CreateServerRepository().IsWorkQueueDefinitionInUse(definitionId);
                transaction.Complete();
            }
            return isDefinitionInUse;
        }

        /// <summary>
        /// This method retrieves all the work allocation rules that can be used for the given entity category.
        /// </summary>
        /// <param name="categoryId">The id of the entity category.</param>
        /// <returns>A collection of work allocation rule summaries.</returns>
        public WorkAllocationRuleSummaryCollection GetWorkAllocationRulesForCategory(string categoryId)
        {
            // categoryId must be non-empty. The repository decides which rule summaries apply to
            // that category.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("categoryId", categoryId);
            WorkAllocationRuleSummaryCollection workAllocationRuleSummaries = new WorkAllocationRuleSummaryCollection();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                workAllocationRuleSummaries = RepositoryFactory.CreateServerRepository().GetWorkAllocationRulesForCategory(categoryId);
                transaction.Complete();
            }

            return workAllocationRuleSummaries;
        }

        /// <summary>
        /// This method retrieves a work allocation rule object for the specified rule id.
        /// </summary>
        /// <param name="workAllocationRuleIdentity">A work allocation rule identity object containing the rule id.</param>
        /// <returns>A work allocation rule object containing the work allocation rule.</returns>
        public WorkAllocationRuleEntity GetWorkAllocationRule(WorkAllocationRuleIdentity workAllocationRuleIdentity)
        {
            // Only the identity object is checked for null. Its Id is what the repository
            // receives, and that Id is not checked here.
            ArgumentValidator.ValidateForNotNull("workAllocationRuleIdentity", workAllocationRuleIdentity);
            WorkAllocationRuleEntity workAllocationRule = new WorkAllocationRuleEntity();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                workAllocationRule = RepositoryFactory.CreateServerRepository().GetWorkAllocationRule(workAllocationRuleIdentity.Id);
                transaction.Complete();
            }

            return workAllocationRule;
        }

        /// <summary>
        /// This method retrieves all work allocation rules that exist in the server.
        /// </summary>
        /// <returns>A collection of work allocation rule objects with each representing a rule.</returns>
        public WorkAllocationRuleEntityCollection GetWorkAllocationRules(string sessionId)
        {
            // sessionId is forwarded to the repository without validation. The repository
            // determines how the session affects which rules are returned.
            WorkAllocationRuleEntityCollection workAllocationRules = new WorkAllocationRuleEntityCollection();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                workAllocationRules = RepositoryFactory.CreateServerRepository().GetWorkAllocationRules(sessionId);
                transaction.Complete();
            }
            return workAllocationRules;
        }

        /// <summary>
        /// This method retrieves scripting default settings
        /// </summary>
        /// <returns>Script Engine with default settings.</returns>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public ScriptingEngine GetScriptSettingDefaults()
        {
            // The newly constructed engine is replaced by the repository's defaults, so the
            // constructor's own defaults never reach the caller.
            ScriptingEngine defaultScriptingEngine = new ScriptingEngine();

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                defaultScriptingEngine = RepositoryFactory.CreateServerRepository().GetScriptSettingDefaults();
                transaction.Complete();
            }

            return defaultScriptingEngine;
        }

        /// <summary>
        /// This method retrieves work security key
        /// </summary>
        /// <returns>Work Security Key</returns>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is ok")]
        public string GetSecurityKey()
        {
            // No initializer is needed, because the using body either assigns securityKey or
            // throws, which satisfies definite assignment before the return.
            string securityKey;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                securityKey = RepositoryFactory.CreateServerRepository().GetSecurityKey();
                transaction.Complete();
            }

            return securityKey;
        }

        /// <summary>
        /// Looks up one server setting by keyName. The name is forwarded unchecked, and the
        /// repository's value is returned as is.
        /// </summary>
        public string GetServerSettingsKey(string keyName)
        {
            string key;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                key = RepositoryFactory.CreateServerRepository().GetServerSettingsKey(keyName);
                transaction.Complete();
            }
            return key;
        }

        /// <summary>
        /// This method retrieves all available note types.
        /// </summary>
        /// <returns>A note type collection containing all the configured note types.</returns>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public NoteTypeCollection GetAllNoteTypes()
        {
            // The placeholder collection is overwritten by the repository's list of configured
            // note types.
            NoteTypeCollection collen = new NoteTypeCollection();

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                collen = RepositoryFactory.CreateServerRepository().GetAllNoteTypes();
                transaction.Complete();
            }

            return collen;
        }

        /// <summary>
        /// This method retrieves all rules
        /// </summary>
        /// <returns>Returns BusinessRuleCollection object</returns>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public BusinessRuleCollection GetAllRules()
        {
            // Returns every rule that the repository reports, with no filtering at this layer.
            BusinessRuleCollection businessRuleCollection = new BusinessRuleCollection();

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                businessRuleCollection = RepositoryFactory.CreateServerRepository().GetAllRules();
                transaction.Complete();
            }

            return businessRuleCollection;
        }

        /// <summary>
        /// This method returns the session timeout interval in minutes
        /// </summary>
        /// <returns>Session Timeout Interval in Minutes</returns>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public int GetSessionTimeoutIntervalInMinutes()
        {
            // Zero is only the starting value. The returned interval is the repository's value, in
            // minutes.
            int val = 0;

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                val = RepositoryFactory.CreateServerRepository().GetSessionTimeoutIntervalInMinutes();
                transaction.Complete();
            }

            return val;

        }

        /// <summary>
        /// This method retrieves a note type object from a specified note type object.
        /// </summary>
        /// <param name="noteType">A note type object containing a note type name.</param>
        /// <returns>The note type object updated with the note type's identity.</returns>
        public NoteType GetIdFromNoteType(NoteType noteType)
        {
            // A null note type is rejected. The repository reads the name from it and supplies the
            // identity.
            ArgumentValidator.ValidateForNotNull("noteType", noteType);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
                // The caller's own NoteType instance is mutated: its Id is overwritten and the
                // same reference is returned, so any other holder of that object sees the new Id.
                noteType.Id =  serverRepository.GetIdFromNoteType(noteType);
                transaction.Complete();
            }

            return noteType;
        }

        /// <summary>
        /// Unlike GetIdFromNoteType, this replaces the reference with the object the repository
        /// returns, so the caller's original instance is left unchanged. Both the object and its Id
        /// must be present.
        /// </summary>
        public NoteType GetNoteTypeFromId(NoteType noteType)
        {
            ArgumentValidator.ValidateForNotNull("noteType", noteType);
            // The Id is checked before any repository work, so an object that carries only a name
            // is rejected here rather than looked up.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("noteTypeId", noteType.Id);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                noteType =  RepositoryFactory.CreateServerRepository().GetNoteTypeFromId(noteType.Id);
                transaction.Complete();
            }

            return noteType;
        }

        /// <summary>
        /// This method returns the work allocation algorithm configured.
        /// </summary>
        /// <returns>Work Allocation algorithm.</returns>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public WorkAllocationAlgorithm GetWorkAllocationAlgorithm()
        {
            // default(...) is only a placeholder that the repository value replaces before return.
            WorkAllocationAlgorithm workAllocationAlgorithm = default(WorkAllocationAlgorithm);
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                workAllocationAlgorithm = RepositoryFactory.CreateServerRepository().GetWorkAllocationAlgorithm();
                transaction.Complete();
            }

            return workAllocationAlgorithm;
        }

        /// <summary>
        /// This method returns the work allocation protocol configured.
        /// </summary>
        /// <returns>Work Allocation protocol.</returns>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public WorkAllocationProtocol GetWorkAllocationProtocol()
        {
            // This follows the same pattern as the algorithm lookup: the configured protocol comes
            // straight from the repository.
            WorkAllocationProtocol workAllocationProtocol = default(WorkAllocationProtocol);
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                workAllocationProtocol = RepositoryFactory.CreateServerRepository().GetWorkAllocationProtocol();
                transaction.Complete();
            }

            return workAllocationProtocol;
        }

        /// <summary>
        /// This method gets a list of all the ProgId's of registered script engines
        /// </summary>
        /// <returns>Returns a list of ProgIds supported in this implementation of Agility</returns>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public ScriptLanguageCollection GetScriptEngineList()
        {
            // The repository supplies the list of registered script engine ProgIds; no filtering
            // happens here.
            ScriptLanguageCollection scriptLanguageCollection = new ScriptLanguageCollection();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                scriptLanguageCollection = RepositoryFactory.CreateServerRepository().GetScriptEngineList();
                transaction.Complete();
            }

            return scriptLanguageCollection;
        }

        /// <summary>
        /// This method returns the scripts header text
        /// </summary>
        /// <param name="scriptName">Script 'ProgId'</param>
        /// <returns>Returns scripts header text</returns>
        public string GetHeaderScriptForProgId(string scriptName)
        {
            // The @ prefix lets the local use the keyword string as its name. The value starts as
            // an empty string and is replaced by the repository's header text for scriptName,
            // which is forwarded unchecked.
            string @string = string.Empty;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                @string = RepositoryFactory.CreateServerRepository().GetHeaderScriptForProgId(scriptName);
                transaction.Complete();
            }

            return @string;
        }

        /// <summary>
        /// This method returns the default script's ProgId.
        /// </summary>
        /// <returns>Returns the default script ProgId</returns>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public string GetDefaultScriptProgId()
        {
            // The repository's default ProgId replaces the empty starting value.
            string @string = string.Empty;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                @string = RepositoryFactory.CreateServerRepository().GetDefaultScriptProgId();
                transaction.Complete();
            }

            return @string;
        }

        /// <summary>
        /// This method returns list of navigation menu controls in the server
        /// </summary>
        /// <returns>Collection of navigation controls</returns>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public NavigationControlCollection GetNavigationControls()
        {
            // Returns the navigation controls as the repository supplies them.
            NavigationControlCollection navigationControls = new NavigationControlCollection();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                navigationControls = RepositoryFactory.CreateServerRepository().GetNavigationControls();
                transaction.Complete();
            }

            return navigationControls;
        }

        /// <summary>
        /// This method returns list of navigation menus in server
        /// </summary>
        /// <param name="navigationMenuFilter">Navigation Menu Filter Object.</param>
        /// <returns>List of navigation menu identity list</returns>
        public NavigationMenuIdentityCollection GetNavigationMenus(NavigationMenuFilter navigationMenuFilter)
        {
            // Both the filter and its CategoryIdentity must be non-null, so every menu query here
            // is tied to a category.
            ArgumentValidator.ValidateForNotNull("navigationMenuFilter", navigationMenuFilter);
            ArgumentValidator.ValidateForNotNull("navigationFilter CategoryIdentity", navigationMenuFilter.CategoryIdentity);
            NavigationMenuIdentityCollection navigationMenus = new NavigationMenuIdentityCollection();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                navigationMenus = RepositoryFactory.CreateServerRepository().GetNavigationMenus(navigationMenuFilter);
                transaction.Complete();
            }

            return navigationMenus;
        }
        		        

        /// <summary>
        /// This method returns site multilingual configurations
        /// </summary>
        /// <param name="siteId">Site Id</param>
        /// <returns>Returns site language collection</returns>
        public SiteLanguageCollection RetrieveSiteLanguages(int siteId)
        {
            // siteId is forwarded without a range check, and the repository decides what an
            // unknown site yields.
            SiteLanguageCollection siteLanguageCollection = new SiteLanguageCollection();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                siteLanguageCollection = RepositoryFactory.CreateServerRepository().RetrieveSiteLanguages(siteId);
                transaction.Complete();
            }

            return siteLanguageCollection;
        }

        /// <summary>
        /// This method gets a list of all the entity definitions
        /// </summary>
        /// <returns>List of entity definitions</returns>
        public SPPEntityDefinitionIdentityCollection GetEntityDefinitions(EntityFilter entityFilter)
        {
            SPPEntityDefinitionIdentityCollection entityDefinitions = new SPPEntityDefinitionIdentityCollection();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // DataFormat.Identity asks the repository for identity-level entries, which fit
                // the identity collection type returned here. entityFilter is forwarded unchecked.
                entityDefinitions = RepositoryFactory.CreateServerRepository().GetEntityDefinitions(entityFilter, DataFormat.Identity);
                transaction.Complete();
            }

            return entityDefinitions;
        }

        /// <summary>
        /// This method returns navigation menu information
        /// </summary>
        /// <param name="navigationMenuIdentity">Navigation Menu Identity(Id and Name).</param>
        /// <returns>Navigation Menu Object.</returns>
        public NavigationMenu GetNavigationMenu(NavigationMenuIdentity navigationMenuIdentity, bool getConfiguredLanguages = false)
        {
            // Both the identity and its Id must be present. A name alone is not enough to fetch a
            // menu.
            ArgumentValidator.ValidateForNotNull("navigationMenuIdentity", navigationMenuIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("navigationMenuId", navigationMenuIdentity.Id);

            NavigationMenu result = null;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // getConfiguredLanguages is relayed so the repository can decide whether to load
                // language configuration. It defaults to false.
                result = RepositoryFactory.CreateServerRepository().GetNavigationMenu(navigationMenuIdentity, getConfiguredLanguages);
                transaction.Complete();
            }

            // The access-list resource names are updated after the scope has been disposed, so
            // this step runs outside the suppressed scope. It runs on whatever the repository
            // returned.
            UpdateResourceNamesOfNavigationMenuAccessList(result);
            return result;
        }

        /// <summary>
        /// This method returns the navigation menus for the given navigation menu identities
        /// </summary>
        /// <returns>List of Navigation Menu</returns>
        public NavigationMenuCollection GetNavigationMenus2(NavigationMenuIdentityCollection navigationMenus)
        {
            // Builds the menus one identity at a time through GetNavigationMenu, so each menu gets
            // its own validation, scope and repository, plus the access-list update.
            ArgumentValidator.ValidateForNotNull("navigationMenus", navigationMenus);

            NavigationMenuCollection navigationMenuCollection = new NavigationMenuCollection();

            // An empty identity collection yields an empty result. An identity that fails
            // validation throws partway through, and the menus gathered before it are discarded
            // with the exception.
            foreach (NavigationMenuIdentity navigationMenu in navigationMenus)
            {
                navigationMenuCollection.Add(GetNavigationMenu(navigationMenu));
            }

            return navigationMenuCollection;
        }

        /// <summary>
        /// This method returns the list of all navigation menus
        /// </summary>
        /// <returns>List of Navigation Menu</returns>
        public NavigationMenuCollection GetNavigationMenus2()
        {
            // This parameterless overload returns the repository's full list directly. It does not
            // apply the access-list update that GetNavigationMenu performs on single menus.
            NavigationMenuCollection navigationMenus = new NavigationMenuCollection();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                navigationMenus = RepositoryFactory.CreateServerRepository().GetNavigationMenus2();
                transaction.Complete();
            }

            return navigationMenus;
        }

        /// <summary>
        /// This method returns the list of checklist summaries
        /// </summary>
        /// <param name="entityFilter">Entity filter; must not be null</param>
        /// <returns>Returns list of checklists</returns>
        public ChecklistItemIdentityCollection GetChecklistSummaries(EntityFilter entityFilter)
        {
            // A null filter is rejected before any scope or repository work starts.
            ArgumentValidator.ValidateForNotNull("entityFilter", entityFilter);

            ChecklistItemIdentityCollection checklistSummaries = new ChecklistItemIdentityCollection();

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The repository's checklist summaries replace the empty collection created above
                // and are returned as is.
                checklistSummaries = RepositoryFactory.CreateServerRepository().GetChecklistSummaries();
                transaction.Complete();
            }

            return checklistSummaries;
        }

    }
}

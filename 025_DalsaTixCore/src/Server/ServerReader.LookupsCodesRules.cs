using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Transactions;

using Agility.Common.Validation;

using DalsaTix.Common.Database;

using DalsaTix.Core.Categories;
using DalsaTix.Core.Model.BusinessCalendars;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.CurrencyCodes;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References.DotNet;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Server.TextCodes;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Widgets;
using DalsaTix.Core.Model.WorkAllocation;
using DalsaTix.Integration.Model;

namespace DalsaTix.Core.Server
{
    /// <summary>
    /// ServerReader
    /// </summary>
    public partial class ServerReader
    {
        /// <summary>
        /// Retrieves the requested server variable value.
        /// </summary>
        /// <param name="variableId">Variable Id.</param>
        /// <returns></returns>
        public Variable GetServerVariableValue(string variableId)
        {
            // This placeholder is replaced by whatever the repository returns, including null, so
            // callers cannot rely on a non-null result from this default.
            Variable variable = new Variable();
            // Only null is rejected here; an empty string is passed on to the repository as is.
            ArgumentValidator.ValidateForNotNull("variableId", variableId);

            // Suppress runs the read with no ambient transaction, so a caller's open transaction
            // neither sees nor holds locks for it, and a rollback there cannot undo it. The same
            // pattern is used by every method in this class.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                variable = RepositoryFactory.CreateVariableRepository().GetServerVariableValue(variableId);
                // With Suppress there is nothing to commit; Complete only marks the scope as ended
                // normally. If the repository throws, Complete is skipped and disposing the scope
                // rethrows nothing extra, so the exception reaches the caller unchanged.
                scope.Complete();
            }

            return variable;
        }

        /// <summary>
        /// Retrieves the requested server variable.
        /// </summary>
        /// <param name="variableId">Variable Id.</param>
        /// <returns></returns>
        public Variable GetServerVariable(string variableId)
        {
            Variable variable = new Variable();
            // Only null is rejected; an empty id still reaches the repository.
            ArgumentValidator.ValidateForNotNull("variableId", variableId);

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                variable = RepositoryFactory.CreateVariableRepository().GetServerVariable(variableId);
                scope.Complete();
            }

            return variable;
        }

        /// <summary>
        /// Retrieves the requested Time Category entity.
        /// </summary>
        /// <param name="timeCategoryEntity">Time Category entity.</param>
        /// <returns></returns>
        public TimeCategory GetTimeCategory(TimeCategoryEntity timeCategoryEntity)
        {
            // No null check on the argument; a null entity is handed straight to the repository.
            TimeCategory timeCategory = new TimeCategory();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                timeCategory = RepositoryFactory.CreateServerRepository().GetTimeCategory(timeCategoryEntity);
                scope.Complete();
            }

            return timeCategory;
        }

        /// <summary>
        /// Retrieves all the Time Category entities.
        /// </summary>
        /// <returns>List of Time Categories</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public TimeCategoryCollection GetTimeCategories()
        {
            TimeCategoryCollection timeCategories = new TimeCategoryCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                timeCategories = RepositoryFactory.CreateServerRepository().GetTimeCategories();
                scope.Complete();
            }

            return timeCategories;
        }

        /// <summary>
        /// Retrieves all the Machine entities.
        /// </summary>
        /// <returns>List of Machines</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public MachineCollection GetMachines()
        {
            MachineCollection machines = new MachineCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                machines = RepositoryFactory.CreateServerRepository().GetMachines();
                scope.Complete();
            }

            return machines;
        }

        /// <summary>
        /// Returns the skill levels.
        /// </summary>
        /// <returns>SkillLevelCollection</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public SkillLevelCollection GetSkillLevels()
        {
            SkillLevelCollection skillLevels = new SkillLevelCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                skillLevels = RepositoryFactory.CreateServerRepository().GetSkillLevels();
                scope.Complete();
            }

            return skillLevels;
        }

        /// <summary>
        /// Returns a skill level.
        /// </summary>
        /// <param name="skillLevel">The specified skill level to return.</param>
        /// <returns>SkillLevel</returns>
        public SkillLevel GetSkillLevel(short skillLevel)
        {
            // The short value is passed through unchecked, so zero or a negative level reaches the
            // repository as given.
            SkillLevel level = new SkillLevel();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                level = RepositoryFactory.CreateServerRepository().GetSkillLevel(skillLevel);
                scope.Complete();
            }

            return level;
        }

        /// <summary>
        /// Retrieves the requested Server Details.
        /// </summary>
        /// <param name="serverId">Server Detail Id.</param>
        /// <returns>Returns the Server details.</returns>
        public KnownServers GetServerDetails(string serverId)
        {
            // Unlike the variable readers, this rejects an empty id as well as null, before any
            // repository is created.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Server Id", serverId);
            KnownServers servers = new KnownServers();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                servers = RepositoryFactory.CreateServerRepository().GetServerDetails(serverId);
                scope.Complete();
            }

            return servers;
        }

        /// <summary>
        /// Retrieves the WebService Details.
        /// </summary>
        /// <param name="webService">WebServiceIdentity.</param>
        /// <returns>Returns the WebService Details.</returns>
        public WebService GetWebServiceDetails(WebServiceIdentity webService)
        {
            // Only the identity object is checked; its Id is read below and passed on even if it
            // is null or empty.
            ArgumentValidator.ValidateForNotNull(@"WebServiceIdentity", webService);
            WebService details = new WebService();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                details = RepositoryFactory.CreateServerRepository().GetWebServiceDetails(webService.Id);
                scope.Complete();
            }

            return details;
        }

        /// <summary>
        ///  Retrieves the WebService from webServiceName and webServiceCategory Details.
        /// </summary>
        /// <param name="webServiceName">WebServiceName.</param>
        /// <param name="webServiceCategory">WebServiceCategory.</param>
        /// <returns>Returns the WebService Details.</returns>
        public WebService GetWebServiceDetailsUsingNameAndCategory(string webServiceName, string webServiceCategory)
        {
            // Both name and category must be non-empty; either failing throws before the lookup
            // runs.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("webServiceName", webServiceName);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("webServiceCategory", webServiceCategory);
            WebService details = new WebService();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                details = RepositoryFactory.CreateServerRepository().GetWebServiceDetailsUsingNameAndCategory(webServiceName, webServiceCategory);
                scope.Complete();
            }
            return details;
        }

        /// <summary>
        /// Checks if a webservice exists with the specified webservice name.
        /// </summary>
        /// <param name="webServiceIdentity">WebServiceIdentity.</param>
        /// <param name="category">Parent category of the web service.</param>
        /// <returns>Returns true or false.</returns>
        public bool DoesWebServiceNameExist(WebServiceIdentity webServiceIdentity, CategoryIdentity category)
        {
            // Both arguments must be non-null because their members are read below; their Name and
            // Id values themselves are not checked.
            ArgumentValidator.ValidateForNotNull("WebServiceIdentity", webServiceIdentity);
            ArgumentValidator.ValidateForNotNull("CategoryIdentity", category);

            // Stays false only if the repository call is never reached; any exception propagates
            // instead of returning false.
            bool result = false;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The repository receives the name, the web service's own Id and the category Id,
                // not the identity objects.
                result = RepositoryFactory.CreateServerRepository().DoesWebServiceNameExist(webServiceIdentity.Name, webServiceIdentity.Id, category.Id);
                scope.Complete();
            }

            return result;
        }

        /// <summary>
        /// Retrieves the value of use business calendar from server manager.
        /// </summary>
        /// <returns>True or false</returns>
        public bool RetrieveUseBusinessCalendarStatus()
        {
            bool result = false;

            // A settings read that, like the others, is kept out of any caller's transaction.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                result = RepositoryFactory.CreateServerRepository().GetUseBusinessCalendarStatus();
                scope.Complete();
            }
            return result;
        }

        /// <summary>
        /// Add columns in Integration tables with guid type and No DB constraints.
        /// </summary>
        public void AddGuidColumnToIntegrationTables()
        {
            // This changes the schema, not just reads it. Because of Suppress, the change is
            // applied on its own connection and stays in place even if a surrounding transaction
            // later rolls back.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Run this before CopyIntegrationGuidDataAndDropTempColumns, which works on the
                // columns this step adds.
                RepositoryFactory.CreateServerRepository().AddGuidColumnToIntegrationTables();
                scope.Complete();
            }
        }

        /// <summary>
        /// Retrieves the List of properties modified in Server Settings.
        /// </summary>
        /// <returns>Server Settings</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public ServerSettings GetServerDataUsedByServicesAndController()
        {
            // Starts as null rather than a new instance, so a null from the repository is returned
            // without any substitute.
            ServerSettings serverSettings = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                serverSettings = RepositoryFactory.CreateServerRepository().GetServerDataUsedByServicesAndController();
                scope.Complete();
            }

            return serverSettings;
        }

        /// <summary>
        /// Copies the newly added Guid columns are copied from temporary columns and finally drops the temporary columns
        /// </summary>
        public void CopyIntegrationGuidDataAndDropTempColumns()
        {
            // Also a schema change outside any caller's transaction. Once temporary columns are
            // dropped, a caller's rollback does not bring them back.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                RepositoryFactory.CreateServerRepository().CopyIntegrationGuidDataAndDropTempColumns();
                scope.Complete();
            }
        }

        /// <summary>
        /// Checks if a work allocation rule exists with the specified work allocation rule name.
        /// </summary>
        /// <param name="workAllocationRuleIdentity">WorkAllocationRuleIdentity.</param>
        /// <returns>Returns true or false.</returns>
        public bool DoesWorkAllocationRuleExist(WorkAllocationRuleIdentity workAllocationRuleIdentity)
        {
            // No argument validation; a null identity is passed to the repository.
            bool result = false;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                result = RepositoryFactory.CreateServerRepository().DoesWorkAllocationRuleExist(workAllocationRuleIdentity);
                scope.Complete();
            }
            return result;
        }

        /// <summary>
        /// Checks if a theme exists with the specified theme name.
        /// </summary>
        /// <param name="themeIdentity">ThemeIdentity.</param>
        /// <returns>Returns true or false.</returns>
        public bool DoesThemeExist(ThemeIdentity themeIdentity)
        {
            bool result = false;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                result = RepositoryFactory.CreateServerRepository().DoesThemeExist(themeIdentity);
                scope.Complete();
            }
            return result;
        }

        /// <summary>
        /// Checks if a reporting tag exists with the specified name.
        /// </summary>
        /// <param name="reportingTag">ReportingTag</param>
        /// <returns>Returns true or false.</returns>
        public bool DoesReportingTagExist(ReportingTag reportingTag)
        {
            bool result = false;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                result = RepositoryFactory.CreateServerRepository().DoesReportingTagExist(reportingTag);
                scope.Complete();
            }
            return result;
        }

        /// <summary>
        /// Checks if a regular expression exists with the specified regular expression name.
        /// </summary>
        /// <param name="regularExpressionIdentity">RegularExpressionIdentity.</param>
        /// <returns>Returns true or false.</returns>
        public bool DoesRegularExpressionExist(RegularExpressionIdentity regularExpressionIdentity)
        {
            bool result = false;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                result = RepositoryFactory.CreateServerRepository().DoesRegularExpressionExist(regularExpressionIdentity);
                scope.Complete();
            }
            return result;
        }

        /// <summary>
        /// Checks if an import source exists with the specified name.
        /// </summary>
        /// <param name="importSourceIdentity">ImportSourceIdentity</param>
        /// <returns>Returns true or false.</returns>
        public bool DoesImportSourceExist(ImportSourceIdentity importSourceIdentity)
        {
            bool result = false;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                result = RepositoryFactory.CreateServerRepository().DoesImportSourceExist(importSourceIdentity);
                scope.Complete();
            }
            return result;
        }

        /// <summary>
        /// Checks if an import connection exists with the specified name.
        /// </summary>
        /// <param name="importConnectionIdentity">ImportConnectionIdentity</param>
        /// <returns>Returns true or false.</returns>
        public bool DoesImportConnectionExist(ImportConnectionIdentity importConnectionIdentity)
        {
            bool result = false;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                result = RepositoryFactory.CreateServerRepository().DoesImportConnectionExist(importConnectionIdentity);
                scope.Complete();
            }
            return result;
        }

        /// <summary>
        /// Checks if a lookup exists with the specified lookup name.
        /// </summary>
        /// <param name="lookupIdentity">LookupIdentity</param>
        /// <returns>Returns true or false.</returns>
        public bool DoesLookupExist(LookupIdentity lookupIdentity)
        {
            bool result = false;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                result = RepositoryFactory.CreateServerRepository().DoesLookupExist(lookupIdentity);
                scope.Complete();
            }
            return result;
        }

        /// <summary>
        /// Checks if a navigation exists with the specified navigation name.
        /// </summary>
        /// <param name="navigationMenuIdentity">NavigationMenuIdentity</param>
        /// <param name="categoryId">Category Id</param>
        /// <returns>Returns true or false.</returns>
        public bool DoesNavigationExist(NavigationMenuIdentity navigationMenuIdentity, string categoryId)
        {
            // The category id is passed through without a null or empty check.
            bool result = false;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                result = RepositoryFactory.CreateServerRepository().DoesNavigationExist(navigationMenuIdentity, categoryId);
                scope.Complete();
            }
            return result;
        }

        /// <summary>
        /// Checks if a lookup name exists with the specified category Id.
        /// </summary>
        /// <param name="lookupIdentity">LookupIdentity</param>
        /// <param name="categoryId">Category Id</param>
        /// <returns>Returns true or false.</returns>
        public bool DoesLookupNameAlreadyExist(LookupIdentity lookupIdentity, string categoryId)
        {
            // Neither argument is validated here; checks, if any, are left to the repository.
            bool result = false;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                result = RepositoryFactory.CreateServerRepository().DoesLookupNameAlreadyExist(lookupIdentity, categoryId);
                scope.Complete();
            }
            return result;
        }

        /// <summary>
        /// Gets the requested Lookup.
        /// </summary>
        /// <param name="lookupIdentity">LookupIdentity.</param>
        /// <returns>Lookup.</returns>
        public Lookup GetLookup(LookupIdentity lookupIdentity)
        {
            // The identity must be non-null and carry a non-empty Id; both are checked before any
            // repository work starts.
            ArgumentValidator.ValidateForNotNull("lookupIdentity", lookupIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("lookupIdentityId", lookupIdentity.Id);

            Lookup lookup = new Lookup();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                lookup = RepositoryFactory.CreateServerRepository().GetLookup(lookupIdentity);
                scope.Complete();
            }

            return lookup;
        }

        /// <summary>
        /// Gets the Lookups.
        /// </summary>
        /// <param name="lookupFilter">Lookup filter.</param>
        /// <returns>List of lookups.</returns>
        public LookupCollection GetLookups(LookupFilter lookupFilter)
        {
            // A null filter is not rejected here and is passed to the repository as given.
            LookupCollection lookups = new LookupCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                lookups = RepositoryFactory.CreateServerRepository().GetLookups(lookupFilter);
                scope.Complete();
            }

            return lookups;
        }

        /// <summary>
        /// Gets the requested error code
        /// </summary>
        /// <param name="textCodeID">Text code ID.</param>
        /// <returns>Text code.</returns>
        public TextCode GetTextCode(string textCodeID)
        {
            // Null is rejected; an empty id is allowed through.
            ArgumentValidator.ValidateForNotNull("textCodeID", textCodeID);

            TextCode textCode = new TextCode();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                textCode = RepositoryFactory.CreateServerRepository().GetTextCode(textCodeID);
                scope.Complete();
            }

            return textCode;
        }

        /// <summary>
        /// Gets the requested error code message using the message Id
        /// </summary>
        /// <param name="textCodeId">Text code Id.</param>
        /// <param name="localize">Flag to localize the error message.</param>
        /// <returns>Text code.</returns>
        public TextCode GetErrorCodeValueUsingTextCodeId(string textCodeId, bool localize)
        {
            // Null is rejected; the localize flag is forwarded unchanged.
            ArgumentValidator.ValidateForNotNull("textCodeId", textCodeId);

            // Null default, so a missing text code comes back as null rather than an empty
            // instance.
            TextCode textCode = null;
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                textCode = RepositoryFactory.CreateServerRepository().GetErrorCodeValueUsingTextCodeId(textCodeId, localize);
                scope.Complete();
            }
            return textCode;
        }

        /// <summary>
        /// Gets the text codes.
        /// </summary>
        /// <param name="textCodeFilter">Text Code Filter</param>
        /// <returns>List of text codes.</returns>
        public TextCodeCollection GetTextCodes(TextCodeFilter textCodeFilter)
        {
            TextCodeCollection textCodes = new TextCodeCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                textCodes = RepositoryFactory.CreateServerRepository().GetTextCodes(textCodeFilter);
                scope.Complete();
            }
            return textCodes;
        }

        /// <summary>
        /// Retrieves the value of the specified currency code.
        /// </summary>
        /// <param name="currencyCode">Currency code.</param>
        /// <returns>Currency code description.</returns>
        public CurrencyCode GetCurrencyCode(string currencyCode)
        {
            // The currency code is not validated; null or empty values reach the repository.
            CurrencyCode currency = new CurrencyCode();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                currency = RepositoryFactory.CreateServerRepository().GetCurrencyCode(currencyCode);
                scope.Complete();
            }

            return currency;
        }

        /// <summary>
        /// Retrieves all the currency codes.
        /// </summary>
        /// <returns>List of currency codes.</returns>
        public CurrencyCodeCollection GetCurrencyCodes()
        {
            CurrencyCodeCollection currencies = new CurrencyCodeCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                currencies = RepositoryFactory.CreateServerRepository().GetCurrencyCodes();
                scope.Complete();
            }

            return currencies;
        }

        /// <summary>
        /// Gets the SPPEntityDefinition.
        /// </summary>
        /// <param name="entityDefinitionIdentity">SPPEntityDefinitionIdentity.</param>
        /// <param name="dataFormat">DataFormat.</param>
        /// <param name="language">Language of the Entity to be retrieved
        /// If null, then current language of server manager is used.</param>
        /// <returns>List of entities.</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Ported as in 5.5")]
        public SPPEntityDefinition GetEntityDefinition(SPPEntityDefinitionIdentity entityDefinitionIdentity, DataFormat dataFormat, string language = null)
        {
            // When language is null it is forwarded as null, and the repository chooses the
            // language.
            SPPEntityDefinition entityDefinition = new SPPEntityDefinition();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                entityDefinition = RepositoryFactory.CreateServerRepository().GetEntityDefinition(entityDefinitionIdentity, dataFormat, language);
                scope.Complete();
            }
            return entityDefinition;
        }

        /// <summary>
        /// Gets the SPPEntityDefinition.
        /// </summary>
        /// <param name="entityDefinitionsIdentity">SPPEntityDefinitionsIdentity.</param>
        /// <param name="dataFormat">DataFormat.</param>
        /// <returns>List of entities.</returns>
        public SPPEntityDefinitionCollection GetEntityDefinitions(SPPEntityDefinitionsIdentity entityDefinitionsIdentity, DataFormat dataFormat)
        {
            SPPEntityDefinitionCollection entityDefinitions = new SPPEntityDefinitionCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                entityDefinitions = RepositoryFactory.CreateServerRepository().GetEntityDefinitions(entityDefinitionsIdentity, dataFormat);
                scope.Complete();
            }
            return entityDefinitions;
        }

        /// <summary>
        /// Retrieves the BusinessRule associated to the businessRuleIdentity.
        /// </summary>
        /// <param name="businessRuleIdentity">businessRuleIdentity.</param>
        /// <returns>Returns the Business Rule with associated categories with it.</returns>
        public BusinessRule GetBusinessRule(BusinessRuleIdentity businessRuleIdentity)
        {
            BusinessRule businessRule = new BusinessRule();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The true argument is fixed, so this method never offers the repository's false
                // variant; per the summary, the result includes its associated categories.
                businessRule = RepositoryFactory.CreateServerRepository().GetBusinessRule(businessRuleIdentity, true);
                scope.Complete();
            }
            return businessRule;
        }

        /// <summary>
        /// Retrieves the Process Identity associated to the businessRuleIdentity.
        /// </summary>
        /// <param name="businessRuleIdentity">businessRuleIdentity.</param>
        /// <returns>Returns the Process Identity associated to the businessRuleIdentity.</returns>
        public ProcessIdentity GetProcessIdentityForBusinessRule(BusinessRuleIdentity businessRuleIdentity)
        {
            ProcessIdentity processIdentity = new ProcessIdentity();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // No argument check; a null identity reaches the repository.
                processIdentity = RepositoryFactory.CreateServerRepository().GetProcessIdentityForBusinessRule(businessRuleIdentity);
                scope.Complete();
            }
            return processIdentity;
        }

        /// <summary>
        /// Retrieves the List of BusinessRules.
        /// </summary>
        /// <param name="allRules">Whether to get All rules not just system rules.</param>
        /// <param name="ruleType">The type of Rules to retreive.</param>
        /// <returns>Returns the List of Business Rules.</returns>
        public BusinessRuleCollection GetBusinessRules(bool allRules, RuleType ruleType)
        {
            BusinessRuleCollection businessRules = new BusinessRuleCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Both flags are forwarded unchanged; which rules allRules=false leaves out is
                // decided in the repository.
                businessRules = RepositoryFactory.CreateServerRepository().GetBusinessRules(allRules, ruleType);
                scope.Complete();
            }
            return businessRules;
        }

        /// <summary>
        /// Retrieves the List of BusinessRules for specific category of rule.
        /// </summary>
        /// <param name="businessRuleFilter">The business rule to get</param>
        /// <returns>Returns the List of Business Rules.</returns>
        public BusinessRuleCollection GetBusinessRulesByCategory(BusinessRuleFilter businessRuleFilter)
        {
            BusinessRuleCollection businessRules = new BusinessRuleCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                businessRules = RepositoryFactory.CreateServerRepository().GetBusinessRulesByCategory(businessRuleFilter);
                scope.Complete();
            }
            return businessRules;
        }

        /// <summary>
        /// Gets the requested .Net Reference
        /// </summary>
        /// <param name="referenceInfo">The selected .Net Reference</param>
        /// <returns>.Net Reference</returns>
        public DotNetReference GetDotNetReference(DotNetReferenceIdentity referenceInfo)
        {
            DotNetReference dotNetReference = new DotNetReference();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The result and its Category are dereferenced below, so a null from the
                // repository or a null Category throws NullReferenceException inside the scope.
                dotNetReference = RepositoryFactory.CreateServerRepository().GetDotNetReference(referenceInfo);
                // The category lookup runs inside the same suppressed scope, so it also stays
                // outside the caller's transaction.
                CategoryReader categoryReader = new CategoryReader();
                // Only the Name of the returned reference's category is replaced, taken from the
                // category reader; other category fields stay as the repository set them.
                dotNetReference.Category.Name = categoryReader.GetCategoryDetails(dotNetReference.Category).Identity.Name;
                scope.Complete();
            }

            return dotNetReference;
        }

        /// <summary>
        /// Gets the configured .NET References
        /// </summary>
        /// <param name="dotNetReferenceFilter">The dotNetReference filter.</param>
        /// <returns>
        /// Configured .NET References.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public DotNetReferenceCollection GetDotNetReferences(DotNetReferenceFilter dotNetReferenceFilter)
        {
            // A null filter is forwarded as is; the result, whatever it holds, is returned
            // unchanged.
            DotNetReferenceCollection webReferences = new DotNetReferenceCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                webReferences = RepositoryFactory.CreateServerRepository().GetDotNetReferences(dotNetReferenceFilter);
                scope.Complete();
            }

            return webReferences;
        }
    }
}

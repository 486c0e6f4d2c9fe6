/*
 * Collects everything a SPA package export needs into a SpaPackageExportHelper and then writes
 * summary entries into SpaPackageImportExportData. Each Get method turns the requested identities
 * into full definitions through a reader and throws a user exception if a requested object was not
 * returned. Otherwise it merges the results into the helper's matching collection. Some Get
 * methods pull in dependencies: validators bring in their regular expressions and date formatters,
 * business-rule formatters bring in their rules, and navigation menus bring in related global
 * variables. The persona, regular expression and asset Export methods read what the Get calls put
 * into the helper, so those Get calls must run first for the same helper.
 */
namespace DalsaTix.Core.SpaPackage
{
  using System;
  using System.Globalization;
  using System.Linq;
  using DalsaTix.Common.ErrorHandling;
	using DalsaTix.Core.Assets;
	using DalsaTix.Core.Model;
	using DalsaTix.Core.Model.Assets;
	using DalsaTix.Core.Model.BusinessRules;
	using DalsaTix.Core.Model.Capture;
	using DalsaTix.Core.Model.Capture.Formatting;
  using DalsaTix.Core.Model.Capture.Validation;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.JobSchedulers;
  using DalsaTix.Core.Model.Navigation;
	using DalsaTix.Core.Model.Personas;
	using DalsaTix.Core.Model.Queries;
	using DalsaTix.Core.Model.Resources;
  using DalsaTix.Core.Model.Server;
	using DalsaTix.Core.Model.Variables;
	using DalsaTix.Core.Personas;
	using DalsaTix.Core.Queries;
  using DalsaTix.Core.Server;
  using DalsaTix.Core.Users;
	using DalsaTix.Core.Variables;
  using DalsaTix.Core.ImportExport;

	public partial class SpaPackageExport
	{
    /// <summary>
    /// Does nothing when the list is null or empty or the helper is null. All menus are loaded in
    /// one batch call, and every requested identity is checked before anything is added to the
    /// helper.
    /// </summary>
    public void GetNavigation( NavigationMenuIdentityCollection navigations, Model.SpaPackages.SpaPackageExportHelper spaPackageExportHelper )
    {
      if (navigations != null && navigations.Count > 0 && spaPackageExportHelper != null)
      {
        ServerReader serverReader = new ServerReader();
        VariableReader variableReader = new VariableReader();
        StringCollection navigationIdentities = new StringCollection();
        navigationIdentities.AddUniqueRange(navigations.Select(x => x.Id));
        NavigationMenuCollection navigationMenus = serverReader.GetNavigationMenusByIdentities(navigationIdentities);
        // The session variables are read once, before the node loop, and the same collection is
        // passed to every node call.
        SessionVariableCollection globalVariableDetails = variableReader.GetSessionVariables(null);
        foreach (NavigationMenuIdentity navigationMenuIdentity in navigations)
        {
          // Matching is by Id only. A menu that the batch lookup did not return aborts the whole
          // call, and the error names the menu by its Name.
          if (navigationMenus.Find(x => x.Identity.Id == navigationMenuIdentity.Id) == null)
          {
            throw ExceptionHandler.CreateUserException(
              string.Format(
                CultureInfo.InvariantCulture,
                ErrorStrings.GetErrorString(ErrorCode.ImportObjectNotFound),
                "Navigation",
                navigationMenuIdentity.Name));
          }
        }
        // The menus go into the helper before the node walk. If the variable handling below
        // throws, the menus are still in the helper.
        spaPackageExportHelper.Navigations.AddUniqueData(navigationMenus);

        foreach (var navigationMenu in navigationMenus)
        {
          // Only the top-level entries of each menu's treenode collection are passed here, each
          // with the preloaded session variables.
          foreach (var treeNode in navigationMenu.NavigationData.treenode)
          {
            // handle associated global variables for navigation menu nodes
            AddAssociatedGlobalVariablesForNavigationMenu(treeNode, spaPackageExportHelper, globalVariableDetails);
          }
        }
      }
    }

    /// <summary>
    /// Unlike the batch lookups elsewhere in this file, each formatter is fetched one at a time. A
    /// missing formatter shows up as a returned object with a null Identity.
    /// </summary>
    public void GetFormatters( FormatterIdentityCollection formatters, Model.SpaPackages.SpaPackageExportHelper spaPackageExportHelper )
    {
      if (formatters != null && formatters.Count > 0 && spaPackageExportHelper != null)
      {
        ServerReader serverReader = new ServerReader();
        FieldFormatterCollection fieldFormatters = new FieldFormatterCollection();
        foreach (FormatterIdentity fieldFormatterIdentity in formatters)
        {
          var formatter = serverReader.GetFieldFormatter(fieldFormatterIdentity);
          if (formatter.Identity == null)
          {
            throw ExceptionHandler.CreateUserException(
              string.Format(
                CultureInfo.InvariantCulture,
                ErrorStrings.GetErrorString(ErrorCode.ImportObjectNotFound),
                "FieldFormatter",
                fieldFormatterIdentity.Name));
          }
          // Business-rule formatters also need their rule in the package. The rule is fetched only
          // if the helper has no rule with that Id yet. For example, two formatters that use the
          // same rule cause one fetch: the second one finds the rule at the lookup below.
          if (formatter.FormatterType == FieldFormatterType.BusinessRule)
          {
            BusinessRuleIdentity bizFormatBusinessRule = (formatter.Formatter as BusinessRuleFormatter).BusinessRule;
            var containsListItem = spaPackageExportHelper.BusinessRules.Find(x => x.Identity.Id == bizFormatBusinessRule.Id);
            if (containsListItem == null)
            {
              var businessRule = serverReader.GetBusinessRule((formatter.Formatter as BusinessRuleFormatter).BusinessRule);
              // Rules are added to the helper straight away. So if a later formatter in the loop
              // is missing, the rules added so far stay in the helper, but none of the formatters
              // do.
              spaPackageExportHelper.BusinessRules.Add(businessRule);
            }
          }
          // Formatters are gathered locally and merged into the helper only after the whole loop
          // has passed the existence check.
          fieldFormatters.AddUniqueFormatter(formatter);
        }

        spaPackageExportHelper.Formatters.AddUniqueRange(fieldFormatters);
      }
    }

    /// <summary>
    /// Returns early on a null or empty list or a null helper. Otherwise it loads the validators in
    /// one batch, collects the regular expressions and date formatters they reference, and resolves
    /// those through GetRegularExpressions and GetFormatters.
    /// </summary>
    public void GetFieldValidators( ValidatorIdentityCollection validators, Model.SpaPackages.SpaPackageExportHelper spaPackageExportHelper )
    {
      if (validators != null && validators.Count > 0 && spaPackageExportHelper != null)
      {
        ServerReader serverReader = new ServerReader();
        GlobalFieldValidatorCollection validatorDefinitions = new GlobalFieldValidatorCollection();
        StringCollection validatorIdentities = new StringCollection();
        RegularExpressionIdentityCollection regularExpressions = new RegularExpressionIdentityCollection();
        FormatterIdentityCollection fieldFormatterIdentities = new FormatterIdentityCollection();

        validatorIdentities.AddUniqueRange(validators.Select(x => x.Id));

        // Get Global Field Validator definitions associated with a Spa package
        validatorDefinitions = serverReader.GetFieldValidatorsByIdentities(validatorIdentities, true);

        // Identify the validators associated with the regular expressions
        foreach (var validator in validatorDefinitions)
        {
          // A returned entry with a null Identity counts as a missing validator. The message lists
          // every requested name whose Id has no match among the returned entries that do have an
          // identity. For example, if A, B and C are requested and only B comes back with an
          // identity, the message names "A, C".
          if (validator.Identity == null)
          {
            throw ExceptionHandler.CreateUserException(
              string.Format(
                CultureInfo.InvariantCulture,
                ErrorStrings.GetErrorString(ErrorCode.ImportObjectNotFound),
                "GlobalFieldValidator",
                string.Join(", ", validators.Where(x => !validatorDefinitions.Any(v => v.Identity != null && v.Identity.Id == x.Id)).Select(x => x.Name))));
          }
          // For regular-expression validators, each expression whose Format has an identity adds
          // that identity. Many validators can share one expression, and AddUnique is what merges
          // those.
          if (validator.Validator.FieldValidatorType == FieldValidatorType.RegularExpression)
          {
            foreach (var expression in (validator.Validator as RegularExpressionValidator).Expressions)
            {
              if (expression.Format != null && expression.Format.Identity != null)
              {
                regularExpressions.AddUnique(expression.Format.Identity);
              }
            }
          }

          // add date validator formatters to fieldformatteridentities
          if (validator != null && !string.IsNullOrEmpty(validator.Identity.Id) && validator.Validator.FieldValidatorType == FieldValidatorType.Date)
          {
            fieldFormatterIdentities.AddUniqueFormatter((validator.Validator as DateValidator).FormatterIdentity);
          }
        }

        // Validators are stored first. The two calls below then return without doing anything when
        // no regular expression or date validator was found, because they skip empty collections.
        spaPackageExportHelper.FieldValidators.AddUniqueRange(validatorDefinitions);
        this.GetRegularExpressions(regularExpressions, spaPackageExportHelper);
        // GetFormatters can add business rules to the helper too, so this one call may reach three
        // levels: validator, then formatter, then business rule.
        this.GetFormatters(fieldFormatterIdentities, spaPackageExportHelper);
      }
    }

    /// <summary>
    /// Unlike the other Get methods, this one checks only the helper for null. The resources list
    /// goes to importExportHelper as it is, and the worker and worker-group collections receive the
    /// results.
    /// </summary>
    public void GetResources(ResourceIdentityCollection resources, 
      Model.SpaPackages.SpaPackageExportHelper spaPackageExportHelper, 
      bool exportGroupResourceMembers)
    {
      if (spaPackageExportHelper != null)
      {
        this.importExportHelper.GetResources(resources, spaPackageExportHelper.WorkerResources,
          spaPackageExportHelper.WorkerGroupResources, exportGroupResourceMembers);
      }
    }

    /// <summary>
    /// Schedules are keyed by a numeric ScheduleId. It is turned into an invariant-culture string
    /// for the batch lookup, but the result is matched back by the number itself.
    /// </summary>
    public void GetJobSchedules( JobScheduleIdentityCollection jobSchedules, Model.SpaPackages.SpaPackageExportHelper spaPackageExportHelper )
    {
      if (jobSchedules != null && jobSchedules.Count > 0 && spaPackageExportHelper != null)
      {
        ServerReader serverReader = new ServerReader();
        StringCollection jobScheduleIdentities = new StringCollection();
        jobScheduleIdentities.AddUniqueRange(jobSchedules.Select(x => x.ScheduleId.ToString(CultureInfo.InvariantCulture)));
        JobScheduleCollection resultSchedules = serverReader.GetScheduleDetailsByIdentities(jobScheduleIdentities, true);
        foreach (JobScheduleIdentity jobScheduleIdentity in jobSchedules)
        {
          if (resultSchedules.Find(x => x.Identity.ScheduleId == jobScheduleIdentity.ScheduleId) == null)
          {
            // The schedule name is trimmed before it goes into the message. No other kind in this
            // file trims its name.
            throw ExceptionHandler.CreateUserException(
              string.Format(
                CultureInfo.InvariantCulture,
                ErrorStrings.GetErrorString(ErrorCode.ImportObjectNotFound),
                "JobSchedule",
                jobScheduleIdentity.Name.Trim()));
          }
        }
        spaPackageExportHelper.JobSchedules.AddUniqueRange(resultSchedules);
      }
    }

    /// <summary>
    /// This follows the same pattern as the other kinds, but uses an AssetReader. Any requested
    /// asset that the lookup did not return aborts the call before the helper is changed.
    /// </summary>
    public void GetAssets( AssetIdentityCollection assets, Model.SpaPackages.SpaPackageExportHelper spaPackageExportHelper )
    {
      if (assets != null && assets.Count > 0 && spaPackageExportHelper != null)
      {
        AssetReader assetReader = new AssetReader();
        StringCollection assetIdentities = new StringCollection();
        assetIdentities.AddUniqueRange(assets.Select(x => x.Id));
        AssetCollection assetsColl = assetReader.GetAssetsByIdentities(assetIdentities);

        // check that each requested identity is found in the result set
        foreach (AssetIdentity assetIdentity in assets)
        {
          if (assetsColl.Find(x => x.Identity.Id == assetIdentity.Id) == null)
          {
            throw ExceptionHandler.CreateUserException(
              string.Format(
                CultureInfo.InvariantCulture,
                ErrorStrings.GetErrorString(ErrorCode.ImportObjectNotFound),
                "Asset",
                assetIdentity.Name));
          }
        }
        spaPackageExportHelper.Assets.AddUniqueRange(assetsColl);
      }
    }

    /// <summary>
    /// Called directly and also from GetFieldValidators. Every requested identity must appear in
    /// the batch result, and the results are merged with AddUniqueRegularExpressions.
    /// </summary>
    public void GetRegularExpressions(RegularExpressionIdentityCollection regularExpressions, Model.SpaPackages.SpaPackageExportHelper spaPackageExportHelper)
		{
			if (regularExpressions != null && regularExpressions.Count > 0 && spaPackageExportHelper != null)
			{
        ServerReader serverReader = new ServerReader();
        StringCollection identities = new StringCollection();
        identities.AddUniqueRange(regularExpressions.Select(x => x.Id));
				RegularExpressionCollection regularExpressionCollection = serverReader.GetRegularExpressions(identities);

				foreach (RegularExpressionIdentity regularExpressionIdentity in regularExpressions)
				{
					if (regularExpressionCollection.Find(x => x.Identity.Id == regularExpressionIdentity.Id) == null)
					{
						throw ExceptionHandler.CreateUserException(
							string.Format(
							CultureInfo.InvariantCulture,
							ErrorStrings.GetErrorString(ErrorCode.ImportObjectNotFound),
							"RegularExpression",
							regularExpressionIdentity.Name));
					}
				}

				spaPackageExportHelper.RegularExpressions.AddUniqueRegularExpressions(regularExpressionCollection);
			}
		}

    public void GetPersonas( PersonaIdentityCollection personas, Model.SpaPackages.SpaPackageExportHelper spaPackageExportHelper, string sessionId )
		{
			if (personas != null && personas.Count > 0 && spaPackageExportHelper != null)
			{
        // The session is checked for persona read permission before anything is read, and only
        // when there are personas to export. sessionId is passed by reference, so Validate is able
        // to change it.
        SessionValidator.Validate(ref sessionId, false, AclType.Persona, PermissionType.Read);
        PersonaReader personaReader = new PersonaReader();
        StringCollection personaIdentities = new StringCollection();
        personaIdentities.AddUniqueRange(personas.Select(x => x.Id));
				
        PersonaCollection result = personaReader.GetPersonasByIdentities(personaIdentities);

				foreach (PersonaIdentity personaIdentity in personas)
				{
					if (result.Find(x => x.Identity.Id == personaIdentity.Id) == null)
					{
						throw ExceptionHandler.CreateUserException(
							string.Format(
							CultureInfo.InvariantCulture,
							ErrorStrings.GetErrorString(ErrorCode.ImportObjectNotFound),
							"Persona",
							personaIdentity.Name));
					}
				}

				spaPackageExportHelper.Personas.AddUniqueRange(result);
			}
		}

    /// <summary>
    /// Queries arrive as QueryInfo objects, so both the lookup and the existence check use the Id
    /// of their nested Identity.
    /// </summary>
    public void GetQueries( QueryInfoCollection queries, Model.SpaPackages.SpaPackageExportHelper spaPackageExportHelper )
    {
      if (queries != null && queries.Count > 0 && spaPackageExportHelper != null)
      {
        QueryReader queryManager = new QueryReader();
        StringCollection queryIdentities = new StringCollection();
        queryIdentities.AddUniqueRange(queries.Select(x => x.Identity.Id));
        QueryCollection resultDetails = queryManager.GetQueriesByIdentities(queryIdentities);
        foreach (QueryInfo queryIdentity in queries)
        {
          if (resultDetails.Find(x => x.Identity.Id == queryIdentity.Identity.Id) == null)
          {
            throw ExceptionHandler.CreateUserException(
              string.Format(
                CultureInfo.InvariantCulture,
                ErrorStrings.GetErrorString(ErrorCode.ImportObjectNotFound),
                "Query",
                queryIdentity.Identity.Name));
          }
        }
        spaPackageExportHelper.Queries.AddUniqueRange(resultDetails);
      }
    }

    /// <summary>
    /// Each call replaces the target's Languages with a new collection, then copies the input while
    /// skipping names that are already present. So the first language with a given name wins: for
    /// example, en, fr, en becomes en, fr. On null or empty input the existing Languages are left
    /// untouched. The stream is returned unchanged.
    /// </summary>
    public System.IO.Stream ExportLanguages(LanguageCollection languages, System.IO.Stream streamData, Model.SpaPackages.SpaPackageImportExportData spaPackageImportExportData)
    {
      if (languages != null && languages.Count > 0 && spaPackageImportExportData != null)
      {
        spaPackageImportExportData.Languages = new LanguageCollection();
        foreach (Language language in languages)
        {
          if (spaPackageImportExportData.Languages.Find(x => x.Name == language.Name) == null)
          {
            spaPackageImportExportData.Languages.Add(language);
          }
        }
      }
      return streamData;
    }

    public System.IO.Stream ExportPersonaPackage(System.IO.Stream streamData, Model.SpaPackages.SpaPackageImportExportData  spaPackageImportExportData, Model.SpaPackages.SpaPackageExportHelper spaPackageExportHelper)
    {
      // Entries are appended to the existing Personas collection, and Ids already present are
      // skipped, so calling this more than once adds no duplicates. Each summary records the
      // identity, the last-modified date and the user who last modified it.
      if (spaPackageImportExportData != null && spaPackageExportHelper != null && spaPackageExportHelper.Personas.Count > 0)
      {
        foreach (Persona persona in spaPackageExportHelper.Personas)
        {
          if (spaPackageImportExportData.Personas.Find(x => x.Identity.Id == persona.Identity.Id) == null)
          {
            Model.SpaPackages.ImportExportPackageSummary<PersonaIdentity> importExportPackageSummary = new Model.SpaPackages.ImportExportPackageSummary<PersonaIdentity>();
            importExportPackageSummary.Identity = persona.Identity;
            importExportPackageSummary.LastModified = persona.LastModifiedDate;
            importExportPackageSummary.LastModifiedBy = persona.LastModifiedBy;
            spaPackageImportExportData.Personas.Add(importExportPackageSummary);
          }
        }
      }
      return streamData;
    }

    public System.IO.Stream ExportRegularExpressionPackage(System.IO.Stream memoryStream, Model.SpaPackages.SpaPackageImportExportData spaPackageImportExportData, Model.SpaPackages.SpaPackageExportHelper spaPackageExportHelper)
    {
      if (spaPackageImportExportData != null && spaPackageExportHelper != null && spaPackageExportHelper.RegularExpressions.Count > 0)
      {
        // Unlike the persona and asset exports, this one replaces the summary collection on each
        // call that has data. Each entry carries only the identity, with no modification details.
        spaPackageImportExportData.RegularExpressions = new Model.SpaPackages.ImportExportPackageSummaryCollection<RegularExpressionIdentity>();
        foreach (RegularExpression regularExpression in spaPackageExportHelper.RegularExpressions)
        {
          if (spaPackageImportExportData.RegularExpressions.Find(x => x.Identity.Id == regularExpression.Identity.Id) == null)
          {
            Model.SpaPackages.ImportExportPackageSummary<RegularExpressionIdentity> importExportPackageSummary = new Model.SpaPackages.ImportExportPackageSummary<RegularExpressionIdentity>();
            importExportPackageSummary.Identity = regularExpression.Identity;
            spaPackageImportExportData.RegularExpressions.Add(importExportPackageSummary);
          }
        }
      }
      return memoryStream;
    }

    public System.IO.Stream ExportAssetPackage(System.IO.Stream memoryStream, Model.SpaPackages.SpaPackageImportExportData spaPackageImportExportData, Model.SpaPackages.SpaPackageExportHelper spaPackageExportHelper)
    {
      // Asset summaries are appended to the existing collection, with duplicates skipped by Id.
      // They record the last-modified date but not who made the change. The stream is passed back
      // without being written to.
      if (spaPackageImportExportData != null && spaPackageExportHelper != null && spaPackageExportHelper.Assets.Count > 0)
      {
        foreach (Asset asset in spaPackageExportHelper.Assets)
        {
          if (spaPackageImportExportData.Assets.Find(x => x.Identity.Id == asset.Identity.Id) == null)
          {
            Model.SpaPackages.ImportExportPackageSummary<AssetIdentity> importExportPackageSummary = new Model.SpaPackages.ImportExportPackageSummary<AssetIdentity>();
            importExportPackageSummary.Identity = asset.Identity;
            importExportPackageSummary.LastModified = asset.LastModifiedDate;
            spaPackageImportExportData.Assets.Add(importExportPackageSummary);
          }
        }
      }
      return memoryStream;
    }

  }
}

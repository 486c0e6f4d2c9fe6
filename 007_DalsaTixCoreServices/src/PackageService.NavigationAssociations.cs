/*
 * Gathers the items that go into a SPA package and handles related file and report steps. For each
 * kind of item (query, work allocation rule, work type, lookup, asset, DLL, navigation menu,
 * persona), it reads the requested ids and adds their identities to the shared SpaPackageData. For
 * the Default package type, it also pulls in dependent items and category chains. A shared
 * associationsRead list of ids is checked so items already handled are skipped. Several gatherers
 * collect dependent ids into a fresh SpaPackageItem during their loop and pass it to another
 * gatherer once the loop ends. Separately, variants are rebuilt from extraction groups, an
 * uploaded stream is written out as a zip, and an import result is turned into an error and
 * warning report.
 */
namespace DalsaTix.Core.Services
{
  using SpaPackage = DalsaTix.Core.Model.SpaPackages.SpaPackage;
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Diagnostics.CodeAnalysis;
  using System.Globalization;
  using System.IO;
  using System.Linq;
  using System.ServiceModel;
  using System.ServiceModel.Activation;
  using System.Text;
  using System.Xml.Serialization;
  using DalsaTix.Common;
  using DalsaTix.Common.CustomAttributes;
  using DalsaTix.Common.ErrorHandling;
  using DalsaTix.Common.Utilities;
  using DalsaTix.Core.Assets;
  using DalsaTix.Core.Capture;
  using DalsaTix.Core.Categories;
  using DalsaTix.Core.DocumentTypeVariants;
  using DalsaTix.Core.Forms;
  using DalsaTix.Core.Personas;
  using DalsaTix.Core.Processes;
  using DalsaTix.Core.Queries;
  using DalsaTix.Core.QuickApps;
  using DalsaTix.Core.Server;
  using DalsaTix.Core.Model;
  using DalsaTix.Core.Model.Assets;
  using DalsaTix.Core.Model.Capture;
  using DalsaTix.Core.Model.Capture.ManageConfigurableKeys;
  using DalsaTix.Core.Model.Capture.Variant;
  using DalsaTix.Core.Model.Categories;
  using DalsaTix.Core.Model.Documents;
  using DalsaTix.Core.Model.Enumerations;
  using DalsaTix.Core.Model.Events;
  using DalsaTix.Core.Model.Forms;
  using DalsaTix.Core.Model.Interfaces.Services;
  using DalsaTix.Core.Model.Jobs;
  using DalsaTix.Core.Model.Lookups;
  using DalsaTix.Core.Model.Navigation;
  using DalsaTix.Core.Model.Personas;
  using DalsaTix.Core.Model.Processes;
  using DalsaTix.Core.Model.QuickApps;
  using DalsaTix.Core.Model.Queries;
  using DalsaTix.Core.Model.Resources;
  using DalsaTix.Core.Model.Search;
  using DalsaTix.Core.Model.Security;
  using DalsaTix.Core.Model.Server;
  using DalsaTix.Core.Model.SpaPackages;
  using DalsaTix.Core.Model.Users;
  using DalsaTix.Core.Model.Variables;
  using DalsaTix.Core.Model.WorkAllocation;
  using DalsaTix.Core.Model.WorkQueueDefinitions;
  using DalsaTix.Core.Tenants;
  using DalsaTix.Core.Users;
  using DalsaTix.Core.Variables;
  using DalsaTix.Core.WorkQueueDefinitions;

  public partial class PackageService : DefaultServiceBehavior, IPackageService
  {
    /// <summary>
    /// Populates the variants.
    /// </summary>
    /// <param name="spaPackage">The SPA package.</param>
    public void PopulateVariants(SpaPackage spaPackage)
    {
      // Any exception, including one raised by the configuration or variant readers, is converted
      // by ProcessExceptionAsFault and rethrown, so callers receive a fault rather than the raw
      // exception.
      try
      {
        // Without Data the package is left as it is and no variant collection is created.
        if (spaPackage.Data != null)
        {
          if (spaPackage.Data.DocumentTypeVariantCollection == null)
          {
            spaPackage.Data.DocumentTypeVariantCollection = new DocumentTypeVariantCollection();
          }
          else
          {
            // Clearing an existing collection makes each call rebuild the variant list from the
            // current extraction groups, instead of stacking onto variants from an earlier call.
            spaPackage.Data.DocumentTypeVariantCollection.Clear();
          }

          var captureConfigurationReader = new CaptureConfigurationReader();

          foreach (var item in spaPackage.Data.ExtractionGroups)
          {
            // Each extraction group is resolved to its document group configuration; a group that
            // resolves to null or has no document types adds nothing.
            var documentGroup = captureConfigurationReader.GetDocumentGroupConfiguration(item);
            if ((documentGroup != null)
              && (documentGroup.DocumentTypes != null)
              && (documentGroup.DocumentTypes.Count > 0))
            {
              foreach (var documentType in documentGroup.DocumentTypes)
              {
                // The variant lookup is keyed by document type id, so types without an identity or
                // with an empty id are passed over.
                if ((documentType.Identity != null) && !string.IsNullOrEmpty(documentType.Identity.Id))
                {
                  var docTypeVariants = DocumentTypeVariantReader.GetLatestActiveAndAboveDocTypeVariants(documentType.Identity.Id);

                  spaPackage.Data.DocumentTypeVariantCollection.AddRange(docTypeVariants);
                }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    /// <summary>
    /// Writes the package stream to a file named after the package, with a .zip extension, inside
    /// outputFilePath, creating that directory first, and returns the full path. The stream is
    /// rewound to position 0 before copying, so it must be seekable, and its whole content is
    /// written whatever the caller's position was.
    /// </summary>
    private string CopyToFileLocation(Stream data, SpaPackageIdentity spaPackage, string outputFilePath)
    {
      string path = string.Empty;
      string destinationDirectory = outputFilePath;

      // Create directory if not exists.
      if (!FileAccessor.DoesDirectoryExists(destinationDirectory))
      {
        FileAccessor.CreateDirectory(destinationDirectory);
      }

      // For example, outputFilePath "C:\out" and package Name "Sales" give "C:\out\Sales.zip";
      // File.Create replaces an existing file of that name.
      path = Path.Combine(destinationDirectory, spaPackage.Name + ".zip");
      try
      {
        using (FileStream fs = System.IO.File.Create(path))
        {
          // use default buffer size
          data.Seek(0, SeekOrigin.Begin);
          data.CopyTo(fs);
        }
      }
      catch (Exception ex)
      {
        // On failure while creating or filling the file, the path is deleted before the fault is
        // thrown, so a half-written zip is not left behind.
        FileAccessor.DeleteFile(path);
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }

      return path;
    }

    /// <summary>
    /// Builds a text report by reflecting over the import result's properties. Each generic-typed
    /// property is read either as a list of per-item results or as a single quick app result. Each
    /// reported item becomes a line "&lt;type&gt; &lt;name&gt; failed to import as &lt;reason&gt;",
    /// placed under an error or a warning heading. importSucceeded becomes true only when no error
    /// line was written. A null importResult yields an empty string and true.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required")]
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
    [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "Required")]
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "importPackageSucceeded", Justification = "Required")]
    [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Required")]
    private string ProcessImportPackageFromFileErrors(SpaPackageImportResult importResult, ref bool importSucceeded)
    {
      var errorMessage = new StringBuilder();
      var importReason = string.Empty;
      var warningMessage = new StringBuilder();
      var isError = false;

      if (importResult != null)
      {
        // Only properties whose declared type is generic are examined; other properties of the
        // result never reach the report.
        foreach (System.Reflection.PropertyInfo property in importResult.GetType().GetProperties())
        {
          if (property.PropertyType.IsGenericType)
          {
            //// list of results
            if (property.GetValue(importResult, null) is System.Collections.IEnumerable)
            {
              var enumerable = (System.Collections.IEnumerable)property.GetValue(importResult, null);
              if (enumerable != null)
              {
                foreach (dynamic item in enumerable)
                {
                  // Elements are read by reflection, so each one is expected to expose Identity,
                  // Error and Warning properties.
                  var identity = item.GetType().GetProperty("Identity").GetValue(item, null);
                  var result = item.GetType().GetProperty("Error").GetValue(item, null);
                  var warning = item.GetType().GetProperty("Warning").GetValue(item, null) as ImportWarningsInfo;

                  var errorResult = result as ImportErrorsInfo;

                  if (errorResult != null)
                  {
                    isError = true;
                    // FailedReason wins when present; otherwise the first entry of Errors is used,
                    // so an error without FailedReason is expected to carry at least one entry in
                    // Errors.
                    importReason = errorResult.FailedReason != null ? errorResult.FailedReason : errorResult.Errors[0];
                  }
                  else
                  {
                    if (warning != null)
                    {
                      isError = false;
                      // Only the first warning of an item appears in the report.
                      importReason = warning.Warnings[0];
                    }
                  }

                  var itemName = string.Empty;
                  var itemType = string.Empty;

                  // The label depends on the kind of item: NoteType items are named by
                  // Description, hotkey mapping errors get the fixed label "HotKeys", and any
                  // other identity is named by its Name property.
                  if (identity is NoteType)
                  {
                    itemName = (string)identity.GetType().GetProperty("Description").GetValue(identity, null);
                    itemType = "NoteType";
                  }
                  else if (item is SpaPackageItemImportError<HotKeyMapping>)
                  {
                    itemName = "HotKeys";
                    itemType = "HotKeys";
                  }
                  else if (identity != null)
                  {
                    itemName = (string)identity.GetType().GetProperty("Name").GetValue(identity, null);

                    // The type label is the identity class name cut before "Identity", found
                    // case-insensitively; for example "ProcessIdentity" gives "Process". A class
                    // name without "Identity" would make IndexOf return -1 and Substring throw, so
                    // every identity reaching here must contain it.
                    itemType = identity.GetType().Name.Substring(0, identity.GetType().Name.IndexOf("Identity", StringComparison.OrdinalIgnoreCase));

                    // This compares the item type against "SessionVariable" and renames it in the
                    // message text.
                    if (itemType == "SessionVariable")
                    {
                      itemType = "GlobalVariable";
                    }

                    // A file-type asset is labelled "Miscellaneous File" rather than the "Asset"
                    // label taken from its class name.
                    if (identity is AssetIdentity && (AssetType)identity.GetType().GetProperty("AssetType").GetValue(identity, null) == AssetType.File)
                    {
                      itemType = "Miscellaneous File";
                    }
                  }

                  // Page rendition results are never written to either section of the report.
                  if (!(item is SpaPackageItemImportError<PageRendition>))
                  {
                    if (isError)
                    {
                      // The section heading is written once, just before the first line of that
                      // section.
                      if (errorMessage.Length == 0)
                      {
                        errorMessage.Append("Error Information:\r\n");
                      }

                      // The line break is appended to the reason, so each entry ends with "\r\n",
                      // for example "Process Billing failed to import as Name already exists\r\n".
                      errorMessage.Append(string.Format(CultureInfo.InvariantCulture, "{0} {1} failed to import as {2}", itemType, itemName, importReason + "\r\n"));
                    }
                    else
                    {
                      if (warningMessage.Length == 0)
                      {
                        warningMessage.Append("Warning Information:\r\n");
                      }

                      warningMessage.Append(string.Format(CultureInfo.InvariantCulture, "{0} {1} failed to import as {2}", itemType, itemName, importReason + "\r\n"));
                    }
                  }
                }
              }
            }
            else //// Quick app (single item) case
            {
              // Only a value of type SpaPackageItemImportError<QuickAppIdentity> is reported here;
              // any other single generic value is ignored.
              dynamic item = property.GetValue(importResult, null);
              if (item != null && item is SpaPackageItemImportError<QuickAppIdentity>)
              {
                dynamic identity = item.GetType().GetProperty("Identity").GetValue(item, null);
                dynamic result = item.GetType().GetProperty("Error").GetValue(item, null);
                var warning = item.GetType().GetProperty("Warning").GetValue(item, null) as ImportWarningsInfo;

                var errorResult = result as ImportErrorsInfo;

                if (errorResult != null)
                {
                  isError = true;
                  importReason = errorResult.FailedReason != null ? errorResult.FailedReason : errorResult.Errors[0];
                }
                else
                {
                  if (warning != null)
                  {
                    isError = false;
                    importReason = warning.Warnings[0];
                  }
                }

                var itemName = string.Empty;
                var itemType = string.Empty;
                // Unlike the list branch, a quick app result without an identity produces no line
                // at all.
                if (identity != null)
                {
                  itemName = (string)identity.GetType().GetProperty("Name").GetValue(identity, null);

                  itemType = identity.GetType().Name.Substring(0, identity.GetType().Name.IndexOf("Identity", StringComparison.OrdinalIgnoreCase));

                  if (isError)
                  {
                    if (errorMessage.Length == 0)
                    {
                      errorMessage.Append("Error Information:\r\n");
                    }

                    errorMessage.Append(string.Format(CultureInfo.InvariantCulture, "{0} {1} failed to import as {2}", itemType, itemName, importReason + "\r\n"));
                  }
                  else
                  {
                    if (warningMessage.Length == 0)
                    {
                      warningMessage.Append("Warning Information:\r\n");
                    }

                    warningMessage.Append(string.Format(CultureInfo.InvariantCulture, "{0} {1} failed to import as {2}", itemType, itemName, importReason + "\r\n"));
                  }
                }
              }
            }
          }
        }
      }
      // Success is decided before the warning section is appended, so warnings alone never mark
      // the import as failed. The returned text is the error section followed by the warning
      // section.
      importSucceeded = errorMessage.Length == 0;
      errorMessage.Append(warningMessage.ToString());
      return errorMessage.ToString();
    }

    /// <summary>
    /// Adds each requested query that is not already in associationsRead, without recording it
    /// there. For Default packages, it also adds the work type and processes referenced by the
    /// query's job and work queue filters, plus the query's category chain.
    /// </summary>
    private void GetQueryAssociations(SpaPackageData spaPackageData, SpaPackageItem packageItem, StringCollection associationsRead, ItemAssociationsOptions itemAssociations)
    {
      QueryCollection queryCollection = new QueryReader().GetQueriesByIdentities(packageItem.ItemIds);

      foreach (Query query in queryCollection)
      {
        if (!associationsRead.Contains(query.Identity.Id))
        {
          if (itemAssociations.SpaPackageType == SpaPackageType.Default)
          {
            // A work type from the job filter takes precedence; the work queue filter's work type
            // is used only when the job filter supplies none with an id.
            if (query.Data.JobFilter != null && query.Data.JobFilter.WorkQueueDefinition != null &&
                query.Data.JobFilter.WorkQueueDefinition.Identity != null &&
                !string.IsNullOrEmpty(query.Data.JobFilter.WorkQueueDefinition.Identity.Id))
            {
              spaPackageData.WorkTypes.AddUnique(query.Data.JobFilter.WorkQueueDefinition.Identity);
            }
            else if (query.Data.WorkQueueFilter != null && query.Data.WorkQueueFilter.WorkQueueDefinition != null &&
                     query.Data.WorkQueueFilter.WorkQueueDefinition.Identity != null &&
                     !string.IsNullOrEmpty(query.Data.WorkQueueFilter.WorkQueueDefinition.Identity.Id))
            {
              spaPackageData.WorkTypes.AddUnique(query.Data.WorkQueueFilter.WorkQueueDefinition.Identity);
            }
            // Unlike work types, processes are taken from both filters, so a query can contribute
            // two processes.
            if (query.Data.JobFilter != null && query.Data.JobFilter.Process != null && !string.IsNullOrEmpty(query.Data.JobFilter.Process.Id))
            {
              spaPackageData.Processes.AddUnique(query.Data.JobFilter.Process);
            }
            if (query.Data.WorkQueueFilter != null && query.Data.WorkQueueFilter.Process != null && !string.IsNullOrEmpty(query.Data.WorkQueueFilter.Process.Id))
            {
              spaPackageData.Processes.AddUnique(query.Data.WorkQueueFilter.Process);
            }
          }

          // The query itself is added whatever the package type; only the dependent items above
          // and the category depend on Default.
          spaPackageData.Queries.AddUnique(query.QueryInfo);
          if (itemAssociations.SpaPackageType == SpaPackageType.Default)
          {
            AddAssociatedCategories(spaPackageData, query.Category);
          }
        }
      }
    }

    /// <summary>
    /// Puts a category and its parent chain into the package data. The passed identity is added
    /// last, after its name has been filled in if it was empty.
    /// </summary>
    private void AddAssociatedCategories(SpaPackageData spaPackageData, CategoryIdentity categoryIdentity)
    {
      var categoryReader = new CategoryReader();
      // Parents are fetched only when this category is not already in the package. Since a
      // category and its parents are added together here, a category that is already present is
      // taken to have its parents present too.
      if (spaPackageData.Categories.FindCategory(categoryIdentity) == null)
      {
        var categories = categoryReader.GetAllParentCategoriesById(categoryIdentity.Id);
        foreach (var category in categories)
        {
          spaPackageData.Categories.AddUniqueCategory(new CategoryIdentity { Id = category.Identity.Id, Name = category.Identity.Name });
        }
      }

      //// identity.Name is optional data
      if (string.IsNullOrEmpty(categoryIdentity.Name))
      {
        // A missing name is looked up by id and written back onto the caller's identity object, so
        // that object carries the name afterwards.
        categoryReader = new CategoryReader();
        categoryIdentity.Name = categoryReader.GetCategoryName(categoryIdentity.Id);
      }

      spaPackageData.Categories.AddUniqueCategory(categoryIdentity);
    }

    /// <summary>
    /// Adds each requested work allocation rule. For Default packages, it also collects each rule's
    /// work types, processes and work queue queries. Once the loop ends, processes, queries and
    /// work types are each expanded in a single batch.
    /// </summary>
    private void GetWorkAllocationRuleAssociations(SpaPackageData spaPackageData, SpaPackageItem packageItem, ResourceIdentity resourceIdentity, StringCollection associationsRead, ItemAssociationsOptions itemAssociations)
    {
      ServerReader serverReader = new ServerReader();

      //// WorkAllocationRuleEntity contains a list of associations by IDs.
      WorkAllocationRuleEntityCollection workAllocationRuleEntityCollection = serverReader.GetWorkAllocationRules(packageItem.ItemIds);
      // These id lists gather dependencies across all rules so each dependent kind is expanded
      // only once after the loop.
      StringCollection workAllocationRuleProcessIds = new StringCollection();
      StringCollection workAllocationRuleQueryIds = new StringCollection();
      StringCollection workAllocationRuleWorkTypeIds = new StringCollection();

      SpaPackageItem spaPackageItem;

      foreach (WorkAllocationRuleEntity workAllocationRuleEntity in workAllocationRuleEntityCollection)
      {
        if (!associationsRead.Contains(workAllocationRuleEntity.Id))
        {
          spaPackageData.WorkAllocationRules.AddUnique(workAllocationRuleEntity.Identity);
          if (itemAssociations.SpaPackageType == SpaPackageType.Default)
          {
            foreach (WorkAllocationRuleData ruleData in workAllocationRuleEntity.RuleData)
            {
              if (ruleData.WorkType != null && !string.IsNullOrEmpty(ruleData.WorkType.Id))
              {
                // Only the id is known here, so the work type identity is added without a name.
                spaPackageData.WorkTypes.AddUnique(new WorkQueueDefinitionIdentity { Id = ruleData.WorkType.Id });
                workAllocationRuleWorkTypeIds.AddUniqueString(ruleData.WorkType.Id);
              }

              // ProcessId is preferred; when it is empty, ProcessName is resolved to an id, and
              // when both are empty the rule data adds no process.
              if (string.IsNullOrEmpty(ruleData.ProcessId))
              {
                if (!string.IsNullOrEmpty(ruleData.ProcessName))
                {
                  string processId = new ProcessReader().GetProcessIdFromProcessName(ruleData.ProcessName);
                  workAllocationRuleProcessIds.AddUniqueString(processId);
                }
              }
              else
              {
                workAllocationRuleProcessIds.AddUniqueString(ruleData.ProcessId);
              }

              if (ruleData.WorkQueueQueryIdentity != null && !string.IsNullOrEmpty(ruleData.WorkQueueQueryIdentity.Id))
              {
                var queryReader = new QueryReader();
                // The query name is refreshed from the store and written onto the rule data before
                // the QueryInfo is built from it.
                ruleData.WorkQueueQueryIdentity.Name = queryReader.GetQueryName(ruleData.WorkQueueQueryIdentity.Id);
                var queryInfo = new QueryInfo
                  {
                    Identity = new QueryIdentity
                      {
                        Id = ruleData.WorkQueueQueryIdentity.Id,
                        Name = ruleData.WorkQueueQueryIdentity.Name,
                        QueryType = ruleData.WorkQueueQueryIdentity.QueryType
                      }
                  };
                spaPackageData.Queries.AddUnique(queryInfo);
                workAllocationRuleQueryIds.AddUniqueString(ruleData.WorkQueueQueryIdentity.Id);
              }
            }
          }
        }

        // This step sits outside the associationsRead check, so in Default mode the category of
        // every returned rule is added.
        if (itemAssociations.SpaPackageType == SpaPackageType.Default)
        {
          AddAssociatedCategories(spaPackageData, new CategoryIdentity { Id = workAllocationRuleEntity.CategoryID });
        }
      }

      if (itemAssociations.SpaPackageType == SpaPackageType.Default)
      {
        if (workAllocationRuleProcessIds.Count > 0)
        {
          spaPackageItem = new SpaPackageItem { ItemType = SpaPackageItemType.Process, ItemIds = workAllocationRuleProcessIds };
          // Process and query expansion reuse the shared associationsRead list; the query pass
          // gets a new ItemAssociationsOptions rather than the caller's.
          this.GetProcessAssociations(spaPackageData, spaPackageItem, resourceIdentity, associationsRead, itemAssociations, false);
        }

        if (workAllocationRuleQueryIds.Count > 0)
        {
          spaPackageItem = new SpaPackageItem { ItemType = SpaPackageItemType.Query, ItemIds = workAllocationRuleQueryIds };
          this.GetQueryAssociations(spaPackageData, spaPackageItem, associationsRead, new ItemAssociationsOptions());
        }

        if (workAllocationRuleWorkTypeIds.Count > 0)
        {
          // Work types collected from rules add only their categories here, through
          // GetWorkTypeAssociations.
          this.GetWorkTypeAssociations(spaPackageData, workAllocationRuleWorkTypeIds);
        }
      }
    }

    /// <summary>
    /// For each work type id, looks up the category that owns it and adds that category with its
    /// parents. Only the id is passed on, so AddAssociatedCategories fetches the name.
    /// </summary>
    private void GetWorkTypeAssociations(SpaPackageData spaPackageData, StringCollection workTypes)
    {
      var workReader = new WorkQueueDefinitionReader();
      foreach (string item in workTypes)
      {
        var categoryIdentity = workReader.GetCategoryForWorkQueueDefinitionId(item);

        this.AddAssociatedCategories(spaPackageData, new CategoryIdentity { Id = categoryIdentity.Id });
      }
    }

    /// <summary>
    /// Lookups have no dependents beyond categories, so the work is passed straight to the id-based
    /// helper.
    /// </summary>
    private void GetLookupAssociations(SpaPackageData spaPackageData, SpaPackageItem packageItem, StringCollection associationsRead, ItemAssociationsOptions itemAssociations)
    {
      this.GetLookupsAndAddAssociatedCategoriesByItemIds(spaPackageData, packageItem.ItemIds, associationsRead, itemAssociations);
    }

    private void GetLookupsAndAddAssociatedCategoriesByItemIds(
      SpaPackageData spaPackageData,
      StringCollection packageItemIds,
      StringCollection associationsRead,
      ItemAssociationsOptions itemAssociations)
    {
      ServerReader serverReader = new ServerReader();
      LookupCollection lookupCollection = serverReader.GetLookupsByIdentities(packageItemIds);

      foreach (Lookup lookup in lookupCollection)
      {
        if (!associationsRead.Contains(lookup.Identity.Id))
        {
          // Recording the id before adding means a later gatherer handed the same lookup id skips
          // it.
          associationsRead.AddUniqueString(lookup.Identity.Id);
          spaPackageData.Lookups.AddUniqueLookup(lookup.Identity);
          if (itemAssociations.SpaPackageType == SpaPackageType.Default)
          {
            AddAssociatedCategories(spaPackageData, lookup.CategoryIdentity);
          }
        }
      }
    }

    /// <summary>
    /// Adds each requested asset not yet read, records its id in associationsRead, and for Default
    /// packages adds its category chain.
    /// </summary>
    private void GetAssetAssociations(SpaPackageData spaPackageData, SpaPackageItem packageItem, StringCollection associationsRead, ItemAssociationsOptions itemAssociations)
    {
      AssetReader assetReader = new AssetReader();
      IEnumerable<Asset> assetCollection = assetReader.GetAssetsByIdentities(packageItem.ItemIds);

      foreach (Asset asset in assetCollection)
      {
        if (!associationsRead.Contains(asset.Identity.Id))
        {
          associationsRead.AddUniqueString(asset.Identity.Id);
          spaPackageData.Assets.AddUniqueAssetIdentity(asset.Identity);
          if (itemAssociations.SpaPackageType == SpaPackageType.Default)
          {
            AddAssociatedCategories(spaPackageData, asset.Category);
          }
        }
      }
    }

    /// <summary>
    /// Adds each requested navigation menu. For Default packages, it also walks each menu tree to
    /// collect global variables, form ids and image asset ids. Forms and images gathered from all
    /// menus are then expanded in one call each.
    /// </summary>
    private void GetNavigationAssociations(SpaPackageData spaPackageData, SpaPackageItem packageItem, ResourceIdentity resourceIdentity, StringCollection associationsRead, ItemAssociationsOptions itemAssociations)
    {
      var serverReader = new ServerReader();
      var variableReader = new VariableReader();
      NavigationMenuCollection navigationMenuCollection = serverReader.GetNavigationMenusByIdentities(packageItem.ItemIds);
      // All session variables are loaded once, up front, so the recursive tree walk can match
      // names without querying again for each node.
      SessionVariableCollection allSessionVariables = variableReader.GetSessionVariables(new SessionVariableFilter());
      var formSpaPackageItem = new SpaPackageItem { ItemType = SpaPackageItemType.Form, ItemIds = new StringCollection() };
      var imageSpaPackageItem = new SpaPackageItem { ItemType = SpaPackageItemType.Asset, ItemIds = new StringCollection() };

      foreach (NavigationMenu navigationMenu in navigationMenuCollection)
      {
        if (!associationsRead.Contains(navigationMenu.Identity.Id))
        {
          associationsRead.AddUniqueString(navigationMenu.Identity.Id);
          spaPackageData.Navigations.AddUniqueNavigationMenu(navigationMenu.Identity);
          if (itemAssociations.SpaPackageType == SpaPackageType.Default)
          {
            AddAssociatedCategories(spaPackageData, navigationMenu.Category);
            // Both helpers recurse through child nodes, so only top-level nodes are visited here.
            foreach (treenode treenode in navigationMenu.NavigationData.treenode)
            {
              AddAssociatedGlobalVariablesForNavigationMenu(treenode, spaPackageData, allSessionVariables);
              GetNavigationFormsAndImages(treenode, formSpaPackageItem, imageSpaPackageItem);
            }
          }
        }
      }

      if (itemAssociations.SpaPackageType == SpaPackageType.Default)
      {
        if (formSpaPackageItem.ItemIds.Count > 0)
        {
          this.GetFormAssociations(spaPackageData, formSpaPackageItem, resourceIdentity, associationsRead, itemAssociations, spaPackageData.Forms, null, false);
        }

        if (imageSpaPackageItem.ItemIds.Count > 0)
        {
          // Image assets are expanded with a new ItemAssociationsOptions rather than the caller's.
          this.GetAssetAssociations(spaPackageData, imageSpaPackageItem, associationsRead, new ItemAssociationsOptions());
        }
      }
    }

    /// <summary>
    /// Walks a navigation tree node and its descendants, adding form ids directly and image names
    /// resolved to asset ids.
    /// </summary>
    private void GetNavigationFormsAndImages(treenode treenode, SpaPackageItem formSpaPackageItem, SpaPackageItem imageSpaPackageItem)
    {
      if (!string.IsNullOrEmpty(treenode.formid))
      {
        formSpaPackageItem.ItemIds.AddUniqueString(treenode.formid);
      }

      if (!string.IsNullOrEmpty(treenode.image))
      {
        // Images are stored on nodes by name, so each one costs an asset lookup by name and image
        // type; a name that resolves to an empty id is left out.
        var imageId = new AssetReader().GetAssetId(new AssetIdentity { Name = treenode.image, AssetType = AssetType.Image });
        if (!string.IsNullOrEmpty(imageId))
        {
          imageSpaPackageItem.ItemIds.AddUniqueString(imageId);
        }
      }

      // Child nodes are read without a null check, so nodes is expected to be a non-null
      // collection, possibly empty.
      if (treenode.nodes.Count > 0)
      {
        foreach (treenode child in treenode.nodes)
        {
          this.GetNavigationFormsAndImages(child, formSpaPackageItem, imageSpaPackageItem);
        }
      }
    }

    /// <summary>
    /// Adds the session variables that a node tree maps into, matching each global-variable
    /// mapping's mappedvalue against variable names. Every variable with a matching name is added,
    /// and child nodes are visited recursively.
    /// </summary>
    private void AddAssociatedGlobalVariablesForNavigationMenu(
        treenode treenode,
        SpaPackageData spaPackageData,
        SessionVariableCollection allSessionVariables)
    {
      foreach (ParamMapping mappeditem in treenode.mappings)
      {
        if (mappeditem.isGlobalVariable)
        {
          foreach (var item in allSessionVariables.Where(x => x.Identity.Name == mappeditem.mappedvalue))
          {
            spaPackageData.GlobalVariables.AddUnique(item.Identity);
          }
        }
      }

      foreach (var childNode in treenode.nodes)
      {
        this.AddAssociatedGlobalVariablesForNavigationMenu(childNode, spaPackageData, allSessionVariables);
      }
    }

    /// <summary>
    /// Same steps as GetAssetAssociations: each unread asset is recorded, added by identity and,
    /// for Default packages, has its category chain added.
    /// </summary>
    private void GetDllAssociations(SpaPackageData spaPackageData, SpaPackageItem packageItem, StringCollection associationsRead, ItemAssociationsOptions itemAssociations)
    {
      AssetReader assetReader = new AssetReader();
      IEnumerable<Asset> assetCollection = assetReader.GetAssetsByIdentities(packageItem.ItemIds);

      foreach (Asset asset in assetCollection)
      {
        if (!associationsRead.Contains(asset.Identity.Id))
        {
          associationsRead.AddUniqueString(asset.Identity.Id);
          spaPackageData.Assets.AddUniqueAssetIdentity(asset.Identity);
          if (itemAssociations.SpaPackageType == SpaPackageType.Default)
          {
            AddAssociatedCategories(spaPackageData, asset.Category);
          }
        }
      }
    }

    /// <summary>
    /// Adds each unread persona and records it in associationsRead. The parameter order differs
    /// from the other gatherers: itemAssociations comes before associationsRead.
    /// </summary>
    private void GetPersonaAssociations(SpaPackageData spaPackageData, SpaPackageItem packageItem, ResourceIdentity resourceIdentity, ItemAssociationsOptions itemAssociations, StringCollection associationsRead)
    {
      var personaReader = new PersonaReader();
      PersonaCollection personaCollection = personaReader.GetPersonasByIdentities(packageItem.ItemIds);

      SpaPackageItem formSpaPackageItem = new SpaPackageItem { ItemType = SpaPackageItemType.Form, ItemIds = new StringCollection() };

      foreach (Persona persona in personaCollection)
      {
        if (!associationsRead.Contains(persona.Identity.Id))
        {
          // LandingPage and its Form are read without null checks, so every persona is expected to
          // carry both; only a non-empty form id is collected.
          if (!string.IsNullOrEmpty(persona.LandingPage.Form.Id))
          {
            formSpaPackageItem.ItemIds.AddUniqueString(persona.LandingPage.Form.Id);
          }

          spaPackageData.Personas.AddUnique(persona.Identity);
          if (itemAssociations.SpaPackageType == SpaPackageType.Default)
          {
            AddAssociatedCategories(spaPackageData, persona.Category);
          }

          associationsRead.AddUniqueString(persona.Identity.Id);
        }
      }

      if (itemAssociations.SpaPackageType == SpaPackageType.Default)
      {
        // In Default mode the form pass runs even when no landing page forms were collected.
        this.GetFormAssociations(spaPackageData, formSpaPackageItem, resourceIdentity, associationsRead, itemAssociations, spaPackageData.Forms, null, false);
      }
    }
  }
}

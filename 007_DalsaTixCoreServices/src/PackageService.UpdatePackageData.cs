/*
 * Merges the contents of an imported package export into a package object and saves it, reporting
 * problems as warnings in the import result. Several helpers support the import and export work.
 * One collects the business rule identities used by a process's document rules. Another decides
 * whether a process carries capture data. A public overload exports a package's data into a
 * stream. The import step first fills every item list and option on the package, then saves, so
 * the saved package always reflects the merged data.
 */
namespace DalsaTix.Core.Services
{
  using SpaPackage = DalsaTix.Core.Model.SpaPackages.SpaPackage;
  using System;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using System.Globalization;
  using System.IO;
  using System.Net.Http;
  using System.Net.Http.Headers;
  using System.Security;
  using System.ServiceModel;
  using System.ServiceModel.Activation;
  using Agility.Common.Validation;
  using DalsaTix.Common;
  using DalsaTix.Common.CustomAttributes;
  using DalsaTix.Common.ErrorHandling;
  using DalsaTix.Core.Model;
  using DalsaTix.Core.Model.Activities;
  using DalsaTix.Core.Model.BusinessRules;
  using DalsaTix.Core.Model.Capture;
  using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
  using DalsaTix.Core.Model.Capture.Formatting;
  using DalsaTix.Core.Model.Capture.Import;
  using DalsaTix.Core.Model.Capture.PdfGeneration;
  using DalsaTix.Core.Model.Capture.Scanning;
  using DalsaTix.Core.Model.Capture.Separation;
  using DalsaTix.Core.Model.Capture.Validation;
  using DalsaTix.Core.Model.Categories;
  using DalsaTix.Core.Model.Checklists;
  using DalsaTix.Core.Model.CurrencyCodes;
  using DalsaTix.Core.Model.Enumerations;
  using DalsaTix.Core.Model.Forms;
  using DalsaTix.Core.Model.Interfaces.Services;
  using DalsaTix.Core.Model.JobSchedulers;
  using DalsaTix.Core.Model.Lookups;
  using DalsaTix.Core.Model.Navigation;
  using DalsaTix.Core.Model.Nodes;
  using DalsaTix.Core.Model.Personas;
  using DalsaTix.Core.Model.Processes;
  using DalsaTix.Core.Model.Queries;
  using DalsaTix.Core.Model.References;
  using DalsaTix.Core.Model.References.DotNet;
  using DalsaTix.Core.Model.Resources;
  using DalsaTix.Core.Model.Server;
  using DalsaTix.Core.Model.SourceControl;
  using DalsaTix.Core.Model.SpaPackages;
  using DalsaTix.Core.Model.WorkAllocation;
  using DalsaTix.Core.Model.WorkQueueDefinitions;
  using DalsaTix.Core.SpaPackage;
  using DalsaTix.Core.Model.OAuthServer;
  using System.IO.Compression;
  using DalsaTix.Core.Model.Variables;

  /// <summary>
  /// Represents a WCF service that provides access to Package operations.
  /// </summary>
  public partial class PackageService : DefaultServiceBehavior, IPackageService
  {
    /// <summary>
    /// Method to add or update sppackage data
    /// </summary>
    /// <param name="spaPackage">SpaPackage reference</param>
    /// <param name="spaPackageImportExportData">data which has to be imported</param>
    /// <param name="deployments">SPA deployoment collection reference</param>
    [SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails", Justification = "ok for now")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
    private void AddOrUpdateSpaPackageData(string sessionId, SpaPackage spaPackage, SpaPackageImportExportData spaPackageImportExportData, SpaPackageImportResult spaPackageImportResult, PackageDeploymentCollection deployments)
    {
      // The imported summary's last-modified time and version overwrite the package's own values
      // before any item lists are merged.
      spaPackage.LastModifiedDateTime = spaPackageImportExportData.PackageSummary.LastModifiedDateTime;
      spaPackage.SpaPackageIdentity.Version = spaPackageImportExportData.PackageSummary.SpaPackageIdentity.Version;

      // AddRange appends to whatever each package collection already holds rather than replacing
      // it, so items already on the package stay alongside the imported ones.
      spaPackage.Data.Alerts.AddRange(spaPackageImportExportData.Alerts.GetCollection());
      spaPackage.Data.Assets.AddRange(spaPackageImportExportData.Assets.GetCollection());
      // Miscellaneous files are appended to the same Assets collection as ordinary assets, so the
      // package itself keeps no separate list for them.
      spaPackage.Data.Assets.AddRange(spaPackageImportExportData.MiscellaneousFiles.GetCollection());
      spaPackage.Data.BusinessRules.AddRange(spaPackageImportExportData.BusinessRules.GetCollection());
      spaPackage.Data.ChecklistItems.AddRange(spaPackageImportExportData.ChecklistItems.GetCollection());
      spaPackage.Data.Checklists.AddRange(spaPackageImportExportData.Checklists.GetCollection());
      spaPackage.Data.ClassificationGroups.AddRange(spaPackageImportExportData.ClassificationGroups.GetCollection());
      spaPackage.Data.Categories.AddRange(spaPackageImportExportData.Categories.GetCollection());
      spaPackage.Data.Events.AddRange(spaPackageImportExportData.Events.GetCollection());
      spaPackage.Data.Entities.AddRange(spaPackageImportExportData.Entities.GetCollection());
      spaPackage.Data.ExtractionGroups.AddRange(spaPackageImportExportData.ExtractionGroups.GetCollection());
      spaPackage.Data.DataModels.AddRange(spaPackageImportExportData.DataModels.GetCollection());
      spaPackage.Data.Folders.AddRange(spaPackageImportExportData.Folders.GetCollection());
      spaPackage.Data.Formatters.AddRange(spaPackageImportExportData.Formatters.GetCollection());
      spaPackage.Data.FieldValidators.AddRange(spaPackageImportExportData.FieldValidators.GetCollection());
      spaPackage.Data.Forms.AddRange(spaPackageImportExportData.Forms.GetCollection());
      spaPackage.Data.FormTemplates.AddRange(spaPackageImportExportData.FormTemplates.GetCollection());
      spaPackage.Data.JobSchedules.AddRange(spaPackageImportExportData.JobSchedules.GetCollection());
      spaPackage.Data.Lookups.AddRange(spaPackageImportExportData.Lookups.GetCollection());
      spaPackage.Data.Navigations.AddRange(spaPackageImportExportData.Navigations.GetCollection());
      spaPackage.Data.Personas.AddRange(spaPackageImportExportData.Personas.GetCollection());
      spaPackage.Data.Processes.AddRange(spaPackageImportExportData.Processes.GetCollection());
      spaPackage.Data.PdfGenerationProfiles.AddRange(spaPackageImportExportData.PdfGenerationProfiles.GetCollection());
      spaPackage.Data.DocumentConversionProfiles.AddRange(spaPackageImportExportData.DocConversionProfiles.GetCollection());
      spaPackage.Data.Resources.AddRange(spaPackageImportExportData.Resources.GetCollection());
      spaPackage.Data.RegularExpressions.AddRange(spaPackageImportExportData.RegularExpressions.GetCollection());
      spaPackage.Data.Skins.AddRange(spaPackageImportExportData.Skins.GetCollection());
      spaPackage.Data.SeparationProfiles.AddRange(spaPackageImportExportData.SeparationProfiles.GetCollection());
      spaPackage.Data.BarcodePatchcodeProfiles.AddRange(spaPackageImportExportData.BarcodePatchcodeProfiles.GetCollection());
      spaPackage.Data.ScanVrsProfiles.AddRange(spaPackageImportExportData.ScanVrsProfiles.GetCollection());
      spaPackage.Data.Sites.AddRange(spaPackageImportExportData.Sites.GetCollection());
      spaPackage.Data.Targets.AddRange(spaPackageImportExportData.Targets.GetCollection());
      spaPackage.Data.Themes.AddRange(spaPackageImportExportData.Themes.GetCollection());
      spaPackage.Data.WorkAllocationRules.AddRange(spaPackageImportExportData.WorkAllocationRules.GetCollection());
      spaPackage.Data.WorkTypes.AddRange(spaPackageImportExportData.WorkTypes.GetCollection());
      spaPackage.Data.Queries.AddRange(spaPackageImportExportData.Queries.GetCollection());
      // The import side calls these CustomServiceGroups and CustomServices, while the package
      // stores them as identity collections under different names.
      spaPackage.Data.CustomServiceGroupIdentities.AddRange(spaPackageImportExportData.CustomServiceGroups.GetCollection());
      spaPackage.Data.CustomServiceIdentities.AddRange(spaPackageImportExportData.CustomServices.GetCollection());
      spaPackage.Data.Packages.AddRange(spaPackageImportExportData.Packages.GetCollection());
      spaPackage.Data.ImportConnections.AddRange(spaPackageImportExportData.ImportConnections.GetCollection());
      spaPackage.Data.ImportSources.AddRange(spaPackageImportExportData.ImportSources.GetCollection());
      spaPackage.Data.CaptureControlLayouts.AddRange(spaPackageImportExportData.CaptureControlLayouts.GetCollection());
      spaPackage.Data.ServerVariables.AddRange(spaPackageImportExportData.ServerVariables.GetCollection());
      // Server variables arrive from two sources. ServerVariables already holds identities and is
      // appended directly above, while ServerVariablesCollection holds full Variable objects, of
      // which only the Identity is kept.
      foreach (Variable variable in spaPackageImportExportData.ServerVariablesCollection.GetCollection())
      {
        spaPackage.Data.ServerVariables.Add(variable.Identity);
      }
      // PackageItemAssociations is passed to AddRange as is, without GetCollection, unlike the
      // other lists.
      spaPackage.Data.PackageItemAssociations.AddRange(spaPackageImportExportData.PackageItemAssociations);
      spaPackage.Data.DotNetReferences.AddRange(spaPackageImportExportData.DotNetReferences.GetCollection());
      spaPackage.Data.CurrencyCodes.AddRange(spaPackageImportExportData.CurrencyCodes.GetCollection());
      // Global variables are stored on the package only as the identities of the imported session
      // variables.
      foreach (SessionVariable variable in spaPackageImportExportData.GlobalVariablesCollection.GetCollection())
      {
        spaPackage.Data.GlobalVariables.Add(variable.Identity);
      }
      // OAuth servers are reduced to their identities in the same way; the full server objects are
      // not kept on the package.
      foreach (Model.OAuthServer.OAuthServer oAuthServer in spaPackageImportExportData.OAuthServers.GetCollection())
      {
        spaPackage.Data.OAuthServers.Add(oAuthServer.Identity);
      }
      // The category is taken from the imported summary, replacing the package's previous
      // category.
      spaPackage.CategoryIdentity = spaPackageImportExportData.PackageSummary.CategoryIdentity;
      // Languages are replaced as a whole, not appended, and only when the import supplies at
      // least one. A null or empty list leaves the package's existing languages untouched.
      if (spaPackageImportExportData.Languages != null && spaPackageImportExportData.Languages.Count > 0)
      {
        spaPackage.Data.Languages = spaPackageImportExportData.Languages;
      }
      // The form export flags are copied only onto an options object the package already has. If
      // the package's FormExportOptions is null, the imported flags are dropped rather than a new
      // object being created.
      if (spaPackage.Data.FormExportOptions != null)
      {
        spaPackage.Data.FormExportOptions.ExportGlobalVariables = spaPackageImportExportData.FormExportOptions.ExportGlobalVariables;
        spaPackage.Data.FormExportOptions.ExportWebServices = spaPackageImportExportData.FormExportOptions.ExportWebServices;
        spaPackage.Data.FormExportOptions.ExportSecurityTokens = spaPackageImportExportData.FormExportOptions.ExportSecurityTokens;
        spaPackage.Data.FormExportOptions.ExportSecurityRoles = spaPackageImportExportData.FormExportOptions.ExportSecurityRoles;
      }
      // The process export flags follow the same rule: they are copied field by field only when
      // the package already holds a ProcessExportOption object.
      if (spaPackage.Data.ProcessExportOption != null)
      {
        spaPackage.Data.ProcessExportOption.GeneralizedExport = spaPackageImportExportData.ProcessExportOption.GeneralizedExport;
        spaPackage.Data.ProcessExportOption.ExportDotNetReferencesWithPath = spaPackageImportExportData.ProcessExportOption.ExportDotNetReferencesWithPath;
        spaPackage.Data.ProcessExportOption.ExportTemplateSkins = spaPackageImportExportData.ProcessExportOption.ExportTemplateSkins;
        spaPackage.Data.ProcessExportOption.ExportExtractionClassificationData = spaPackageImportExportData.ProcessExportOption.ExportExtractionClassificationData;
        spaPackage.Data.ProcessExportOption.ExportResourcesExtensions = spaPackageImportExportData.ProcessExportOption.ExportResourcesExtensions;
        spaPackage.Data.ProcessExportOption.ExportGroupResourceMembers = spaPackageImportExportData.ProcessExportOption.ExportGroupResourceMembers;
        spaPackage.Data.ProcessExportOption.IncludeExportConnectorMappings = spaPackageImportExportData.ProcessExportOption.IncludeExportConnectorMappings;
        spaPackage.Data.ProcessExportOption.IncludeDocumentTypeRetentionPolicy = spaPackageImportExportData.ProcessExportOption.IncludeDocumentTypeRetentionPolicy;
        spaPackage.Data.ProcessExportOption.IncludeDocumentTypeChunking = spaPackageImportExportData.ProcessExportOption.IncludeDocumentTypeChunking;
      }
      spaPackage.Data.ShowProcessAssociations = spaPackageImportExportData.ShowProcessAssociations;
      spaPackage.Data.ShowFormAssociations = spaPackageImportExportData.ShowFormAssociations;
      spaPackage.Data.ShowCategoryAssociations = spaPackageImportExportData.ShowCategoryAssociations;
      // Unlike the two option objects above, SystemExportOptions is assigned directly, so the
      // package takes the imported object even when it is null.
      spaPackage.Data.SystemExportOptions = spaPackageImportExportData.SystemExportOptions;
      // Protection settings are overwritten from the import. The protect-all flag and the list of
      // protected items are set independently of each other.
      spaPackage.Data.ProtectedItemsData.ProtectAllItems = spaPackageImportExportData.ProtectAllItems;
      spaPackage.Data.ProtectedItemsData.ProtectedItems = spaPackageImportExportData.ProtectedItems;
      spaPackage.Data.IncludeRoleMembers = spaPackageImportExportData.IncludeRoleMembers;
      spaPackage.Data.IncludeDevices = spaPackageImportExportData.IncludeDevices;
      spaPackage.Data.IncludeDeviceProfiles = spaPackageImportExportData.IncludeDeviceProfiles;
      spaPackage.Data.IncludeDeviceSettings = spaPackageImportExportData.IncludeDeviceSettings;

      // A null deployments argument leaves the package's existing deployments as they are.
      // Otherwise the given deployments are appended.
      if (deployments != null)
      {
        spaPackage.Data.Deployments.AddRange(deployments);
      }

      // A single error record tagged with the package identity is created up front. Either the
      // already-exists warning or the not-imported warning is attached to it before it is added to
      // the result.
      var spaPackageItemImportError = new SpaPackageItemImportError<SpaPackageIdentity> { Identity = spaPackage.SpaPackageIdentity };
      try
      {
        SpaPackageReader spaPackageReader = new SpaPackageReader();
        // An existing package does not stop the import. A warning is recorded and the save below
        // still runs, so the stored package is replaced by the merged one.
        if (spaPackageReader.DoesPackageExist(spaPackage.SpaPackageIdentity))
        {
          spaPackageItemImportError.Warning = new ImportWarningsInfo();
          spaPackageItemImportError.Warning.Warnings.Add(
            string.Format(
              CultureInfo.InvariantCulture,
              ErrorStrings.GetErrorString(ErrorCode.SpaPackageAlreadyExists),
              spaPackage.SpaPackageIdentity.Name));
          spaPackageImportResult.Packages.Add(spaPackageItemImportError);
        }

        // Saving happens inside the try block, so a fault raised by the existence check or by the
        // save is handled by the catch below.
        this.SavePackage(sessionId, spaPackage, true);
      }
      catch (FaultException ex)
      {
        // Only a SpaPackageNotFound fault is turned into a non-fatal result. The import is
        // reported as not imported and execution continues.
        if (ExceptionHandler.GetErrorCode(ex) == ErrorCode.SpaPackageNotFound)
        {
          // When a rollback log is being kept, its package identity is replaced with a new, blank
          // identity in place of this package's identity.
          if (spaPackageImportResult.RollbackLog != null)
          {
            spaPackageImportResult.RollbackLog.PackageIdentity = new SpaPackageIdentity();
          }

          spaPackageItemImportError.Warning = new ImportWarningsInfo();
          spaPackageItemImportError.Warning.Warnings.Add(
            string.Format(
              CultureInfo.InvariantCulture,
              ErrorStrings.GetErrorString(ErrorCode.SPANotImported)));
          spaPackageImportResult.Packages.Add(spaPackageItemImportError);
        }
        else
        {
          // Any other fault is passed through ProcessExceptionAsFault and thrown again, aborting
          // the import.
          throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }
      }
    }

    /// <summary>
    /// Builds a collection of the distinct business rule identities referenced by a process's
    /// document process rules. A null process, a null rule list or an empty rule list all yield an
    /// empty collection, never null. Rules without a DocumentProcessBusinessRule are skipped.
    /// </summary>
    private BusinessRuleIdentityCollection GetBusinessRuleIdsInDocumentContainer(Process processDetails)
    {
      BusinessRuleIdentityCollection businessRuleIdsInDocumentContainer = new BusinessRuleIdentityCollection();
      if (processDetails != null && processDetails.Data.DocumentProcessRules != null && processDetails.Data.DocumentProcessRules.Count > 0)
      {
        foreach (var documentProcessRule in processDetails.Data.DocumentProcessRules)
        {
          if (documentProcessRule.RuleData.DocumentProcessBusinessRule != null)
          {
            // Version is set to 0 on the rule's own BusinessProcess identity, not on a copy, so
            // the process data passed in is changed. Every collected identity then carries version
            // 0. Two rules naming the same business rule at versions 3 and 5 therefore both become
            // version 0 before AddUnique checks them.
            documentProcessRule.RuleData.DocumentProcessBusinessRule.BusinessProcess.Version = 0;
            businessRuleIdsInDocumentContainer.AddUnique(documentProcessRule.RuleData.DocumentProcessBusinessRule.BusinessProcess);
          }
        }
      }
      return businessRuleIdsInDocumentContainer;
    }

    /// <summary>
    /// Returns true when any one capture indicator is present. These are a CaptureEnabled value of
    /// exactly true, a variable of type RecognizedPage or RecognizedDocument, a ValidationActivity
    /// node, or a classification group with a non-empty Id. For example, a process with
    /// CaptureEnabled false but one ValidationActivity node returns true. A null process is
    /// rejected before any member is read.
    /// </summary>
    private bool HasCaptureData(Process process)
    {
      ArgumentValidator.ValidateForNotNull("process", process);
      // A classification group whose Id is null or empty does not count as capture data, even when
      // the group object itself is present.
      if (process.ProcessSummary.CaptureEnabled == true || process.Variables.Find(x => x.VariableType == VariableType.RecognizedPage) != null
        || process.Variables.Find(x => x.VariableType == VariableType.RecognizedDocument) != null
        || process.Nodes.Find(node => node.NodeType == NodeType.ValidationActivity) != null
        || (process.Data.ClassificationGroup != null && !String.IsNullOrEmpty(process.Data.ClassificationGroup.Id)))
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Public entry point for exporting a package's data into the supplied zipped stream. It
    /// forwards to the fuller overload with no business rule collection and false for its last
    /// flag. sourceControlItemsNotCheckedOut defaults to null when omitted.
    /// </summary>
    public Stream GetSpaPackageData(string sessionId, SpaPackage spaPackage, SpaPackageExportHelper spaPackageExportHelper, Stream zippedStream,
      SpaPackageCollection allPackages, bool isSourceControlExport, SourceControlItemSummaryCollection sourceControlItemsNotCheckedOut = null)
    {
      try
      {
        // Casting null to BusinessRuleCollection tells the compiler which overload to bind the
        // null argument to.
        return this.GetSpaPackageData(sessionId, spaPackage, spaPackageExportHelper, zippedStream, allPackages, (BusinessRuleCollection)null, isSourceControlExport, sourceControlItemsNotCheckedOut, false);

      }
      catch (Exception ex)
      {
        // Every exception from the export, whatever its type, is passed through
        // ProcessExceptionAsFault before being thrown to the caller.
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }
  }
}

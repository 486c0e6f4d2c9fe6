/*
 * Rebuilds import-source variable mappings from a job process's input variables, reads or writes
 * the reporting section of the capture settings XML, parses time strings, and maps system task
 * keys to localized names. It also seeds category localization rows, renames navigation tree nodes
 * after their forms, and checks whether a navigation menu or business rule is referenced.
 * UpdateDestinationMappings relies on the process repository and InternalGetProcessInitialization,
 * and merges new mappings with existing ones per source. PopulateReportingSettings reads
 * serverSettings.CaptureSettings, uses ConvertToTimeOfDay for the daily window, and writes the
 * edited XML back into that same property. The database-backed methods each open their own
 * DatabaseAccessor over MainDBConnectionString, and UpdateSolutionFormName walks its tree
 * recursively.
 */
namespace DalsaTix.Repository.SqlCommon
{
  using System;
  using System.Data.Common;
  using System.Diagnostics.CodeAnalysis;
  using System.Globalization;
  using System.Linq;
  using System.Xml;

  using Agility.Common.Validation;
  using DalsaTix.Common;
  using DalsaTix.Common.Database;
  using DalsaTix.Common.ErrorHandling;
  using DalsaTix.Common.Utilities;
  using DalsaTix.Common.Xml;
  using DalsaTix.Core;
  using DalsaTix.Core.Capture;
  using DalsaTix.Core.Localization;
  using DalsaTix.Core.Model;
  using DalsaTix.Core.Model.BusinessRules;
  using DalsaTix.Core.Model.Capture;
  using DalsaTix.Core.Model.Capture.Formatting;
  using DalsaTix.Core.Model.Capture.Import;
  using DalsaTix.Core.Model.Constants;
  using DalsaTix.Core.Model.Categories;
  using DalsaTix.Core.Model.Enumerations;
  using DalsaTix.Core.Model.Factories;
  using DalsaTix.Core.Model.Forms;
  using DalsaTix.Core.Model.Forms.Events;
  using DalsaTix.Core.Model.Interfaces.Repository;
  using DalsaTix.Core.Model.Navigation;

  using DalsaTix.Core.Model.Processes;
  using DalsaTix.Core.Model.Server;
  using DalsaTix.Core.Model.Variables;

  using DalsaTix.Integration.Common.Xml;


  /// <summary>
  /// Provides methods for retrieving information that are not part of core server models in Sql Server.
  /// </summary>
  public partial class ServerCommonRepository : BaseRepository, IServerRepository
  {
    /// <summary>
    /// Updates the destination mappings for any null values.
    /// </summary>
    /// <param name="importSources">The import source collection</param>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
    private void UpdateDestinationMappings(ImportSourceCollection importSources)
    {
      // A null collection is simply ignored, so no process repository is created.
      if (importSources != null)
      {
        // One process repository instance serves every source in the loop.
        IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();

        foreach (ImportSource source in importSources)
        {
          // Sources without a destination mapping or without a create-job process are left exactly
          // as they are.
          if (source.DestinationMapping != null && source.DestinationMapping.CreateJobProcess != null)
          {
            // Each source has its own try block, so a failure on one source does not stop the
            // others. Only the ProcessNotFound case changes state in the catch. Any other
            // exception is swallowed, and whatever was already assigned stays in place, such as
            // the Version reset below.
            try {
                // Version is set to 0 before both the name lookup and the initialization call
                // receive this identity, so they see it with version zero rather than the stored
                // version.
                source.DestinationMapping.CreateJobProcess.Version = 0;
                // The name is refreshed from the repository by ID, so the mapping carries the name
                // currently stored for that process.
                source.DestinationMapping.CreateJobProcess.Name = processRepository.GetLatestProcessNameForID(source.DestinationMapping.CreateJobProcess);
                ProcessInitializationOptions processInitializationOptions = new ProcessInitializationOptions();
                // Expression evaluation is requested on the process initialization; the document
                // and folder variable values read below are then parsed as XML strings.
                processInitializationOptions.EvaluateXmlExpressions = true;
                ProcessInitialization processInitialization = this.InternalGetProcessInitialization(source.DestinationMapping.CreateJobProcess, processInitializationOptions);
                // The combined list is built from scratch: one entry per input variable, plus one
                // per field of each non-system field group for document and folder variables.
                // Existing mappings only contribute their source field and XSL expression in the
                // merge loop.
                ImportVariableMappingCollection combinedMappedVariable = new ImportVariableMappingCollection();
                // When the source has no mapped variables the combined list stays empty, so the
                // merge loop does nothing and the source ends up with an empty collection.
                if (source.DestinationMapping.MappedVariables != null)
                {
                  foreach (JobVariable jobVariable in processInitialization.InputVariables)
                  {
                    // Entry for the input variable itself; its import source field stays unset
                    // unless a matching existing mapping is found later.
                    ImportVariableMapping item = new ImportVariableMapping();
                    VariableSummary targetVariable = new VariableSummary();
                    targetVariable.Identity.Id = jobVariable.Id;
                    targetVariable.Identity.DisplayName = jobVariable.DisplayName;
                    targetVariable.VariableType = jobVariable.VariableType;
                    item.TargetVariable = targetVariable;
                    combinedMappedVariable.Add(item);
                    FieldGroupCollection fieldGroups = null;

                    // A document-data variable with a non-blank value holds a serialized
                    // DocumentVariableValue whose DocumentType id selects the field groups to
                    // expand.
                    if ((targetVariable.VariableType == VariableType.DocumentData) && (jobVariable.Value != null) && (!string.IsNullOrWhiteSpace(jobVariable.Value.ToString())))
                    {
                      DocumentVariableValue variableValue =
                        (DocumentVariableValue)XmlConverter.ConvertFromXml(jobVariable.Value.ToString(), typeof(DocumentVariableValue));
                      var docTypeIdentity = new DocumentTypeIdentity();
                      docTypeIdentity.Id = variableValue.DocumentType;

                      DalsaTix.Core.Model.Capture.DocumentType documentType = null;

                      // If the document type cannot be found, fieldGroups stays null and no
                      // per-field entries are added for this variable.
                      documentType = new CaptureConfigurationReader().GetDocumentType(docTypeIdentity);

                      if (documentType != null)
                      {
                        fieldGroups = documentType.FieldGroups;
                      }
                    }
                    // Same expansion for folder-data variables, using the folder type named in the
                    // serialized FolderVariableValue.
                    if ((targetVariable.VariableType == VariableType.FolderData) && (jobVariable.Value != null) && (!string.IsNullOrWhiteSpace(jobVariable.Value.ToString())))
                    {
                      FolderVariableValue variableValue =
                        (FolderVariableValue)XmlConverter.ConvertFromXml(jobVariable.Value.ToString(), typeof(FolderVariableValue));
                      var docTypeIdentity = new FolderTypeIdentity();
                      docTypeIdentity.Id = variableValue.FolderType;

                      FolderType folderType = null;

                      folderType = new CaptureConfigurationReader().GetFolderType(docTypeIdentity);

                      if (folderType != null)
                      {
                        fieldGroups = folderType.FieldGroups;
                      }
                    }
                    // Field groups, when found, add one mapping per field after the variable's own
                    // entry.
                    if (fieldGroups != null)
                    {
                      foreach (FieldGroup fieldGroup in fieldGroups)
                      {
                        // System field groups are skipped by name, so their fields never become
                        // mappable targets.
                        if (!CaptureConfigurationConstants.IsSystemField(fieldGroup.Name))
                        {
                          foreach (CaptureField field in fieldGroup.Fields)
                          {
                            ImportVariableMapping newitem = new ImportVariableMapping();
                            newitem.TargetVariable = new VariableSummary();
                            // The id uses the variable's display name, not its id. Example:
                            // display name "Invoice", group "Header", field id "F1" and field
                            // display name "Total" give id "Invoice_F1" and display name
                            // "Invoice.Header.Total".
                            newitem.TargetVariable.Identity.Id = targetVariable.Identity.DisplayName + "_" + field.Identity.Id;
                            newitem.TargetVariable.Identity.DisplayName = targetVariable.Identity.DisplayName + "." + fieldGroup.Name + "." + field.DisplayName;
                            // The capture field type is translated to a variable type by the
                            // constants helper and cast to VariableType.
                            newitem.TargetVariable.VariableType = (VariableType)CaptureConfigurationConstants.ConvertToVariableFromCaptureFieldType(field.FieldType);
                            combinedMappedVariable.Add(newitem);
                          }
                        }
                      }
                    }

                  }
                }
                // Merge step: each new entry copies the source field and XSL expression from an
                // existing mapping with the same target id, compared case-insensitively. New
                // targets without a match stay unmapped, and old mappings whose target no longer
                // exists are dropped when the collection is replaced.
                foreach (ImportVariableMapping importVariable in combinedMappedVariable)
                {
                  // With duplicate target ids in the old mappings, FirstOrDefault takes the first
                  // one.
                  ImportVariableMapping existingImportVariable = source.DestinationMapping.MappedVariables.FirstOrDefault(item => item.TargetVariable.Identity.Id.Equals(importVariable.TargetVariable.Identity.Id, StringComparison.OrdinalIgnoreCase));
                  if (existingImportVariable != null)
                  {
                    importVariable.ImportSourceFiled = existingImportVariable.ImportSourceFiled;
                    importVariable.ImportSourceXSLExpression = existingImportVariable.ImportSourceXSLExpression;
                  }
                }
                if (source.DestinationMapping.MappedVariables != null)
                {
                  // The old collection object is emptied before being replaced, so any other
                  // holder of that same reference also sees it empty.
                  source.DestinationMapping.MappedVariables.Clear();
                }
                source.DestinationMapping.MappedVariables = combinedMappedVariable;
              }
              catch (Exception ex)
              {
                // The error is recognized by comparing the exception message with the localized
                // ProcessNotFound string. On a match the create-job process is cleared and the
                // mappings are reset to an empty collection.
                if (ex.Message == ErrorStrings.GetErrorString(ErrorCode.ProcessNotFound))
                {
                  source.DestinationMapping.CreateJobProcess = null;
                  source.DestinationMapping.MappedVariables = new ImportVariableMappingCollection();
                }
              }
          }
        }
      }
    }

    /// <summary>
    /// Populates the reporting settings.
    /// </summary>
    /// <param name="serverSettings">Server settings.</param>
    private void PopulateReportingSettings(ServerSettings serverSettings)
    {
      // ReportingSettings is always replaced with a fresh instance, so any value not present in
      // the XML keeps that instance's defaults.
      serverSettings.ReportingSettings = new ReportingSettings();

      // CaptureSettings is parsed into a document; both XPath lookups start from the root element.
      XmlDocument xmlDoc = XmlHelper.GetXmlDocument(serverSettings.CaptureSettings, null);
      XmlNode reportingSetting = xmlDoc.SelectSingleNode("//CEBPM_Settings/Common_Settings/ReportingSettings");
      XmlNode reportingAutomaticRightSizingSettings = xmlDoc.SelectSingleNode("//CEBPM_Settings/Common_Settings/ReportingSettings/ReportingEscalationSettings");
      // A non-empty ReportingSettings node is read into the model. An empty node is instead filled
      // from the model's default values, converting the settings to the element-based structure.
      if (!string.IsNullOrEmpty(reportingSetting.InnerXml))
      {
        //Reading from existing reporting settings        
        XmlNode runDailyFrom = reportingSetting.SelectSingleNode("RunDailyFrom");
        if (runDailyFrom != null)
        {
          // The stored value uses the "HH:mm:ss" form written by the conversion branch below,
          // which ConvertToTimeOfDay splits on colons.
          serverSettings.ReportingSettings.RunDailyFrom = this.ConvertToTimeOfDay(runDailyFrom.InnerXml);
        }

        XmlNode runDailyTo = reportingSetting.SelectSingleNode("RunDailyTo");
        if (runDailyTo != null)
        {
          serverSettings.ReportingSettings.RunDailyTo = this.ConvertToTimeOfDay(runDailyTo.InnerXml);
        }

        XmlNode PurgeInterval = reportingSetting.SelectSingleNode("PurgeInterval");
        if (PurgeInterval != null)
        {
          // The TimePeriod is created on demand and only its Days is set. Convert.ToInt16 throws
          // on non-numeric text or on values above 32767.
          if (serverSettings.ReportingSettings.PurgeInterval == null)
          {
            serverSettings.ReportingSettings.PurgeInterval = new TimePeriod();
          }

          serverSettings.ReportingSettings.PurgeInterval.Days = Convert.ToInt16(PurgeInterval.InnerXml, CultureInfo.InvariantCulture);
        }

        XmlNode DocumentRetentionTime = reportingSetting.SelectSingleNode("DocumentRetentionTime");
        if (DocumentRetentionTime != null)
        {
          if (serverSettings.ReportingSettings.DocumentRetentionTime == null)
          {
            serverSettings.ReportingSettings.DocumentRetentionTime = new TimePeriod();
          }

          serverSettings.ReportingSettings.DocumentRetentionTime.Days = Convert.ToInt16(DocumentRetentionTime.InnerXml, CultureInfo.InvariantCulture);
        }

        // When this element is absent, MessageRetentionTime falls back to 30 days. The conversion
        // branch below does not write this element.
        XmlNode MessageRetentionTime = reportingSetting.SelectSingleNode("MessageRetentionTime");
        if (MessageRetentionTime != null)
        {
          if (serverSettings.ReportingSettings.MessageRetentionTime == null)
          {
            serverSettings.ReportingSettings.MessageRetentionTime = new TimePeriod();
          }
          serverSettings.ReportingSettings.MessageRetentionTime.Days = Convert.ToInt16(MessageRetentionTime.InnerXml, CultureInfo.InvariantCulture);
        }
        else
          serverSettings.ReportingSettings.MessageRetentionTime.Days = 30;

        XmlNode disabled = reportingSetting.SelectSingleNode("Disabled");
        if (disabled != null)
        {
          // Convert.ToBoolean accepts "True" or "False" in any case, which matches the
          // bool.ToString text the conversion branch writes.
          serverSettings.ReportingSettings.Disabled = Convert.ToBoolean(disabled.InnerText, CultureInfo.InvariantCulture);
        }

        // Escalation values are read only when that node exists and has content; otherwise the
        // defaults of ReportingEscalationSettings remain.
        if (reportingAutomaticRightSizingSettings != null
            && !string.IsNullOrEmpty(reportingAutomaticRightSizingSettings.InnerXml))
        {
          XmlNode MaxSingleIncrease = reportingAutomaticRightSizingSettings.SelectSingleNode("MaxSingleIncrease");
          if (MaxSingleIncrease != null)
          {
            serverSettings.ReportingSettings.ReportingEscalationSettings.MaxSingleIncrease = Convert.ToInt32(MaxSingleIncrease.InnerText);
          }

          XmlNode ConsecutiveIncreases = reportingAutomaticRightSizingSettings.SelectSingleNode("ConsecutiveIncreases");
          if (ConsecutiveIncreases != null)
          {
            serverSettings.ReportingSettings.ReportingEscalationSettings.ConsecutiveIncreases = Convert.ToInt16(ConsecutiveIncreases.InnerText);
          }

          XmlNode EscalationProcess = reportingAutomaticRightSizingSettings.SelectSingleNode("EscalationProcess");
          if (EscalationProcess != null)
          {
            serverSettings.ReportingSettings.ReportingEscalationSettings.EscalationProcess.Id = EscalationProcess.InnerText;
            // The process name is looked up only for a non-empty id, so an empty EscalationProcess
            // element leaves Name untouched.
            if (!string.IsNullOrEmpty(serverSettings.ReportingSettings.ReportingEscalationSettings.EscalationProcess.Id))
            {
              serverSettings.ReportingSettings.ReportingEscalationSettings.EscalationProcess.Name = GetBusinessProcessName(serverSettings.ReportingSettings.ReportingEscalationSettings.EscalationProcess.Id);
            }
          }
        }
      }
      else
      {
        //Converting existing settings(created on initial upgrade) to new structure               
        XmlElement runDailyFrom = xmlDoc.CreateElement("RunDailyFrom");
        // Each part is zero-padded to two digits; for example 7:05:00 becomes "07:05:00", the form
        // ConvertToTimeOfDay parses back.
        runDailyFrom.InnerText = serverSettings.ReportingSettings.RunDailyFrom.Hour.ToString("00", CultureInfo.InvariantCulture) + ":" +
                         serverSettings.ReportingSettings.RunDailyFrom.Minute.ToString("00", CultureInfo.InvariantCulture) + ":" +
                         serverSettings.ReportingSettings.RunDailyFrom.Second.ToString("00", CultureInfo.InvariantCulture);
        reportingSetting.AppendChild(runDailyFrom);

        XmlElement runDailyTo = xmlDoc.CreateElement("RunDailyTo");
        runDailyTo.InnerText = serverSettings.ReportingSettings.RunDailyTo.Hour.ToString("00", CultureInfo.InvariantCulture) + ":" +
                         serverSettings.ReportingSettings.RunDailyTo.Minute.ToString("00", CultureInfo.InvariantCulture) + ":" +
                         serverSettings.ReportingSettings.RunDailyTo.Second.ToString("00", CultureInfo.InvariantCulture);
        reportingSetting.AppendChild(runDailyTo);

        XmlElement purgeInterval = xmlDoc.CreateElement("PurgeInterval");
        purgeInterval.InnerText = serverSettings.ReportingSettings.PurgeInterval.Days.ToString(CultureInfo.InvariantCulture);
        reportingSetting.AppendChild(purgeInterval);

        XmlElement documentRetentionTime = xmlDoc.CreateElement("DocumentRetentionTime");
        documentRetentionTime.InnerText = serverSettings.ReportingSettings.DocumentRetentionTime.Days.ToString(CultureInfo.InvariantCulture);
        reportingSetting.AppendChild(documentRetentionTime);

        XmlElement disabled = xmlDoc.CreateElement("Disabled");
        disabled.InnerXml = serverSettings.ReportingSettings.Disabled.ToString(CultureInfo.InvariantCulture);
        reportingSetting.AppendChild(disabled);

        // The escalation element is built detached and appended under ReportingSettings only after
        // its three children are added.
        reportingAutomaticRightSizingSettings = xmlDoc.CreateElement("ReportingEscalationSettings");

        XmlElement MaxSingleIncrease = xmlDoc.CreateElement("MaxSingleIncrease");
        MaxSingleIncrease.InnerXml = serverSettings.ReportingSettings.ReportingEscalationSettings.MaxSingleIncrease.ToString(CultureInfo.InvariantCulture);
        reportingAutomaticRightSizingSettings.AppendChild(MaxSingleIncrease);

        XmlElement ConsecutiveIncreases = xmlDoc.CreateElement("ConsecutiveIncreases");
        ConsecutiveIncreases.InnerXml = serverSettings.ReportingSettings.ReportingEscalationSettings.ConsecutiveIncreases.ToString(CultureInfo.InvariantCulture);
        reportingAutomaticRightSizingSettings.AppendChild(ConsecutiveIncreases);

        XmlElement EscalationProcess = xmlDoc.CreateElement("EscalationProcess");
        EscalationProcess.InnerXml = serverSettings.ReportingSettings.ReportingEscalationSettings.EscalationProcess.Id.ToString(CultureInfo.InvariantCulture);
        reportingAutomaticRightSizingSettings.AppendChild(EscalationProcess);

        reportingSetting.AppendChild(reportingAutomaticRightSizingSettings);
      }

      // SendDataToTargetServer is appended on every call in both branches. Its value is "True" or
      // "False" depending on whether a linked server for report data exists, not on any stored
      // setting.
      XmlElement sendDataToTargetServer = xmlDoc.CreateElement("SendDataToTargetServer");
      sendDataToTargetServer.InnerText = Convert.ToString(new LinkedServerCommonRepository().GetLinkedServerForSendingReportData() != null, CultureInfo.InvariantCulture);
      reportingSetting.AppendChild(sendDataToTargetServer);

      // The edited document, including converted elements and the linked-server flag, is written
      // back, so callers see the enriched XML in CaptureSettings.
      serverSettings.CaptureSettings = xmlDoc.OuterXml;
    }

    /// <summary>
    /// Converts to time of day.
    /// </summary>
    /// <param name="time">The time.</param>
    /// <returns>Time of the day.</returns>
    private TimeOfDay ConvertToTimeOfDay(string time)
    {
      // A null or empty string returns a default TimeOfDay.
      TimeOfDay timeOfDay = new TimeOfDay();
      if (!string.IsNullOrEmpty(time))
      {
        // At least three colon-separated parts are required. "08:30:15" gives Hour 8, Minute 30
        // and Second 15. Fewer parts throw IndexOutOfRangeException, and any extra parts are
        // ignored.
        string[] hoursMinutesSeconds = time.Split(':');

        timeOfDay.Hour = Convert.ToInt16(hoursMinutesSeconds[0], CultureInfo.InvariantCulture);
        timeOfDay.Minute = Convert.ToInt16(hoursMinutesSeconds[1], CultureInfo.InvariantCulture);
        timeOfDay.Second = Convert.ToInt16(hoursMinutesSeconds[2], CultureInfo.InvariantCulture);
      }

      return timeOfDay;
    }

    /// <summary>
    /// Verifies if a navigation is used in a Form. This function in inlcuded in this region only because navigation
    /// is not part of OOB.
    /// </summary>
    /// <param name="form">Form to check against.</param>
    /// <param name="menuIdentity">Navigation to verify.</param>
    /// <returns>True if navigation is used in the form, False otherwise.</returns>
    private bool IsNavigationInUseInternal(Form form, NavigationMenuIdentity menuIdentity)
    {
      // Both arguments are validated before the form's actions are touched.
      ArgumentValidator.ValidateForNotNull("form", form);
      ArgumentValidator.ValidateForNotNull("menuIdentity", menuIdentity);

      // find all the show navigation actions
      foreach (FormAction formAction in form.Actions.Where(x => x.Identity.ActionType == FormActionType.ShowNavigationAction))
      {
        // The "as" cast guards against an action with the navigation type that is not a
        // ShowNavigationAction. Matching is by menu Id only, and the method returns on the first
        // match.
        ShowNavigationAction action = formAction as ShowNavigationAction;
        if (action != null && action.NavigationMenuIdentity.Id == menuIdentity.Id)
        {
          return true;
        }
      }

      // Reached when the form has no show-navigation action pointing at the menu, including when
      // it has no actions at all.
      return false;
    }

    /// <summary>
    /// Gets the name of the system task.
    /// </summary>
    /// <param name="taskName">Name of the task.</param>
    /// <returns>System task display name.</returns>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Needs to be refactored")]
    private string GetSystemTaskName(string taskName)
    {
      // Keys match exactly and case-sensitively in upper case. Archive/delete and archive-jobs
      // share one string, as do scheduling and job scheduling. Any unrecognized name returns an
      // empty string.
      switch (taskName)
      {
        case "ARCHIVEDELETEITEMSSYSTEMTASK":
        case "ARCHIVEJOBSSYSTEMTASK":
          return Agility.Common.Strings.GetString("ArchiveOrDeleteItemsSystemTask");

        case "CREATEEXCEPTIONSSYSTEMTASK":
          return Agility.Common.Strings.GetString("CreateExceptionsSystemTask");

        case "CREATEJOBSSYSTEMTASK":
          return Agility.Common.Strings.GetString("CreateJobsSystemTask");

        case "SCHEDULINGSYSTEMTASK":
        case "JOBSCHEDULINGSYSTEMTASK":
          return Agility.Common.Strings.GetString("SchedulingSystemTask");

        case "MONITORINGSYSTEMTASK":
          return Agility.Common.Strings.GetString("MonitoringSystemTask");

        case "PERFORMAUTOACTIVITIESSYSTEMTASK":
          return Agility.Common.Strings.GetString("PerformAutoActivitiesSystemTask");

        case "PROCESSACTIVITIESSYSTEMTASK":
          return Agility.Common.Strings.GetString("ProcessActivitiesSystemTask");

        case "PROCESSSESSIONTIMEOUTSSYSTEMTASK":
          return Agility.Common.Strings.GetString("ProcessSessionTimeoutsSystemTask");

        case "PROCESSSTATEACTIONSSYSTEMTASK":
          return Agility.Common.Strings.GetString("ProcessStateActionsSystemTask");

        case "TRANSFORMATIONSERVEREXECUTIONSYSTEMTASK":
          return Agility.Common.Strings.GetString("TransformationServerExecutionSystemTask");

        case "CPUSERVERSYSTEMTASK":
          return Agility.Common.Strings.GetString("CpuServerSystemTask");

        case "ONLINELEARNINGSYSTEMTASK":
          return Agility.Common.Strings.GetString("OnlineLearningSystemTask");

        case "XEROXFTPFETCHSYSTEMTASK":
          return Agility.Common.Strings.GetString("ObrefenFtpFetchSystemTask");

        case "KMFTPFETCHSYSTEMTASK":
          return Agility.Common.Strings.GetString("KMFtpFetchSystemTask");

        case "PROCESSCAPTURETIMEOUTSSYSTEMTASK":
          return Agility.Common.Strings.GetString("ProcessCaptureTimeoutsSystemTask");

        case "INGESTSYSTEMTASK":
          return Agility.Common.Strings.GetString("IngestSystemTask");

        case "DEVICEMANAGEMENTCLEANUPSYSTEMTASK":
          return Agility.Common.Strings.GetString("DeviceManagementCleanupSystemTask");

        case "EXPORTSYSTEMTASK":
          return Agility.Common.Strings.GetString("ExportSystemTask");

        case "REPORTINGSYSTEMTASK":
          return Agility.Common.Strings.GetString("ReportingSystemTask");

        case "EVALUATEJOBSSYSTEMTASK":
          return Agility.Common.Strings.GetString("EvaluateJobsSystemTask");

        case "RETENTIONPOLICYSYSTEMTASK":
          return Agility.Common.Strings.GetString("RetentionPolicySystemTask");

        case "LICENSEMONITORINGSYSTEMTASK":
          return Agility.Common.Strings.GetString("LicenseMonitoringSystemTask");

        case "OAUTHSERVERTOKENREFRESHSYSTEMTASK":
          return Agility.Common.Strings.GetString("OAuthServerTokenRefreshSystemTask");

        case "UPGRADEJOBSSYSTEMTASK":
          return Agility.Common.Strings.GetString("UpgradeJobsSystemTask");

        case "CAPTUREDATACLEANUPSYSTEMTASK":
          return Agility.Common.Strings.GetString("CaptureDataCleanUpSystemTaskDisplayName");

        case "EXCHANGEEVENTSSYSTEMTASK":
          return Agility.Common.Strings.GetString("ExchangeEventsSystemTask");

        case "TELEMETRYSYSTEMTASK":
          return Agility.Common.Strings.GetString("TelemetrySystemTask");

        case "CLOUDOCRSYSTEMTASK":
          return Agility.Common.Strings.GetString("CloudOCRTask");
          
        case "SHAREPOINTONLINEEVENTSSYSTEMTASK":
          return Agility.Common.Strings.GetString("SharepointOnlineEventsSystemTask");

        case "MONITORREPORTINGSYSTEMTASK":
          return Agility.Common.Strings.GetString("MonitorReportingSystemTask");

        case "GENERATIVEAISYSTEMTASK":
          return Agility.Common.Strings.GetString("GenerativeAISystemTask");

        case "ABANDONEDSCANSESSIONSRETENTIONSYSTEMTASK":
          return Agility.Common.Strings.GetString("AbandonedScanSessionsRetentionSystemTask");
      }

      return string.Empty;
    }

    /// <summary>
    /// Adds the loalisation strings for all categories.
    /// </summary>
    private void AddLoalisationStringsForAllCategories()
    {
      //Get all the categories and generate LocalisedString for all.
      CategorySummaryCollection categories = RepositoryFactory.CreateCategoryRepository().RetrieveAllCategories();
      // One localized string is created per category, keyed by a fixed prefix plus the category
      // id, with the category name as its value.
      LocalisedStringCollection localisedStrings = new LocalisedStringCollection();

      foreach (CategorySummary summary in categories)
      {
        LocalisedString localisedString = new LocalisedString();
        localisedString.Id = "B0347283E9C40F3199BF3E9BE0999S6D_" + summary.Identity.Id;
        localisedString.Value = summary.Identity.Name;
        localisedStrings.Add(localisedString);
      }

      // All strings go into a single new UI_LOCALISATION row as ResX XML under a fixed binary
      // owner id, with version 0 and language "base". With no categories, the insert still runs.
      var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);

      var localisationString = ResXDataGenerator.GenerateFormResXData(localisedStrings);
      const string SqlCommand = @" INSERT INTO UI_LOCALISATION  
                                    (OWNER_ID, LOCALISED_STRINGS, VERSION, LANGUAGE)
                                    VALUES (@Id, @LocalisedStrings, @Version, @Language)";
      var command = databaseAccessor.GetSqlStringCommand(SqlCommand);
      // The owner id's hex text is converted to bytes by BinaryConverter to match the binary
      // column.
      databaseAccessor.AddInParameter(command, "@Id", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte("04B74A1314E243AFB80070C9F5ECA43C"));
      databaseAccessor.AddInParameter(command, "@LocalisedStrings", System.Data.DbType.Xml, localisationString);
      databaseAccessor.AddInParameter(command, "@Version", System.Data.DbType.Decimal, 0);
      databaseAccessor.AddInParameter(command, "@Language", System.Data.DbType.String, "base");
      databaseAccessor.ExecuteNonQuery(command);
    }

    /// <summary>
    /// Updates the name of the solution form.
    /// </summary>
    /// <param name="nodes">NavigationMenu nodes.</param>
    private void UpdateSolutionFormName(treenodecollection nodes)
    {
      // Depth-first walk: each node is handled before its children.
      foreach (treenode node in nodes)
      {
        // Only nodes that already have a solution form value and a form id are refreshed. Each one
        // creates its own FormCommonRepository and does its own name lookup.
        if (!string.IsNullOrEmpty(node.solutionform))
        {
          if (!string.IsNullOrEmpty(node.formid))
          {
            var formcommonrepository = new FormCommonRepository();
            string frmname = formcommonrepository.GetFormName(node.formid);
            if (!string.IsNullOrEmpty(frmname))
              node.solutionform = frmname;
            else
              node.solutionform = "Unknown";
          }
        }
        // Children are processed recursively, so nested menus get the same treatment at every
        // depth.
        if (node.nodes != null && node.nodes.Count() > 0)
        {
          this.UpdateSolutionFormName(node.nodes);
        }
      }
    }

    /// <summary>
    /// This function determines if a business rule is used in the Formatter.
    /// Getting a list of all the formatters with type Business Rule Formatter and then checks for the BusinessRuleIdentity.
    /// </summary>
    /// <param name="businessRuleIdentity">Business Rule Identity.</param>
    /// <returns>True if the business rule is used in a formatter, false otherwise.</returns>   
    private bool IsBusinessRuleUsedInFormatter(BusinessRuleIdentity businessRuleIdentity)
    {
      // The argument is validated before any database work.
      ArgumentValidator.ValidateForNotNull("businessRuleIdentity", businessRuleIdentity);
      FieldFormatterCollection fields = new FieldFormatterCollection();
      string command = string.Empty;

      try
      {
        // The filter value is the enum's short value concatenated into the SQL text, so only
        // business-rule formatters are returned.
        command = "SELECT ID, NAME, DATA_XML FROM FIELD_FORMATTER WHERE FORMATTER_TYPE = " + (short)FieldFormatterType.BusinessRule;
        DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
        var dbCommand = databaseAccessor.GetSqlStringCommand(command.ToString());

        using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
        {
          while (dataReader.Read())
          {
            FieldFormatter fieldFormatter = new FieldFormatter();
            fieldFormatter.Identity = new FormatterIdentity();
            // Column 0 holds the binary id, converted to a string. Column 2 holds DATA_XML, which
            // is deserialized as a BusinessRuleFormatter for every row.
            fieldFormatter.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
            fieldFormatter.Identity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
            string dataXml = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
            fieldFormatter.Formatter = (BusinessRuleFormatter)XmlConverter.ConvertFromXml(dataXml, typeof(BusinessRuleFormatter));
            fields.Add(fieldFormatter);
          }
        }

        // All rows are loaded and the reader is disposed before comparing. The method returns on
        // the first formatter whose business rule Id matches.
        foreach (FieldFormatter fieldFormatter in fields)
        {
          BusinessRuleFormatter businessRuleFormatter = fieldFormatter.Formatter as BusinessRuleFormatter;
          if (businessRuleFormatter != null && businessRuleFormatter.BusinessRule.Id == businessRuleIdentity.Id)
          {
            return true;
          }
        }
      }
      catch (DbException ex)
      {
        // Only DbException is wrapped as DatabaseQueryFailed; other exceptions, such as XML
        // conversion failures, propagate unchanged.
        throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseQueryFailed, ex);
      }

      return false;
    }
  }
}

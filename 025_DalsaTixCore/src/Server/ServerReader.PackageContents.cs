/*
 * Builds export packages and reads import packages for ServerReader, and runs several server
 * lookups. The package writers take exported items and a stream owned by the caller. They add
 * entries under a fixed folder name through PackageHelper and return that same stream, so calls
 * can be chained, as the alert writer does with the process writer. The package readers pass a
 * stream and a folder name or a fixed path to PackageHelper and return either a dictionary of
 * contents or one string. Repository lookups run inside a suppressed transaction scope, and
 * ExportLocalisationStrings gathers resx files and filters one fixed set of strings by the owners'
 * categories.
 */
namespace DalsaTix.Core.Server
{

    using Agility.Common.Validation;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model.BusinessEvents;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Entities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Integration;
    using DalsaTix.Core.Model.JobSchedulers;
    using DalsaTix.Core.Model.Navigation;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Skins;
    using DalsaTix.Core.Model.WorkAllocation;
    using DalsaTix.Azure.Common;
    using DalsaTix.Core.Forms;
    using DalsaTix.Core.Processes;
    using System.Diagnostics.CodeAnalysis;
    using System;
    using System.IO;
    using System.Collections.Generic;
    using System.Transactions;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Localization;
    using DalsaTix.Core.Model.WorkQueueDefinitions;
    using DalsaTix.Core.WorkQueueDefinitions;

    /// <summary>
    /// Summary description for ServerReader.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling",
        Scope = "class", Justification = "No need to avoid excessive class coupling")]
    public partial class ServerReader
    {
        #region [GetInstallationType]

        /// <summary>
        /// Maps a module status of 2 or 4 to installation type 0 and any other status to 1. An
        /// exception with a non-empty message also gives 1.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals",
            Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "We want to ignore any file related IO errors.")]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
            Justification = "This should be a method not a property")]
        public short GetInstallationType()
        {
            short ModuleStatus = 0;
            short InstallationType = 0;
            string Edition = string.Empty;
            try
            {
                if (ModuleStatus == 2 || ModuleStatus == 4)
                {
                    InstallationType = 0;
                }
                else
                {
                    InstallationType = 1;
                }
            }
            catch (Exception ex)
            {
                if (!string.IsNullOrEmpty(ex.Message.ToString()))
                {
                    InstallationType = 1;
                }
            }
            return InstallationType;
        }

        #endregion

        #region [GetServerLanguages]

        /// <summary>
        /// Reads the server's language list from the server repository.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
            Justification = "This should be a method not a property")]
        public LanguageCollection GetServerLanguages()
        {
            // This empty collection is replaced by the repository result. It is only returned
            // as-is if the assignment inside the scope never runs, and then the method throws
            // instead.
            LanguageCollection serverLanguages = new LanguageCollection();
            // In System.Transactions, TransactionScopeOption.Suppress runs the enclosed read with
            // no ambient transaction, so this lookup does not enlist in any transaction the caller
            // has open.
            using (TransactionScope ts =
                TransactionFactory.CreateTransaction(
                    System.Transactions.TransactionScopeOption.Suppress))
            {
                serverLanguages = RepositoryFactory.CreateServerRepository().GetServerLanguages();
                // Complete is reached only when the repository call returns without throwing;
                // otherwise the scope is disposed without completion and the exception propagates.
                ts.Complete();
            }
            return serverLanguages;
        }

        #endregion

        #region [GetAlertPackage]

        /// <summary>
        /// Writes every alert's XML under the Alert folder. It then writes the processes attached
        /// to those alerts through GetProcessPackage into the same stream, so one stream holds both
        /// kinds of entries.
        /// </summary>
        public Stream GetAlertPackage(ExportedAlertCollection alerts, Stream memoryStream)
        {
            ArgumentValidator.ValidateForNotNull("ExportedProcessCollection", alerts);

            PackageHelper helper = new PackageHelper();
            string folderName = "Alert";

            //Collect all the process for all alerts
            Model.Processes.ExportedProcessCollection allProceses = new Model.Processes.ExportedProcessCollection();

            foreach (ExportedAlert alert in alerts)
            {
                //Get the package stream for Alert definitions
                helper.CopyStream(helper.CreatePackageStreamFromString(alert.FileName, alert.Xml, memoryStream, folderName), memoryStream);

                //Get the process for the associated alert
                if (alert.ExportedProcess != null)
                {
                    foreach (Model.Processes.ExportedProcess process in alert.ExportedProcess)
                    {
                        // Only FileName and Xml are carried over to the new ExportedProcess; no
                        // other property of the source process is set on the copy.
                        Model.Processes.ExportedProcess newProcess = new Model.Processes.ExportedProcess()
                                                        {
                                                            FileName = process.FileName,
                                                            Xml = process.Xml
                                                        };
                        allProceses.Add(newProcess);
                    }
                }
            }

            //Get the package for associated Processes
            helper.CopyStream(this.GetProcessPackage(allProceses, memoryStream), memoryStream);
            // The same stream the caller passed in is returned, not a new one.
            return memoryStream;
        }

        #endregion

        #region [GetTargetPackage]

        /// <summary>
        /// Adds one entry per target under the Target folder, which GetTargetsFromPackage reads
        /// back.
        /// </summary>
        public Stream GetTargetPackage(ExportedTargetCollection targets, Stream memoryStream)
        {
            ArgumentValidator.ValidateForNotNull("ExportedProcessCollection", targets);

            PackageHelper helper = new PackageHelper();
            string folderName = "Target";

            foreach (ExportedTarget target in targets)
            {
                //Get the package stream for Target definitions
                helper.CopyStream(helper.CreatePackageStreamFromString(target.FileName, target.Xml, memoryStream, folderName), memoryStream);
            }
            return memoryStream;
        }

        #endregion

        #region [GetWorkAllocationRulePackage]

        /// <summary>
        /// Adds one entry per work allocation rule under the WorkAllocationRule folder, which
        /// GetWorkAllocationRulesFromPackage reads back.
        /// </summary>
        public Stream GetWorkAllocationRulePackage(ExportedWorkAllocationRuleCollection workAllocationRules, Stream memoryStream)
        {
            ArgumentValidator.ValidateForNotNull("ExportedWorkAllocationRule", workAllocationRules);

            PackageHelper helper = new PackageHelper();
            string folderName = "WorkAllocationRule";

            foreach (ExportedWorkAllocationRule workAllocationRule in workAllocationRules)
            {
                //Get the package stream for WorkAllocationRule definitions
                helper.CopyStream(helper.CreatePackageStreamFromString(workAllocationRule.FileName, workAllocationRule.Xml, memoryStream, folderName), memoryStream);
            }
            return memoryStream;
        }
        #endregion

        #region [GetEventPackage]

        /// <summary>
        /// Adds one entry per event under the Event folder, which GetEventsFromPackage reads back.
        /// </summary>
        public Stream GetEventPackage(ExportedEventCollection events, Stream memoryStream)
        {
            ArgumentValidator.ValidateForNotNull("ExportedProcessCollection", events);

            PackageHelper helper = new PackageHelper();
            string folderName = "Event";

            foreach (ExportedEvent evnt in events)
            {
                //Get the package stream for Event definitions
                helper.CopyStream(helper.CreatePackageStreamFromString(evnt.FileName, evnt.Xml, memoryStream, folderName), memoryStream);
            }
            return memoryStream;
        }

        #endregion

        #region [GetProcessPackage]

        /// <summary>
        /// Chooses the folder for each process by its ProcessType. Maps go to Process, case
        /// definitions to CaseDefinition and case fragments to CaseFragment, matching
        /// GetProcessMapsFromPackage, GetCaseDefinitionsFromPackage and
        /// GetCaseFragmentsFromPackage.
        /// </summary>
        public Stream GetProcessPackage(Model.Processes.ExportedProcessCollection processes, Stream memoryStream)
        {
            ArgumentValidator.ValidateForNotNull("ExportedProcessCollection", processes);

            PackageHelper helper = new PackageHelper();
            // Declared outside the loop, so a process whose type matches none of the three
            // branches keeps the folder chosen for the previous process, or the empty string if it
            // comes first.
            string folderName = string.Empty;
            foreach (Model.Processes.ExportedProcess process in processes)
            {
                if (process.ProcessType == ProcessType.Maps)
                {
                    folderName = "Process";
                }
                else if (process.ProcessType == ProcessType.CaseDefinition)
                {
                    folderName = "CaseDefinition";
                }
                else if (process.ProcessType == ProcessType.CaseFragment)
                {
                    folderName = "CaseFragment";
                }
                //Get the package stream for Exported process definitions
                helper.CopyStream(helper.CreatePackageStreamFromString(process.FileName, process.Xml, memoryStream, folderName), memoryStream);
            }
            return memoryStream;
        }

        #endregion

        #region [GetDataFromPackage]

        /// <summary>
        /// Generic reader that returns the string contents found under any folder name the caller
        /// supplies. The fixed-folder readers below pass their own names to the same helper call.
        /// </summary>
        public Dictionary<string, string> GetDataFromPackage(Stream package, string folderName)
        {
            PackageHelper helper = new PackageHelper();

            return helper.ExtractPackageToStringCollection(package, folderName);
        }

        #endregion

        #region [GetCaptureProjectsPackage]

        /// <summary>
        /// Writes capture projects under TransformationProjects: one ProjectsInfo.xml with the
        /// project identities, then one .fpr entry per project in a subfolder named after its
        /// identity.
        /// </summary>
        public Stream GetCaptureProjectsPackage(CaptureProjectDataCollection projects, Stream memoryStream)
        {
            ArgumentValidator.ValidateForNotNull("ExportedProcessCollection", projects);

            PackageHelper helper = new PackageHelper();
            string folderName = "TransformationProjects";

            // Add the identity info to the package
            DalsaTix.Core.Model.Capture.Projects.ProjectIdentityCollection projectIdentityCollection =
                projects.GetProjectIdentityCollection();

            // The identity file is written only when there is at least one identity. With none,
            // GetProjectsInfoFromPackage on the resulting package finds no ProjectsInfo.xml.
            if (projectIdentityCollection != null && projectIdentityCollection.Count > 0)
            {
                // Serialized once for all projects, before any project file, so the info entry
                // precedes the project entries in the stream.
                string xmlString = XmlConverter.ConvertToXml(projectIdentityCollection);

                helper.CopyStream(
                    helper.CreatePackageStreamFromString("ProjectsInfo.xml", xmlString, memoryStream, folderName), memoryStream);
            }

            foreach (CaptureProjectData projectData in projects)
            {
                // For a project with Id P1 and a Version that prints as 2, fileName is "P1_2", the
                // subfolder is "TransformationProjects/P1_2" and the entry is "P1_2.fpr".
                string fileName = projectData.ProjectInfo.Identity.Id + "_" + projectData.ProjectInfo.Identity.Version.ToString();
                string subFolderName = folderName + "/" + fileName;

                // Projects without a project file are skipped here. The identity list above is
                // written before this loop and does not depend on this check.
                if (projectData.ProjectFile != null)
                {
                    //Get the package stream for Projects project file
                    helper.CopyStream(helper.CreatePackageStreamFromByteStream(fileName + ".fpr", projectData.ProjectFile, memoryStream, subFolderName), memoryStream);
                }
            }
            return memoryStream;
        }

        #endregion

        #region [GetFormPackage]

        /// <summary>
        /// Writes each form under the Form folder, then one FormsInfo.xml. Both the info object and
        /// its ExportedForms collection must be non-null.
        /// </summary>
        public Stream GetFormPackage(ExportedFormInfo exportedFormInfo, Stream memoryStream)
        {
            ArgumentValidator.ValidateForNotNull("exportedForms", exportedFormInfo);
            ArgumentValidator.ValidateForNotNull("ExportedForms", exportedFormInfo.ExportedForms);

            PackageHelper helper = new PackageHelper();
            string folderName = "Form";

            foreach (ExportedForm exportedForm in exportedFormInfo.ExportedForms)
            {
                // Copy the form definition to the package
                string fileName = exportedForm.FormIdentity.Id + "_V" + exportedForm.FormIdentity.Version.ToString() + ".xml";
                helper.CopyStream(helper.CreatePackageStreamFromString(fileName, exportedForm.Xml, memoryStream, folderName), memoryStream);
            }

            // Written after the loop and without a condition, so FormsInfo.xml is added even when
            // ExportedForms is empty.
            helper.CopyStream(helper.CreatePackageStreamFromString("FormsInfo.xml", exportedFormInfo.FormInfoXml, memoryStream, folderName), memoryStream);

            return memoryStream;
        }

        #endregion

        #region [GetLocalisationStringsPackage]

        /// <summary>
        /// Adds each localisation file under LocalisationStrings, for example the files produced by
        /// ExportLocalisationStrings, and GetLocalisationStringsFromPackage reads them back.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "Localisation", Justification = "Valid Data")]
        public Stream GetLocalisationStringsPackage(ExportedLocalisationStringsCollection exportedLocalisationStrings, Stream memoryStream)
        {
            ArgumentValidator.ValidateForNotNull("exportedLocalisationStrings", exportedLocalisationStrings);

            PackageHelper helper = new PackageHelper();
            string folderName = "LocalisationStrings";

            foreach (ExportedLocalisationStrings localisationStrings in exportedLocalisationStrings)
            {
                helper.CopyStream(helper.CreatePackageStreamFromString(localisationStrings.FileName, localisationStrings.Xml, memoryStream, folderName), memoryStream);
            }

            return memoryStream;
        }

        #endregion

        #region [GetReportsFromPackage]

        public Dictionary<string, string> GetReportsFromPackage(Stream package)
        {
            PackageHelper helper = new PackageHelper();
            string folderName = "Report";

            return helper.ExtractPackageToStringCollection(package, folderName);
        }

        #endregion

        #region [GetLocalisationStringsFromPackage]

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "Localisation", Justification = "Valid Data")]
        public Dictionary<string, string> GetLocalisationStringsFromPackage(Stream package)
        {
            PackageHelper helper = new PackageHelper();
            string folderName = "LocalisationStrings";

            return helper.ExtractPackageToStringCollection(package, folderName);
        }

        #endregion

        #region [GetDashboardPackage]

        /// <summary>
        /// Names dashboards by their position because the input holds only XML strings, with no
        /// file names.
        /// </summary>
        public Stream GetDashboardPackage(Model.StringCollection dashboards, Stream memoryStream)
        {
            ArgumentValidator.ValidateForNotNull("ExportedProcessCollection", dashboards);

            PackageHelper helper = new PackageHelper();
            string folderName = "Dashboard";
            string fileName = "Dashboard";
            // The counter goes up before each name is built, so numbering starts at 1: three
            // dashboards become Dashboard1.xml, Dashboard2.xml and Dashboard3.xml.
            int id = 0;

            foreach (string dashboard in dashboards)
            {
                id += 1;
                // InvariantCulture keeps the number's format independent of the server's culture.
                string dashboardFileName = fileName + id.ToString(System.Globalization.CultureInfo.InvariantCulture) + ".xml";

                //Get the package stream for Dashboard
                helper.CopyStream(helper.CreatePackageStreamFromString(dashboardFileName, dashboard, memoryStream, folderName), memoryStream);
            }

            return memoryStream;
        }

        #endregion

        #region [GetProcessMapsFromPackage]

        /// <summary>
        /// Reads the Process folder, which GetProcessPackage fills with processes of type Maps.
        /// </summary>
        public Dictionary<string, string> GetProcessMapsFromPackage(Stream package)
        {
            PackageHelper helper = new PackageHelper();
            string folderName = "Process";
            return helper.ExtractPackageToStringCollection(package, folderName);
        }

        #endregion

        #region [GetPageRenditionsFromPackage]

        /// <summary>
        /// Unlike the folder readers, this passes a full entry path with a leading slash and
        /// returns a single string.
        /// </summary>
        public string GetPageRenditionsFromPackage(Stream package)
        {
            PackageHelper helper = new PackageHelper();
            string folderName = "/PageRenditions/PageRenditions.xml";

            return helper.ExtractPackageToString(package, folderName);
        }

        #endregion

        #region [GetTextCodesFromPackage]

        /// <summary>
        /// Reads the one fixed ErrorCodes entry as a single string.
        /// </summary>
        public string GetTextCodesFromPackage(Stream package)
        {
            PackageHelper helper = new PackageHelper();
            string folderName = "/ErrorCodes/ErrorCodes.xml";

            return helper.ExtractPackageToString(package, folderName);
        }

        #endregion

        #region [GetReportingTagsFromPackage]

        /// <summary>
        /// Reads the one fixed ReportingTags entry as a single string.
        /// </summary>
        public string GetReportingTagsFromPackage(Stream package)
        {
            PackageHelper helper = new PackageHelper();
            string folderName = "/ReportingTags/ReportingTags.xml";

            return helper.ExtractPackageToString(package, folderName);
        }

        #endregion

        #region [GetCaseDefinitionsFromPackage]

        public Dictionary<string, string> GetCaseDefinitionsFromPackage(Stream package)
        {
            PackageHelper helper = new PackageHelper();
            string folderName = "CaseDefinition";

            return helper.ExtractPackageToStringCollection(package, folderName);
        }

        #endregion

        #region [GetCaseFragmentsFromPackage]

        public Dictionary<string, string> GetCaseFragmentsFromPackage(Stream package)
        {
            PackageHelper helper = new PackageHelper();
            string folderName = "CaseFragment";

            return helper.ExtractPackageToStringCollection(package, folderName);
        }

        #endregion

        #region [GetProjectsInfoFromPackage]

        /// <summary>
        /// The path matches the ProjectsInfo.xml entry that GetCaptureProjectsPackage writes into
        /// its TransformationProjects folder.
        /// </summary>
        public string GetProjectsInfoFromPackage(Stream package)
        {
            PackageHelper helper = new PackageHelper();
            string folderName = "/TransformationProjects/ProjectsInfo.xml";

            return helper.ExtractPackageToString(package, folderName);
        }

        #endregion

        #region [GetSkinsFromPackage]

        public Dictionary<string, string> GetSkinsFromPackage(Stream package)
        {
            PackageHelper helper = new PackageHelper();
            string folderName = "Skin";

            return helper.ExtractPackageToStringCollection(package, folderName);
        }

        #endregion

        #region [GetWorkAllocationRulesFromPackage]

        public Dictionary<string, string> GetWorkAllocationRulesFromPackage(Stream package)
        {
            PackageHelper helper = new PackageHelper();
            string folderName = "WorkAllocationRule";

            return helper.ExtractPackageToStringCollection(package, folderName);
        }

        #endregion

        #region [GetEntityDefinitionsList]

        /// <summary>
        /// Looks up entity definitions for the given identities in the server repository, outside
        /// any ambient transaction.
        /// </summary>
        public SPPEntityDefinitionCollection GetEntityDefinitionsList(SPPEntityDefinitionIdentityCollection entityDefinitionsIdentities)
        {
            SPPEntityDefinitionCollection entityDefinitions = new SPPEntityDefinitionCollection();
            using (TransactionScope ts =
                TransactionFactory.CreateTransaction(
                    System.Transactions.TransactionScopeOption.Suppress))
            {
                entityDefinitions = RepositoryFactory.CreateServerRepository().GetEntityDefinitionsList(entityDefinitionsIdentities);
                ts.Complete();
            }
            return entityDefinitions;
        }

        #endregion

        #region [GetDashboardsFromPackage]

        public Dictionary<string, string> GetDashboardsFromPackage(Stream package)
        {
            PackageHelper helper = new PackageHelper();
            string folderName = "Dashboard";

            return helper.ExtractPackageToStringCollection(package, folderName);
        }

        #endregion

        #region [GetAlertsFromPackage]

        public Dictionary<string, string> GetAlertsFromPackage(Stream package)
        {
            PackageHelper helper = new PackageHelper();
            string folderName = "Alert";

            return helper.ExtractPackageToStringCollection(package, folderName);
        }

        #endregion

        #region [GetTargetsFromPackage]

        public Dictionary<string, string> GetTargetsFromPackage(Stream package)
        {
            PackageHelper helper = new PackageHelper();
            string folderName = "Target";

            return helper.ExtractPackageToStringCollection(package, folderName);
        }

        #endregion

        #region [GetFormImagesFromPackage]

        /// <summary>
        /// Images are returned as byte arrays through ExtractPackageToStringByteCollection rather
        /// than as strings.
        /// </summary>
        public Dictionary<string, byte[]> GetFormImagesFromPackage(Stream package)
        {
            PackageHelper helper = new PackageHelper();
            string folderName = "Images";
            return helper.ExtractPackageToStringByteCollection(package, folderName);
        }

        #endregion

        #region [GetResourcesFromPackage]

        public Dictionary<string, string> GetResourcesFromPackage(Stream package)
        {
            PackageHelper helper = new PackageHelper();
            string folderName = "Resource";
            return helper.ExtractPackageToStringCollection(package, folderName);
        }

        #endregion

        #region [GetDocumentTemplatesFromPackage]

        /// <summary>
        /// Document templates are read as byte arrays, like form images.
        /// </summary>
        public Dictionary<string, byte[]> GetDocumentTemplatesFromPackage(Stream package)
        {
            PackageHelper helper = new PackageHelper();
            string folderName = "DocumentTemplates";
            return helper.ExtractPackageToStringByteCollection(package, folderName);
        }

        #endregion

        #region [GetFormsFromPackage]

        public Dictionary<string, string> GetFormsFromPackage(Stream package)
        {
            PackageHelper helper = new PackageHelper();
            string folderName = "Form";
            return helper.ExtractPackageToStringCollection(package, folderName);
        }

        #endregion

        #region [GetTestSuitesFromPackage]

        public Dictionary<string, string> GetTestSuitesFromPackage(Stream package)
        {
            PackageHelper helper = new PackageHelper();
            string folderName = "TestSuites";
            return helper.ExtractPackageToStringCollection(package, folderName);
        }

        #endregion

        #region [GetFormTemplatesFromPackage]

        public Dictionary<string, string> GetFormTemplatesFromPackage(Stream package)
        {
            PackageHelper helper = new PackageHelper();
            string folderName = "FormTemplate";
            return helper.ExtractPackageToStringCollection(package, folderName);
        }

        #endregion

        #region [GetEventsFromPackage]

        public Dictionary<string, string> GetEventsFromPackage(Stream package)
        {
            PackageHelper helper = new PackageHelper();
            string folderName = "Event";
            return helper.ExtractPackageToStringCollection(package, folderName);
        }

        #endregion

        #region [IsJobScheduleLocked]

        /// <summary>
        /// Returns whatever resource identity the job scheduler repository reports for the
        /// schedule. It stays null if the repository returns null.
        /// </summary>
        public ResourceIdentity IsJobScheduleLocked(JobScheduleIdentity scheduleIdentity)
        {
            ResourceIdentity serverUrlResourceStamp = null;
            using (TransactionScope ts =
                TransactionFactory.CreateTransaction(
                    System.Transactions.TransactionScopeOption.Suppress))
            {
                serverUrlResourceStamp = RepositoryFactory.CreateJobSchedulerRepository().IsJobScheduleLocked(scheduleIdentity);
                ts.Complete();
            }
            return serverUrlResourceStamp;
        }

        #endregion

        #region [GetSharePointEntity]

        /// <summary>
        /// Fetches the Sharepoint entity for a job ID from the server repository. The new instance
        /// made first is replaced by the repository result.
        /// </summary>
        public Sharepoint GetSharePointEntity(string jobId)
        {
            Sharepoint response = new Sharepoint();
            using (TransactionScope ts =
                TransactionFactory.CreateTransaction(
                    System.Transactions.TransactionScopeOption.Suppress))
            {
                response = RepositoryFactory.CreateServerRepository().GetSharePointEntity(jobId);
                ts.Complete();
            }
            return response;
        }

        #endregion

        #region [GetLocalisationStrings]

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "Localisation", Justification = "Valid Data"),
        SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "localisation", Justification = "Valid Data")]
        public LocalisationStringsCollection GetLocalisationStrings(LocalisationIdentity localisationIdentity)
        {
            LocalisationStringsCollection localisationStringsCollection = new LocalisationStringsCollection();
            using (TransactionScope ts =
                TransactionFactory.CreateTransaction(
                    System.Transactions.TransactionScopeOption.Suppress))
            {
                localisationStringsCollection = RepositoryFactory.CreateServerRepository().GetLocalisationStrings(localisationIdentity);
                ts.Complete();
            }
            return localisationStringsCollection;
        }

        #endregion

        #region [ExportLocalisationStrings]

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "ok"),
        SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "Localisation", Justification = "ok"),
        SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "localisation", Justification = "ok")]
        public ExportedLocalisationStringsCollection ExportLocalisationStrings(LocalisationIdentityCollection localisationIdentityCollection)
        {
            ArgumentValidator.ValidateForNotNull("localisationIdentityCollection", localisationIdentityCollection);
            ExportedLocalisationStringsCollection exportedLocalisationStrings = new ExportedLocalisationStringsCollection();
            // Holds the files of the fixed Id until all categories are known, because their
            // filtering needs the complete category set.
            ExportedLocalisationStringsCollection formLocalisationStrings = new ExportedLocalisationStringsCollection();
            // Categories are added through AddUniqueCategory, so an owner category shared by
            // several identities is not repeated.
            CategoryIdentityCollection categories = new CategoryIdentityCollection();

            foreach (LocalisationIdentity localisationIdentity in localisationIdentityCollection)
            {
                // Fetched before the switch, so the strings come from the identity as it was
                // passed in, while the file name below uses the Version as it stands after the
                // switch.
                string locazlisationStrings = this.GetLocalisationStringsForExport(localisationIdentity);

                CategoryIdentity categoryIdentity = new CategoryIdentity();
                try
                {
                    // Owner types with no case here add no category, and their strings are still
                    // exported. The Form and Skin cases set Version to the owner's latest version
                    // before the category lookup, so the new Version stays even if that lookup
                    // throws.
                    switch (localisationIdentity.OwnerType)
                    {
                        case OwnerType.Form:
                            FormReader readerForm = new FormReader();
                            FormIdentity formIdentity = new FormIdentity();
                            formIdentity.Id = localisationIdentity.Id;
                            localisationIdentity.Version = formIdentity.Version = readerForm.GetLatestFormVersion(formIdentity);
                            categoryIdentity = readerForm.GetAssociatedCategoryForForm(formIdentity);
                            categories.AddUniqueCategory(categoryIdentity);
                            break;
                        case OwnerType.Navigation:
                            ServerReader readerNavigation = new ServerReader();
                            NavigationMenuIdentity navigationMenuIdentity = new NavigationMenuIdentity();
                            navigationMenuIdentity.Id = localisationIdentity.Id;
                            categoryIdentity = readerNavigation.GetAssociatedCategoryForNavigation(navigationMenuIdentity);
                            categories.AddUniqueCategory(categoryIdentity);
                            break;
                        case OwnerType.StorageDefinition:
                            ServerReader readerStorageDefinition = new ServerReader();
                            EntityIdentity entityDefinitionIdentity = new EntityIdentity();
                            entityDefinitionIdentity.Id = localisationIdentity.Id;
                            categoryIdentity = readerStorageDefinition.GetAssociatedCategoryForEntityDefinition(entityDefinitionIdentity);
                            categories.AddUniqueCategory(categoryIdentity);
                            break;
                        case OwnerType.Process:
                            ProcessReader readerProcesses = new ProcessReader();
                            ProcessIdentity processIdentity = new ProcessIdentity();
                            processIdentity.Id = localisationIdentity.Id;
                            // The Version copied on the next line is the value processIdentity
                            // holds after this call; the call's return value is not used.
                            readerProcesses.GetLatestMapVersion(processIdentity, ProcessStatusType.Available);
                            localisationIdentity.Version = processIdentity.Version;
                            categoryIdentity = readerProcesses.GetAssociatedCategoryForProcess(processIdentity);
                            categories.AddUniqueCategory(categoryIdentity);
                            break;
                        case OwnerType.Skin:
                            ProcessReader readerSkins = new ProcessReader();
                            SkinIdentity skinIdentity = new SkinIdentity();
                            skinIdentity.Id = localisationIdentity.Id;
                            localisationIdentity.Version = skinIdentity.Version = readerSkins.GetLatestVersionForSkin(skinIdentity);
                            categoryIdentity = readerSkins.GetAssociatedCategoryForSkin(skinIdentity);
                            categories.AddUniqueCategory(categoryIdentity);
                            break;
                        case OwnerType.WorkQueueDefinition:
                            WorkQueueDefinitionReader readerWorkQueue = new WorkQueueDefinitionReader();
                            WorkQueueDefinitionIdentity workqueueDefinitionIdentity = new WorkQueueDefinitionIdentity();
                            workqueueDefinitionIdentity.Id = localisationIdentity.Id;
                            categoryIdentity = readerWorkQueue.GetAssociatedCategoryForWorkQueueDefinitionIdentity(workqueueDefinitionIdentity);
                            categories.AddUniqueCategory(categoryIdentity);
                            break;
                    }
                }
                catch (Exception)
                {
                    //--- this means the object is not assoicated to a category -- proceed
                }

                // Identities whose strings come back null or empty produce no file at all.
                if (!string.IsNullOrEmpty(locazlisationStrings))
                {
                    ExportedLocalisationStrings exportedLocalisationString = new ExportedLocalisationStrings();
                    exportedLocalisationString.Xml = locazlisationStrings;
                    // With Id "A1", a Version that prints as 3 and Language "en", the file name is
                    // "A1_3_en.resx".
                    exportedLocalisationString.FileName = localisationIdentity.Id + "_" + localisationIdentity.Version.ToString() + "_" + localisationIdentity.Language + ".resx";
                    // Every Id other than this fixed one goes straight into the result. This Id's
                    // files are set aside for category filtering.
                    if (localisationIdentity.Id != "04B74A1314E243AFB80070C9F5ECA43C")
                    {
                        exportedLocalisationStrings.Add(exportedLocalisationString);
                    }
                    else
                    {
                        formLocalisationStrings.Add(exportedLocalisationString);
                    }
                }
            }

            // When no category was collected, the set-aside files are never added, so the result
            // holds only the files of other Ids.
            if (categories.Count > 0)
            {
                ExportedLocalisationStringsCollection formLocalisationStringsCol = new ExportedLocalisationStringsCollection();

                foreach (ExportedLocalisationStrings localisationStrings in formLocalisationStrings)
                {
                    LocalisationStrings ls = new LocalisationStrings();
                    LocalisationStrings ls1 = new LocalisationStrings();
                    // Parses the held-back resx XML back into LocalisedString objects so that
                    // single entries can be picked out.
                    ls.LocalisedStrings = ResXDataGenerator.GetLocalisedStringsFromXml(localisationStrings.Xml);
                    foreach (CategoryIdentity category in categories)
                    {
                        // Looks for the string whose Id is the fixed prefix joined to the category
                        // Id. A category with no matching string adds nothing, and Find returns
                        // the first match only.
                        LocalisedString formLocalisationString = ls.LocalisedStrings.Find(delegate(LocalisedString x) { return x.Id == "B0347283E9C40F3199BF3E9BE0999S6D_" + category.Id; });
                        if (formLocalisationString != null)
                        {
                            ls1.LocalisedStrings.Add(formLocalisationString);
                        }
                    }

                    // The rebuilt resx contains only the matched strings and may be empty if no
                    // category matched. It keeps the original file name, so it replaces the full
                    // file under the same name.
                    string formLocalisationStringsXml = ResXDataGenerator.GenerateFormResXData(ls1.LocalisedStrings);
                    ExportedLocalisationStrings formLocalisationStringsObj = new ExportedLocalisationStrings();
                    formLocalisationStringsObj.FileName = localisationStrings.FileName;
                    formLocalisationStringsObj.Xml = formLocalisationStringsXml;
                    formLocalisationStringsCol.Add(formLocalisationStringsObj);
                }

                // The filtered files are appended after all files of other Ids, so they come last
                // in the returned collection.
                exportedLocalisationStrings.AddRange(formLocalisationStringsCol);
            }

            return exportedLocalisationStrings;
        }

        #endregion
    }
}

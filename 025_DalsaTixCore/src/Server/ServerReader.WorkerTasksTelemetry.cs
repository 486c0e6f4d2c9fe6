/*
 * Read-only server queries live here, plus the assembly of a telemetry report. Each public method
 * opens a transaction scope with TransactionScopeOption.Suppress, makes one repository call inside
 * it, calls Complete and returns the result. GetTelemetryData differs: it calls several reader
 * objects and metric builders in a fixed order and appends each result to one MetricCollection.
 * The order of those calls is the order of the metrics in the report. Only the generative AI
 * builder receives the caller's license collection by reference, so changes it makes reach the
 * caller.
 */
using System;
using System.ServiceModel;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography.X509Certificates;
using System.Transactions;
using Agility.Common.Validation;
using Agility.Common;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Core.Activities;
using DalsaTix.Core.Capture;
using DalsaTix.Core.CaptureSolutions;
using DalsaTix.Core.Licensing;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.QuickApps;
using DalsaTix.Core.Server;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Documents;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.JobSchedulers;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.QuickApps;
using DalsaTix.Core.Model.References;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Telemetry;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.ThreadPools;
using DalsaTix.Core.ThreadPools;
using DalsaTix.Core.Users;
using DalsaTix.Core.Security;

namespace DalsaTix.Core.Server
{
    /// <summary>
    /// Serves as the server domain logic implementation.
    /// </summary>
    /// <remarks>This object is not re-entrant.</remarks>
    public partial class ServerReader
    {
        /// <summary>
        /// Gets all the monitor reporting count
        /// </summary>
        public int GetMonitorReportingCount()
        {
            // Starts at zero, but the repository result always overwrites it, so the value
            // returned is whatever the repository reports.
            int monitorReportingCount = 0;
            // Under System.Transactions, a Suppress scope keeps the enclosed reads out of any
            // ambient transaction the caller may have open. If the repository call throws,
            // Complete is skipped and the exception propagates after the scope is disposed.
            using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                monitorReportingCount = RepositoryFactory.CreateServerRepository().GetMonitorReportingCount();
                tx.Complete();
            }

            return monitorReportingCount;
        }

        public Core.Model.Search.SearchArtifactsResultCollection SearchDocumentTypesWithCustomZoom(DocumentGroupFilter documentGroupFilter)
        {
            // The filter is checked before any scope is opened, so a rejected argument never
            // reaches the repository.
            ArgumentValidator.ValidateForNotNull("documentGroupFilter", documentGroupFilter);

            Core.Model.Search.SearchArtifactsResultCollection searchArtifactResultCollection = null;

            using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {

                // The result comes straight from the repository. No further filtering or paging is
                // applied here.
                searchArtifactResultCollection = RepositoryFactory.CreateServerRepository().SearchDocumentTypesWithCustomZoom(documentGroupFilter);

                tx.Complete();
            }

            return searchArtifactResultCollection;
        }

        /// <summary>
        /// Gets the task.
        /// </summary>
        /// <param name="taskId">The task ID.</param>
        /// <returns>A worker task</returns>
        public WorkerTask GetWorkerTask(string taskId)
        {
            WorkerTask result = null;

            using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The task ID is passed through unchecked. What a null or unknown ID yields
                // depends on the repository.
                result = RepositoryFactory.CreateServerRepository().GetWorkerTask(taskId);
                tx.Complete();
            }

            return result;
        }

        /// <summary>
        /// Retrieves the list of job schedules for the given package artifact filter
        /// </summary>
        /// <param name="packageArtifactFilter">The package artifact filter</param>
        /// <returns>list of job schedules</returns>
        public JobScheduleIdentityCollection GetJobSchedulesForCategories(Core.Model.SpaPackages.PackageArtifactFilter packageArtifactFilter)
        {
            JobScheduleIdentityCollection result = null;

            using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Unlike the neighbouring methods, this uses the job scheduler repository rather
                // than the server repository, but it follows the same suppress-and-complete
                // pattern.
                result = RepositoryFactory.CreateJobSchedulerRepository().GetJobSchedulesForCategories(packageArtifactFilter);
                tx.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get machine services
        /// </summary>
        public MachineServiceCollection GetMachineServices(MachineServiceFilter machineServiceFilter)
        {
            var machineServices = new MachineServiceCollection();

            using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The repository result replaces the empty collection created above, so a null
                // from the repository would be returned as null.
                machineServices = RepositoryFactory.CreateServerRepository().GetMachineServices(machineServiceFilter);

                tx.Complete();
            }

            return machineServices;
        }

        /// <summary>
        /// Gets the business data for the given rule.
        /// </summary>
        /// <param name="ruleIdentity">The rule Identity.</param>
        /// <param name="throwException">If true, throws an ObjectNotFoundException if the record was not found. If false, returns null.</param>
        /// <returns>A variable name value collection.</returns>
        public BusinessDataVariableCollection GetBusinessData(BusinessRuleIdentity ruleIdentity, bool throwException = true)
        {
            var result = new BusinessDataVariableCollection();

            using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The throwException flag is forwarded unchanged, so not-found handling is decided
                // by the repository.
                result = RepositoryFactory.CreateServerRepository().GetBusinessData(ruleIdentity, throwException);
                tx.Complete();
            }

            return result;
        }

        /// <summary>
        /// Gets the access permission.
        /// </summary>
        /// <param name="ruleIdentity">The rule identity.</param>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="accessType">Type of the access.</param>
        /// <returns>A permission type for the given combination.</returns>
        public PermissionType GetAccessPermission(BusinessRuleIdentity ruleIdentity, string resourceId, AccessType accessType)
        {
            var result = PermissionType.NoAccess;

            using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // NoAccess is only the starting value. The repository result always replaces it
                // before the method returns.
                result = RepositoryFactory.CreateServerRepository().GetAccessPermission(ruleIdentity, resourceId, accessType);
                tx.Complete();
            }

            return result;
        }

        public CertificateSettings GetCertificateSettingsForWebService(WebServiceIdentity identity)
        {
            var result = new CertificateSettings();

            using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The returned settings are exactly what the repository gives for this identity.
                // The empty instance created above is never returned.
                result = RepositoryFactory.CreateServerRepository().GetCertificateSettingsForWebService(identity);
                tx.Complete();
            }

            return result;
        }

        /// <summary>
        /// The whole report is built inside one Suppress scope. If any builder or reader throws,
        /// the exception escapes, Complete is skipped and no partial collection reaches the caller.
        /// </summary>
        public MetricCollection GetTelemetryData(DateTime fromDate,
                                                 DateTime toDate,
                                                 string tenantCode,
                                                 string productVersion,
                                                 ref TelemetryLicenseCollection existingTelemetryLicenses)
        {
            var metricCollection = new MetricCollection();

            using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // User metrics receive only the tenant code, so they are not limited to the
                // fromDate to toDate window.
                metricCollection.AddRange(BuildUserTelemetryData(tenantCode));

                // Jobs are counted with the dates exactly as passed, with no time-zone conversion.
                int numberOfJobsCreated = new JobReader().GetNumberOfJobsCreatedBetweenDates(fromDate, toDate);
                // Each metric built here carries the tenant code and a single field holding the
                // count.
                metricCollection.Add(BuildMetric("Number of jobs created in last time period", tenantCode, new MetricFieldCollection() { new MetricField() { Name = "Number of jobs created" , Value = numberOfJobsCreated } }));

                // Only the document count converts the range to UTC before querying. For a local
                // time of 09:00 at UTC+2, documents are counted from 07:00 UTC. Dates with an
                // unspecified Kind are treated as local by ToUniversalTime.
                long numberOfDocumentsCreated = new CaptureDocumentProcessor().GetNumberOfCreatedDocuments(GlobalSettings.SystemSessionId, fromDate.ToUniversalTime(), toDate.ToUniversalTime());
                metricCollection.Add(BuildMetric("Number of documents created in last time period", tenantCode, new MetricFieldCollection() { new MetricField() { Name = "Number of documents created", Value = numberOfDocumentsCreated } }));

                metricCollection.AddRange(BuildActivitiesTelemetryData(fromDate, toDate, tenantCode));

                metricCollection.AddRange(BuildQuickAppsTelemetryData(fromDate, toDate, tenantCode));
		
				// The license collection is passed by ref, so if this builder replaces or changes
				// it, the caller's variable reflects that after GetTelemetryData returns.
				metricCollection.AddRange(BuildGenerativeAITelemetryData(fromDate, toDate, tenantCode, ref existingTelemetryLicenses));

                metricCollection.AddRange(BuildCaptureLocatorTelemetryData(fromDate, toDate, tenantCode));
                
                metricCollection.AddRange(BuildPredefinedDocumentTypeLocatorTelemetryData(fromDate, toDate, tenantCode));
                
                metricCollection.AddRange(BuildMaxNumberOfConcurrentLoggedOnUserCountTelemetryData(fromDate, toDate, tenantCode));

                // The product version is reported exactly as the caller supplied it. It is not
                // read from the server.
                metricCollection.Add(BuildMetric("Product version", tenantCode, new MetricFieldCollection() { new MetricField() { Name = "Product version", Value = productVersion } }));
                
                metricCollection.AddRange(BuildAIChatControlTelemetryData(fromDate, toDate, tenantCode));

                metricCollection.AddRange(BuildWordCloudControlTelemetryData(fromDate, toDate, tenantCode));

                // This builder receives no date range, unlike the builders above it.
                metricCollection.AddRange(BuildGenerativeAIClassificationTelemetryData(tenantCode));
				
                tx.Complete();
            }

            return metricCollection;
        }

        /// <summary>
        /// Retrieves the number of outstanding OCR worker tasks.
        /// </summary>
        /// <returns>The number of outstanding OCR tasks.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
            Justification = "This must be method")]
        public int GetOutstandingOcrWorkerTasks()
        {
            // Zero is replaced by the repository count before returning.
            int result = 0;

            using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                result = RepositoryFactory.CreateServerRepository().GetOutstandingOcrWorkerTasks();
                tx.Complete();
            }

            return result;
        }

        public bool IsDeploymentScheduleAlreadyRunning(JobScheduleIdentity scheduleIdentity)
        {
            bool result = false;

            using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The second argument is fixed at true for every call made through this method.
                result = RepositoryFactory.CreateServerRepository().IsDeploymentScheduleAlreadyRunning(scheduleIdentity, true);
                tx.Complete();
            }

            return result;
        }

        /// <summary>
        /// Builds four metrics, all with the same name. They differ only in the "Is manual" and "Is
        /// capture" fields, so together they cover every combination of the two flags over the date
        /// range.
        /// </summary>
        private MetricCollection BuildActivitiesTelemetryData(DateTime fromDate,
                                                              DateTime toDate,
                                                              string tenantCode)
        {
            // One ActivityReader serves all four queries.
            var activityReader = new ActivityReader();

            var metricCollection = new MetricCollection();

            // The third argument matches the "Is capture" field and the fourth matches "Is
            // manual". Here both are false, giving the count of activities that are neither manual
            // nor capture.
            int numberOfActivities = activityReader.GetNumberOfActivitiesExecutedBetweenDates(fromDate, toDate, false, false);
            metricCollection.Add(BuildMetric("Number of activities performed in last time period",
                tenantCode, new MetricFieldCollection() { new MetricField() { Name = "Number of activities", Value = numberOfActivities }, 
                    new MetricField() { Name = "Is manual", Value = false },
                    new MetricField() { Name = "Is capture", Value = false }}));

            // With (false, true), the metric is labelled manual but not capture, which confirms
            // the argument order: capture flag first, manual flag second.
            numberOfActivities = activityReader.GetNumberOfActivitiesExecutedBetweenDates(fromDate, toDate, false, true);
            metricCollection.Add(BuildMetric("Number of activities performed in last time period",
                tenantCode,
                new MetricFieldCollection() { new MetricField() { Name = "Number of activities", Value = numberOfActivities }, 
                    new MetricField() { Name = "Is manual", Value = true },
                    new MetricField() { Name = "Is capture", Value = false }}));

            // With (true, false), the metric is labelled capture but not manual.
            numberOfActivities = activityReader.GetNumberOfActivitiesExecutedBetweenDates(fromDate, toDate, true, false);
            metricCollection.Add(BuildMetric("Number of activities performed in last time period",
                tenantCode,
                new MetricFieldCollection() { new MetricField() { Name = "Number of activities", Value = numberOfActivities }, 
                    new MetricField() { Name = "Is manual", Value = false },
                    new MetricField() { Name = "Is capture", Value = true }}));

            // With (true, true), the count is for activities that are both manual and capture.
            numberOfActivities = activityReader.GetNumberOfActivitiesExecutedBetweenDates(fromDate, toDate, true, true);
            metricCollection.Add(BuildMetric("Number of activities performed in last time period",
                tenantCode,
                new MetricFieldCollection() { new MetricField() { Name = "Number of activities", Value = numberOfActivities }, 
                    new MetricField() { Name = "Is manual", Value = true },
                    new MetricField() { Name = "Is capture", Value = true }}));

            // The four metrics are always returned in the same order: neither flag, manual only,
            // capture only, both.
            return metricCollection;
        }

        /// <summary>
        /// Produces one "Quick Apps usage" metric per app type: Quick Workflow, Quick RPA, Quick
        /// Capture and Quick AI Agent. Each pairs a count of apps with a count of jobs. The app
        /// counts take no dates and cover all existing apps, while the job counts are limited to
        /// the fromDate to toDate window.
        /// </summary>
        private MetricCollection BuildQuickAppsTelemetryData(DateTime fromDate,
                                                             DateTime toDate,
                                                             string tenantCode)
        {
            var quickAppReader = new QuickAppReader();
            var jobReader = new JobReader();
            // Capture apps are counted through the capture solution reader, not the quick app
            // reader, so this third reader is needed.
            var captureSolutionReader = new CaptureSolutionReader();

            var metricCollection = new MetricCollection();
            // The same numberOfApps and numberOfJobs variables are reused for each app type. Each
            // assignment must happen before its BuildMetric call, or a metric would carry the
            // previous type's numbers.
            int numberOfApps = quickAppReader.GetNumberOfQuickApps(QuickAppType.QuickWorkflow);
            int numberOfJobs = jobReader.GetNumberOfJobsForProcessesBetweenDates(fromDate, toDate, QuickAppType.QuickWorkflow);
            metricCollection.Add(BuildMetric("Quick Apps usage",
                tenantCode,
                new MetricFieldCollection() { new MetricField() { Name = "App type", Value = "Quick Workflow" }, 
                    new MetricField() { Name = "Number of apps", Value = numberOfApps },
                    new MetricField() { Name = "Number of jobs", Value = numberOfJobs }}));

            numberOfApps = quickAppReader.GetNumberOfQuickApps(QuickAppType.QuickRpa);
            numberOfJobs = jobReader.GetNumberOfJobsForProcessesBetweenDates(fromDate, toDate, QuickAppType.QuickRpa);
            metricCollection.Add(BuildMetric("Quick Apps usage",
                tenantCode,
                new MetricFieldCollection() { new MetricField() { Name = "App type", Value = "Quick RPA" }, 
                    new MetricField() { Name = "Number of apps", Value = numberOfApps },
                    new MetricField() { Name = "Number of jobs", Value = numberOfJobs }}));

            // For Quick Capture, the app count comes from capture solutions, while the job count
            // still comes from JobReader filtered by QuickAppType.QuickCapture.
            numberOfApps = captureSolutionReader.GetNumberOfQuickCaptureSolutions();
            numberOfJobs = jobReader.GetNumberOfJobsForProcessesBetweenDates(fromDate, toDate, QuickAppType.QuickCapture);
            // Only the Quick Capture metric gains a fifth field, the number of capture solutions
            // enabled for GenAI classification. This count is not limited by date.
            var numberofGenAIClassificationApps = captureSolutionReader.GetNumberOfCaptureSolutionsEnabledForGenAIClassification();
            metricCollection.Add(BuildMetric("Quick Apps usage",
                tenantCode,
                new MetricFieldCollection() { new MetricField() { Name = "App type", Value = "Quick Capture" }, 
                    new MetricField() { Name = "Number of apps", Value = numberOfApps },
                    new MetricField() { Name = "Number of jobs", Value = numberOfJobs },
                    new MetricField() { Name = "Number of GenAI classification apps", Value = numberofGenAIClassificationApps }}));

            // Quick AI Agent follows the same pattern as Quick Workflow and Quick RPA: apps from
            // QuickAppReader, jobs from JobReader over the window.
            numberOfApps = quickAppReader.GetNumberOfQuickApps(QuickAppType.QuickAIAgent);
            numberOfJobs = jobReader.GetNumberOfJobsForProcessesBetweenDates(fromDate, toDate, QuickAppType.QuickAIAgent);
            metricCollection.Add(BuildMetric("Quick Apps usage",
                                            tenantCode,
                                            new MetricFieldCollection() { new MetricField() { Name = "App type", Value = "Quick AI Agent" },
                                                new MetricField() { Name = "Number of apps", Value = numberOfApps },
                                                new MetricField() { Name = "Number of jobs", Value = numberOfJobs }}));

            // The metrics are returned in a fixed order: Workflow, RPA, Capture, AI Agent.
            return metricCollection;
        }
    }
}

/*
 * Runs a fuzzy search as one KTT document execution. The constructor binds the transformation
 * project, its knowledge-base folder and the search configuration. Execute turns the configuration
 * into a scheduler task, sends it through ProcessTransformationTask, checks the returned task and
 * copies its rows into DbDataResult. The outcome is wrapped in a DocumentExecutedEventArgs and
 * handed to SafelyFinishDocumentProcessing together with a PostClean callback, so the owning step
 * is notified even when building or processing the task throws.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ActivityExecution;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionSteps;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ProcessPools;
using Galtarix.Server.Scheduler.Interface;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionDocument
{
    public class KttFuzzySearchExecution : KttDocumentExecution
    {
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "KTT contract uses this type")]
        public List<string[]> DbDataResult { get; private set; }

        private readonly FuzzySearchExecutionConfig _config;
        private readonly Logger _logger = Logger.GetAssemblyLogger<KttFuzzySearchExecution>();
        public override string NameForLogging
        {
            get { return "Execution object"; }
        }

        public KttFuzzySearchExecution(ExecutionSteps.KttExecutionStep parentStep, Projects.TransformationProjectData transProject, OnlineLearning.IDynamicSpecificKnowledgebaseManager dskbManager, FuzzySearchExecutionConfig config, DataLayer.Api.IRepository repository)
            : base(parentStep, null, null, new DateTime(), 0, repository)
        {
            TransformationProject = transProject;
            // The helper is given the TransformationProject assigned just above, so this line has
            // to follow that assignment.
            Dskb = BaseTransformationActivityExecution.GetDskbOrEmptyFolderFromProject(repository,dskbManager, TransformationProject);
            _config = config;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Handle all exception in single manner")]
        public override void Execute(IServiceProcess serviceProcess)
        {
            using (_logger.StartNewActivity("Perform KTT Fuzzy Search"))
            {
                DocumentExecutedEventArgs evenArgs = null;
                try
                {
                    SchedulerTask fuzzySearchTask = CreateFuzzyTask();
                    SchedulerTask fuzzySearchTaskResult = null;

                    using (_logger.StartNewActivity("Process KTT Fuzzy Search task"))
                    {
                        fuzzySearchTaskResult = ProcessTransformationTask(serviceProcess, fuzzySearchTask);
                    }

                    HandleReturnTask(fuzzySearchTaskResult);

                    // The rows are copied into a new list, so DbDataResult does not share the
                    // task's collection. If DbData is null, the List constructor throws and the
                    // catch below reports the run as failed.
                    DbDataResult = new List<string[]>(fuzzySearchTaskResult.DbData);
                    evenArgs = new DocumentExecutedEventArgs(this, true);
                }
                catch (Exception ex)
                {
                    _logger.LogError("Failed to perform KTT Fuzzy Search: {0}", ex.ToString());
                    evenArgs = new DocumentExecutedEventArgs(this, false, ex);
                }
                finally
                {
                    // Runs on success and on failure alike; in both normal paths evenArgs has
                    // already been assigned, so the owning step always receives an outcome, and
                    // PostClean runs as part of finishing.
                    SafelyFinishDocumentProcessing(evenArgs, () => PostClean(null, serviceProcess));
                }
            }
        }

        private SchedulerTask CreateFuzzyTask()
        {            
            // The filters become a FieldName-to-FilterText map, and a null filter list yields an
            // empty map rather than null. Two filters with the same FieldName make ToDictionary
            // throw ArgumentException, which Execute catches and reports as a failed run.
            var fuzzyFilters = _config.Query.FuzzySearchFilters == null
                              ? new Dictionary<string, string>() // No search filters
                              : _config.Query.FuzzySearchFilters.ToDictionary(f => f.FieldName, f => f.FilterText);

            var task = new SchedulerTask { Metrics = MetricsExtensions.StartNew() };
            // The configuration set name is fixed here; the database name, search words and row
            // limit come from the supplied configuration.
            task.InitForFuzzySearch(TransformationProject.ProjectFile,
                                   "DefaultTAConfigSet",
                                   _config.DatabaseIdentity.Name,
                                   _config.Query.SearchWords,
                                   _config.Query.NumberOfRowsToReturn,
                                   1,
                                   fuzzyFilters,
                                   OnlineLearningFolderFromProject);

            return task;
        }
    }
}

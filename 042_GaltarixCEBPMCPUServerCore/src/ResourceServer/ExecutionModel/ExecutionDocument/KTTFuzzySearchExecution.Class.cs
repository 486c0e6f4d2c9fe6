/*
 * Runs one fuzzy search through the transformation scheduler and keeps the rows it returns. The
 * constructor resolves the project's knowledge base folder and stores the search settings. Execute
 * builds a scheduler task from them, hands it to ProcessTransformationTask, passes the reply to
 * HandleReturnTask and copies its DbData into DBDataResult. Success or failure is wrapped in
 * DocumentExecutedEventArgs, and SafelyFinishDocumentProcessing is called from the finally block
 * with a cleanup callback, so it is reached whether or not the search threw.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ActivityExecution;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionSteps;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ProcessPools;
using Galtarix.Server.Scheduler.Interface;
using IRepository = Galtarix.CEBPM.DataLayer.Api.IRepository;
using Galtarix.CEBPM.CPUServer.Core.Projects;
using Galtarix.CEBPM.CPUServer.Core.OnlineLearning;

#endregion

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionDocument
{
    /// <summary>
    /// Document Execution for fuzzy search
    /// </summary>
    public class KTTFuzzySearchExecution : KTTDocumentExecution
    {
        private readonly Logger _logger = Logger.GetAssemblyLogger<KTTFuzzySearchExecution>();
        private FuzzySearchExecutionConfig _config;

        public KTTFuzzySearchExecution(ExecutionSteps.KTTExecutionStep parentStep, TransformationProjectData transProject, IDynamicSpecificKnowledgebaseManager dskbManager, FuzzySearchExecutionConfig config, IRepository repository)
            : base(parentStep, null, null, new DateTime(), 0, repository)
        {
            TransformationProject = transProject;
            // Reads TransformationProject, so the assignment above must come first.
            Dskb = GetDSKBOrEmptyFolderFromProject(repository, dskbManager, TransformationProject);
            _config = config;
        }

        public override string NameForLogging
        {
            get { return "Execution object"; }
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "KTT contract uses this type")]
        public List<string[]> DBDataResult
        {
            get; private set;
        }

        #region Overrides of KTTDocumentExecution

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Handle all exception in single manner")]
        public override void Execute(IServiceProcess serviceProcess)
        {
            using (_logger.StartNewActivity("Perform KTT Fuzzy Search"))
            {
                // Each path below assigns this before the finally block hands it on.
                DocumentExecutedEventArgs docExecutedArgs = null;
                try
                {
                    SchedulerTask task = CreateFuzzyTask();

                    SchedulerTask resultFromKtt;
                    using (_logger.StartNewActivity("Process KTT Fuzzy Search task"))
                    {
                        resultFromKtt = ProcessTransformationTask(serviceProcess, task);
                    }
                    
                    HandleReturnTask(resultFromKtt);
                    // The rows are copied into a new list. A null DbData makes the List
                    // constructor throw, and the catch then reports the run as failed.
                    DBDataResult = new List<string[]>(resultFromKtt.DbData);
                    
                    docExecutedArgs = new DocumentExecutedEventArgs(this, true, null);
                }
                catch (Exception exc)
                {
                    _logger.LogError("Failed to perform KTT Fuzzy Search: {0}", exc.ToString());
                    // Exceptions are not rethrown. The caller learns of the failure only through
                    // these event args.
                    docExecutedArgs = new DocumentExecutedEventArgs(this, false, exc);
                }
                finally
                {
                    SafelyFinishDocumentProcessing(docExecutedArgs, () =>
                    {
                        PostClean(null, serviceProcess);
                    });
                }
            }
        }

        private SchedulerTask CreateFuzzyTask()
        {
            SchedulerTask task = new SchedulerTask();
            task.TrackActionItems = true;
            // A fresh GUID gives each task its own tracking file name, so concurrent searches do
            // not share one.
            task.TrackingFilename = Guid.NewGuid() + ".tai";
            task.InitForFuzzySearch(TransformationProject.FolderPath,
                _config.DatabaseIdentity.Name,
                _config.Query.SearchWords,
                _config.Query.NumberOfRowsToReturn,
                1, OnlineLearningFolderFromProject);
            
            // Metrics start when the task is built, so they cover the whole processing call.
            task.Metrics = MetricsExtensions.StartNew();

            return task;
        }
        #endregion
    }
}

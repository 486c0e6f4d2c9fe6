/*
 * Runs a separation step by handing the shared begin and end work to SeparationCommon and
 * supplying how each document's KTTSeparationDocumentExecution is built. BeginExecution passes
 * CreateDocumentExecution to SeparationCommon as a factory and gets the separation folder back
 * through an out parameter. EndExecution hands that same folder back to SeparationCommon, so the
 * two calls must run in that order on one instance. Both calls are timed inside
 * PerformanceExecutor blocks.
 */
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;

using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ActivityExecution;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionDocument;
using Galtarix.CEBPM.CPUServer.Core.Reporting;

using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Common;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Common;
using Logger = Galtarix.CEBPM.CPUServer.Common.Diagnostics.Logger;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel
{
    public class ExecutionStepKTTSeparation : Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionSteps.KTTActivityExecutionStep
    {
        /// <summary>
        /// Assigned by BeginExecution through the out parameter and read by EndExecution; it stays
        /// null until BeginExecution has run.
        /// </summary>
        private IFolder _separationFolder;
        private readonly Logger _logger = Logger.GetAssemblyLogger<ExecutionStepKTTSeparation>();

        public ExecutionStepKTTSeparation(IActivityExecution activityExecution, KTTExecutionConfig config, ReportingSession reportingSession)
            : base(activityExecution, config, reportingSession)
        {
        }
        //--------------------------------------------------------------------------------------------
        public override bool BeginExecution()
        {
            bool result;
            using (new PerformanceExecutor("SeparationCommon.BeginExecution"))
            {
               result = Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionSteps.SeparationCommon.BeginExecution(ReportingSession, CreateDocumentExecution, GetType().Name, this._logger, this, out _separationFolder);
            }

            return result;
        }
        //--------------------------------------------------------------------------------------------
        public override void EndExecution(bool stepSucceeded)
        {
            using (new PerformanceExecutor("SeparationCommon.EndExecution"))
            {
                Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionSteps.SeparationCommon.EndExecution(stepSucceeded, GetType().Name, this._logger, this, _separationFolder);
            }

            // Runs after SeparationCommon.EndExecution returns, so the reported time includes the
            // end work; if that call throws, this line is not reached.
            this.ReportStepExecutionTime();
        }
        //--------------------------------------------------------------------------------------------
        private KTTSeparationDocumentExecution CreateDocumentExecution(IDocument document)
        {
            var documentExecution = new KTTSeparationDocumentExecution(this, base.Configuration.TransformationProject, base.Configuration.DSKB, document, this.ParentTransformationTask.CaptureProjectServiceManager, this.ParentActivity.JobActivity.DueDate, this.ParentActivity.JobActivity.Priority, this.ParentActivity.Repository);
           
            // Ties each document's DocumentProcessed event to this step's OnDocumentProcessed;
            // without it this step's handler is not called for that document.
            documentExecution.DocumentProcessed += this.OnDocumentProcessed;
            return documentExecution;
        }
    }
}

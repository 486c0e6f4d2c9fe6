/*
 * Runs a separation step driven by a SeparationProfile, in the same shape as the KTT separation
 * step. SeparationCommon does the begin and end work, and this class supplies a factory that
 * builds one CSPPSeparationDocumentExecution per document. The constructor captures the profile,
 * the service manager and the classification group id and version. CreateDocumentExecution passes
 * these unchanged to each document execution, together with the job's due date and priority.
 * BeginExecution fills the folder field that EndExecution needs, and EndExecution throws if that
 * field is still null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Agility.Sdk.Model.Capture.Separation;

using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Core.Projects;

using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionDocument;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionSteps;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;
using Galtarix.CEBPM.CPUServer.Core.Reporting;

using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionSteps
{
    public class ExecutionStepCSSeparation : ExecutionStep
    {
        private readonly SeparationProfile _separationProfile;
        private readonly ICaptureProjectServiceManager _manager;
        /// <summary>
        /// Unlike the profile and manager, this is not checked for null in the constructor; it is
        /// passed on to each document execution as given.
        /// </summary>
        private readonly String _classificationGroupId;
        private readonly Double _classificationGroupVersion;
        private IFolder _folder;
        private readonly Logger _logger = Logger.GetAssemblyLogger<ExecutionStepKTTSeparation>();        
        //--------------------------------------------------------------------------------------------
        public ExecutionStepCSSeparation(IActivityExecution activityExecution, SeparationProfile separationProfile, ICaptureProjectServiceManager manager, String classificationGroupId, Double classificationGroupVersion, ReportingSession reportingSession)
            : base(activityExecution, reportingSession)
        {
            // The profile and manager are required up front because every document execution
            // created later receives them.
            if (separationProfile == null) throw new ArgumentNullException("separationProfile");
            if (manager == null) throw new ArgumentNullException("manager");

            // Stored in the ParentActivity property declared in this class, which
            // CreateDocumentExecution reads for the job's due date and priority.
            ParentActivity = activityExecution; 

            _separationProfile = separationProfile;
            _manager = manager;
            _classificationGroupId = classificationGroupId;
            _classificationGroupVersion = classificationGroupVersion;
        }

        public SeparationProfile SeparationProfile {get { return _separationProfile; }}
        IActivityExecution ParentActivity { get; set; }
        
        //--------------------------------------------------------------------------------------------
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Ok here")]
        public override bool BeginExecution()
        {
            // we set the separation folder and the separation folder cache because it is used by all documents
            // but setting is done only once in function beginExecution
            return SeparationCommon.BeginExecution(ReportingSession, CreateDocumentExecution, GetType().Name, _logger, this, out _folder);
        }
        //--------------------------------------------------------------------------------------------
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Ok here")]
        public override void EndExecution(bool stepSucceeded)
        {
            // Enforces the call order: _folder is set only through BeginExecution's out parameter,
            // so null here means BeginExecution has not run or did not set it.
            if (_folder == null)
                throw new InvalidOperationException("Cannot call EndExecution without first calling BeginExecution");

            SeparationCommon.EndExecution(stepSucceeded, GetType().Name, _logger, this, _folder);
        }
        //--------------------------------------------------------------------------------------------
        private CSPPSeparationDocumentExecution CreateDocumentExecution(IDocument document)
        {
            var documentExecution = new CSPPSeparationDocumentExecution(this, SeparationProfile, _manager, _classificationGroupId, _classificationGroupVersion, document, this.ParentActivity.JobActivity.DueDate, this.ParentActivity.JobActivity.Priority);
           
            // Lets this step's OnDocumentProcessed run when the document execution raises
            // DocumentProcessed.
            documentExecution.DocumentProcessed += this.OnDocumentProcessed;
            return documentExecution;
        }
    }
}

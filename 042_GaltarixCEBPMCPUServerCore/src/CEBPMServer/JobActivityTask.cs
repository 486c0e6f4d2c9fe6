/*
 * Wraps one job activity as a task the server can schedule. The constructor reads the input
 * variables once: it copies every value into Values and picks the folder or document to work on.
 * The other properties read through to the wrapped activity on each call. Complete and
 * CompletePartial send the finished state back through the activity service of the given factory.
 */
using System;
using System.Collections.Specialized;
using System.Globalization;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Variables;
using Galtarix.CEBPM.CPUServer.Core.Model;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;
using CoreActivityType = DalsaTix.Core.Model.Enumerations.ActivityType;
using CoreVariableType = DalsaTix.Core.Model.Enumerations.VariableType;
using Logger = Galtarix.CEBPM.CPUServer.Common.Diagnostics.Logger;

namespace Galtarix.CEBPM.CPUServer.Core.CEBPMServer
{
    /// <summary>
    /// A job activity the server took from the workflow server, as a task: it works on the folder
    /// (or else the document) its input variables name, with the activity's settings, and is
    /// completed on the workflow server when done. An activity of no job is work asked for
    /// directly: it runs as a generic task.
    /// </summary>
    public class JobActivityTask : ITask
    {
        private readonly JobActivity _jobActivity;
        private readonly NameValueCollection _values = new NameValueCollection();

        public JobActivityTask(JobActivity jobActivity)
        {
            if (jobActivity == null) throw new ArgumentNullException("jobActivity");

            _jobActivity = jobActivity;
            // This reads JobId, NodeId and EmbeddedProcessCount, which all read _jobActivity, so
            // it must follow the assignment above. A null or empty job id gives the shared generic
            // identity, so all such tasks have the same node identity.
            NodeIdentity = string.IsNullOrEmpty(JobId) ? ResourceServer.GenericTask.GenericNodeIdentity : new NodeIdentity(JobId, NodeId, EmbeddedProcessCount);

            // Folder is the default, and it stays Folder with a null DataObjectId when no folder
            // or document variable is found.
            DataObjectType = DataObjectType.Folder;
            string documentId = null;
            JobVariableCollection inputVariables = jobActivity.InputOutputVariables == null ? null : jobActivity.InputOutputVariables.InputVariables;
            if (inputVariables != null)
            {
                foreach (JobVariable variable in inputVariables)
                {
                    // The invariant culture makes numbers and dates read the same on any server
                    // culture. A null value becomes an empty string, not null, so an empty first
                    // folder variable still claims DataObjectId and later folder variables are
                    // skipped.
                    string value = Convert.ToString(variable.Value, CultureInfo.InvariantCulture);
                    // The indexer replaces rather than adds, so for a repeated variable id the
                    // last value wins.
                    _values[variable.Id] = value;

                    CoreVariableType type = variable.VariableType.ConvertToCoreModel();
                    // Only the first folder variable counts; later ones only land in Values.
                    if (type == CoreVariableType.Folder && DataObjectId == null)
                    {
                        DataObjectId = value;
                    }
                    else if (type == CoreVariableType.Document && documentId == null)
                    {
                        documentId = value;
                    }
                }
            }

            // A document is used only when no folder was found. For example, inputs Document "D1"
            // then Folder "F1" give Folder "F1"; Document "D1" alone gives Document "D1".
            if (DataObjectId == null && documentId != null)
            {
                DataObjectType = DataObjectType.Document;
                DataObjectId = documentId;
            }
        }

        public string JobId
        {
            get { return _jobActivity.Identity.JobId; }
        }

        public string Name
        {
            get { return _jobActivity.Identity.ActivityName; }
        }

        public bool CanCompletePartial
        {
            get { return _jobActivity.IsPartialCompletionEnabled(); }
        }

        public NameValueCollection Values
        {
            get { return _values; }
        }

        public DataObjectType DataObjectType { get; private set; }

        public string DataObjectId { get; private set; }

        public DateTime DueDate
        {
            get { return _jobActivity.DueDate; }
        }

        public short Priority
        {
            get { return _jobActivity.Priority; }
        }

        public TaskType TaskType
        {
            get
            {
                // Any activity type not listed here, including ones added later to the core
                // enumeration, maps to Composite.
                switch (_jobActivity.ActivityType.ConvertToCoreModel())
                {
                    case CoreActivityType.SeparationClassificationCaptureActivity:
                        return TaskType.SeparationAndClassification;
                    case CoreActivityType.ExtractionCaptureActivity:
                        return TaskType.Extraction;
                    case CoreActivityType.PDFGenerationActivity:
                        return TaskType.PdfGeneration;
                    case CoreActivityType.ImageProcessingCaptureActivity:
                        return TaskType.ImageProcessing;
                    default:
                        return TaskType.Composite;
                }
            }
        }

        /// <summary>
        /// The job activity itself.
        /// </summary>
        public object Tag
        {
            get { return _jobActivity; }
        }

        public short EmbeddedProcessCount
        {
            get { return _jobActivity.Identity.EmbeddedProcessCount; }
        }

        public short NodeId
        {
            get { return _jobActivity.Identity.NodeId; }
        }

        public NodeIdentity NodeIdentity { get; private set; }

        /// <summary>
        /// An activity carries one settings document, which holds the settings of every kind of
        /// work it does.
        /// </summary>
        public string GetData(TaskType taskType)
        {
            // The task type is ignored: every kind of work gets the same XML.
            return _jobActivity.SettingsXml;
        }

        public void Complete(IServerApiFactory apiFactory, TenantInformation tenant, Logger logger)
        {
            // The output is empty, since the work's results are not carried in it.
            apiFactory.ActivityService.CompleteActivity(tenant, _jobActivity.Identity, new JobActivityOutput());
            logger.LogVerbose("Activity {0} in job {1} completed", Name, JobId);
        }

        /// <summary>
        /// Completes the activity for one document; the output's log data names the document.
        /// </summary>
        public void CompletePartial(IServerApiFactory apiFactory, TenantInformation tenant, Logger logger, string documentId)
        {
            var output = new JobActivityOutput
            {
                LoggingData = string.Format(CultureInfo.InvariantCulture, "Document {0} completed", documentId)
            };
            apiFactory.ActivityService.PartiallyCompleteActivity(tenant, _jobActivity.Identity, output);
            logger.LogVerbose("Activity {0} in job {1} partially completed for document {2}", Name, JobId, documentId);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Activity {0} in job {1}", Name, JobId);
        }
    }
}

/*
 * Holds one live activity to process, together with the resource that created it, the WorkerTask
 * and optional digital assistant rule data, all as data-contract members without logic.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Worker.ThreadPools
{
    /// <summary>
    /// Provides a job entry to the job worker thread pool manager
    /// </summary>
    [DataContract]
    public class ProcessActivityInfo
    {
        #region Fields
        private LiveActivity liveActivity;
        private ResourceIdentity creator;
        private WorkerTask workerTask;
        private DigitalAssistantRuleData digitalAssistantRuleData;
        #endregion Fields

        #region Constructors
        
        /// <summary>
        /// Creates empty LiveActivity and ResourceIdentity objects, so both are non-null after
        /// construction. WorkerTask and DigitalAssistantRuleData stay null.
        /// </summary>
        public ProcessActivityInfo()
        {
            liveActivity = new LiveActivity();
            creator = new ResourceIdentity();
        }
        #endregion Constructors

        #region Properties

        [DataMember]
        public ResourceIdentity Creator
        {
            get
            {
                return creator;
            }
            set
            {
                creator = value;
            }
        }

        [DataMember]
        public LiveActivity LiveActivity
        {
            get
            {
                return liveActivity;
            }
            set
            {
                liveActivity = value;
            }
        }

        [DataMember]
        public WorkerTask WorkerTask
        {
            get
            {
                return workerTask;
            }
            set
            {
                workerTask = value;
            }
        }

        /// <summary>
        /// Gets or sets the DigitalAssistantRuleData
        /// </summary>
        [DataMember]
        public DigitalAssistantRuleData DigitalAssistantRuleData
        {
            // Null unless a caller sets it; nothing in this type requires a value.
            get { return digitalAssistantRuleData; }
            set { digitalAssistantRuleData = value; }
        }
        #endregion

    }
}

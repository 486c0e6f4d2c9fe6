using System.Collections.Generic;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Forms;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Integration.GenerativeAI;

namespace DalsaTix.Core.Model.QuickApps
{
    /// <summary>
    /// This class contains the definition of quick app association.
    /// </summary>
    [DataContract()]
    public class QuickAppAssociations
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public QuickAppAssociations()
        {
            // Shares Initialize with the deserialization hook so both paths give the same
            // defaults.
            this.Initialize();
        }

        /// <summary>
        /// WorkType to be assigned to Work and Job Queue.
        /// </summary>
        [DataMember()]
        public WorkQueueDefinitionIdentity WorkType { get; set; }

        /// <summary>
        /// Query to be used to retrieve Work Queue.
        /// </summary>
        [DataMember()]
        public QueryIdentity WorkQueueQuery { get; set; }

        /// <summary>
        /// Query to be used to retrieve Job Queue.
        /// </summary>
        [DataMember()]
        public QueryIdentity JobQuery { get; set; }


        /// <summary>
        /// Workflow to handles the Task
        /// </summary>
        [DataMember()]
        public ProcessIdentity ProcessIdentity { get; set; }

        /// <summary>
        /// Form to handle starting new task
        /// </summary>
        [DataMember()]
        public FormIdentity CreateNewJobFormIdentity { get; set; }

        /// <summary>
        /// Form to handle showing process history for a task
        /// </summary>
        [DataMember()]
        public FormIdentity LandingPageFormIdentity { get; set; }

        /// <summary>
        /// Agent provider to be associated with Quick App
        /// </summary>
        [DataMember()]
        public AIProviderIdentity AIAgentProvider { get; set; }

        /// <summary>
        /// Application name
        /// </summary>
        [DataMember()]
        public string ApplicationName { get; set; }

        /// <summary>
        /// Flag indicates whether to quick app has stages or not
        /// </summary>
        [DataMember()]
        public bool HasStates { get; set; }

        /// <summary>
        /// Category Id
        /// </summary>
        [DataMember()]
        public string CategoryId { get; set; }

        
        /// <summary>
        /// The design settings for this Quick App.
        /// </summary>
        [DataMember()]
        public QuickAppDesignSettings QuickAppDesignSettings { get; set; }

        /// <summary>
        /// Describes the form to be used to take activity
        /// </summary>
        [DataMember()]
        public FormIdentityCollection TakeActivityForms { get; set; }

        /// <summary>
        /// Describes the nodes defined for each Quick App
        /// </summary>
        [DataMember()]
        public ActivityNodeCollection Nodes { get; set; }

        /// <summary>
        /// Describes the document group identities defined for each Quick App
        /// </summary>
        [DataMember()]
        public DocumentGroupIdentityCollection DocumentGroups { get; set; }

        /// <summary>
        /// Describes the classification group identity for each quickapp
        /// </summary> 
        [DataMember()]
        public ClassificationGroupIdentity ClassificationGroupIdentity { get; set; }

        /// <summary>
        /// QuickAppType 
        /// </summary>
        [DataMember()]
        public QuickAppType QuickAppType { get; set; }

        /// <summary>
        /// Initializes element members with default values
        /// </summary>
        private void Initialize()
        {
            // All identity and settings references start null, so an unset association is null
            // rather than an empty identity, and callers have to test each one.
            this.WorkType = null;
            this.WorkQueueQuery = null;
            this.JobQuery = null;
            this.ProcessIdentity = null;
            this.CreateNewJobFormIdentity = null;
            this.LandingPageFormIdentity = null;
            this.AIAgentProvider = null;
            // ApplicationName and CategoryId are null, not empty, when not supplied.
            this.ApplicationName = null;
            this.HasStates = false;
            this.CategoryId = null;
            // QuickAppDesignSettings starts null here, whereas QuickApp and
            // QuickAppWithSupportingData create an empty instance.
            this.QuickAppDesignSettings = null;
            // Only the three collections are created, so forms, nodes and document groups can be
            // added without a null check.
            this.TakeActivityForms = new FormIdentityCollection();
            this.Nodes = new ActivityNodeCollection();
            this.DocumentGroups = new DocumentGroupIdentityCollection();
            this.ClassificationGroupIdentity = null;
            // A payload that omits the type is read as QuickWorkflow.
            this.QuickAppType = QuickAppType.QuickWorkflow;
        }

        /// <summary>
        /// Initializes object after deserializing, because members are only assigned if a 
        /// value has been transmitted.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            // The constructor is not run on deserialization. Without this hook, collections
            // omitted from the payload would stay null.
            this.Initialize();
        }
    }
}

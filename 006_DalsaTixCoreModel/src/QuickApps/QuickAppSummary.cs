using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.QuickApps
{
    /// <summary>
    ///  This class holds the information regarding the Quick app summary.
    /// </summary>
    [DataContract]
    public class QuickAppSummary
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        public QuickAppSummary()
        {
            this.Initialize();
        }

        /// <summary>
        /// Quick App Id
        /// </summary>
        [DataMember]
        public QuickAppIdentity Id { get; set; }

        /// <summary>
        /// Quick app description.
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// User name of logged in user.
        /// </summary>
        [DataMember]
        public ResourceIdentity LastModifiedBy { get; set; }

        /// <summary>
        /// Last Modified of Quick App
        /// </summary>
        [DataMember]
        public DateTime LastModified { get; set; }

        /// <summary>
        /// CNJ form holds information about Job's and Task's metadata
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "ok")]
        public FormIdentity CNJForm { get; set; }

        /// <summary>
        /// Locked by 
        /// </summary>
        [DataMember]
        public ResourceIdentity LockedBy { get; set; }

        /// <summary>
        /// CNJ form link holds information about Job's and Task's metadata
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "ok")]
        public string CNJFormLink { get; set; }

        /// <summary>
        /// Link to the Workflow to handles the Task
        /// </summary>
        [DataMember]
        public ProcessIdentity ProcessIdentity { get; set; }

        /// <summary>
        /// WorkQueue Query Id associated with the Quick app
        /// </summary>
        [DataMember]
        public string WorkQueueQueryId { get; set; }

        /// <summary>
        /// Job Query Id associated with the Quick app
        /// </summary>
        [DataMember]
        public string JobQueryId { get; set; }

        /// <summary>
        /// Landing page form associated with the Quick app
        /// </summary>
        [DataMember]
        public FormIdentity LandingPage { get; set; }

        /// <summary>
        /// AI Agent Provider associated with the Quick App.
        /// </summary>
        [DataMember()]
        public AIProviderIdentity AIAgentProvider { get; set; }

        /// <summary>
        /// Link to the Landing page form (if any) associated with the Quick app
        /// </summary>
        [DataMember]
        public string LandingPageLink { get; set; }

        /// <summary>
        /// Work Queue Identity
        /// </summary>
        [DataMember]
        public WorkQueueDefinitionIdentity WorkQueueDefinitionIdentity { get; set; }

        /// <summary>
        /// Package Id of the QuickApp.
        /// </summary>
        [DataMember]
        public string PackageId { get; set; }

        /// <summary>
        /// Image asset identity to be used for a Quick app item.
        /// </summary>
        [DataMember()]
        public AssetIdentity Image { get; set; }

        /// <summary>
        /// Resource permission type for Lock and Unlock.
        /// </summary>
        [DataMember()]
        public PermissionType ResourcePermissionType { get; set; }

        /// <summary>
        /// Quick App type.
        /// </summary>
        [DataMember()]
        public QuickAppType AppType { get; set; }

        /// <summary>
        /// Category the Quick app belongs to.
        /// </summary>
        [DataMember()]
        public CategoryIdentity Category { get; set; }

        /// <summary>
        /// Initializes element members with default values
        /// </summary>
        private void Initialize()
        {
            // Most references start as empty instances. WorkQueueQueryId, JobQueryId, LandingPage
            // and AIAgentProvider start null, so those need a null check while the rest do not.
            this.Id = new QuickAppIdentity();
            this.Description = String.Empty;
            // LastModifiedBy is an empty instance here, whereas QuickApp starts it as null.
            this.LastModifiedBy = new ResourceIdentity();
            // Local construction time, replaced when the payload carries LastModified.
            this.LastModified = DateTime.Now;
            // CNJForm is created empty while LandingPage stays null. An empty CNJFormLink or
            // LandingPageLink is the unset state for the links.
            this.CNJForm = new FormIdentity();
            this.LockedBy = new ResourceIdentity();
            this.CNJFormLink = String.Empty;
            this.ProcessIdentity = new ProcessIdentity();
            // Null here but String.Empty in QuickApp, so comparisons between the two have to allow
            // for both forms of unset.
            this.WorkQueueQueryId = null;
            this.JobQueryId = null;
            this.WorkQueueDefinitionIdentity = new WorkQueueDefinitionIdentity();
            this.LandingPage = null;
            this.AIAgentProvider = null;
            this.LandingPageLink = String.Empty;
            this.PackageId = String.Empty;
            this.Image = new AssetIdentity();
            // ResourcePermissionType is not set and keeps the enum's zero value. The nested Id
            // keeps its own AppType, which QuickAppIdentity leaves at the enum's zero value, so it
            // can differ from the QuickWorkflow set here.
            this.AppType = QuickAppType.QuickWorkflow;
            this.Category = new CategoryIdentity();
        }

        /// <summary>
        /// Initializes object after deserializing, because members are only assigned if a 
        /// value has been transmitted.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            // Runs before members are read, so omitted members get the defaults above rather than
            // null or zero.
            this.Initialize();
        }
    }
}

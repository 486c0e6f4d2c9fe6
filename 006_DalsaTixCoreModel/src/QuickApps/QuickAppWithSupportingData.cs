using System;
using System.Linq;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.QuickApps
{
    /// <summary>
    ///  This class holds the information regarding the Quick app.
    /// </summary>
    [DataContract()]
    public class QuickAppWithSupportingData
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        public QuickAppWithSupportingData()
        {
            this.Initialize();
        }

        /// <summary>
        /// Id of Quick app.
        /// </summary>
        [DataMember()]
        public string Id { get; set; }

        /// <summary>
        /// Name of Quick app.
        /// </summary>
        [DataMember()]
        public string Name { get; set; }

        /// <summary>
        /// Version of Quick app.
        /// </summary>
        [DataMember()]
        public double Version { get; set; }

        /// <summary>
        /// Description of Quick app.
        /// </summary>
        [DataMember()]
        public string Description { get; set; }

        /// <summary>
        /// Associated process
        /// </summary>
        [DataMember()]
        public ProcessWithData AssociatedProcess { get; set; }

        ///<summary>
        /// Design Settings
        ///</summary>
        [DataMember()]
        public QuickAppDesignSettings DesignSettings { get; set; }

        /// <summary>
        /// Category the Quick app belongs to.
        /// </summary>
        [DataMember()]
        public CategoryIdentity CategoryIdentity { get; set; }

        /// <summary>
        /// Process Id of the Quick app.
        /// </summary>
        [DataMember()]
        public ProcessIdentity ProcessIdentity { get; set; }

        /// <summary>
        /// WorkQueue Query Id associated with the Quick app
        /// </summary>
        [DataMember()]
        public string WorkQueueQueryId { get; set; }

        /// <summary>
        /// Job Query Id associated with the Quick app
        /// </summary>
        [DataMember()]
        public string JobQueryId { get; set; }

        /// <summary>
        /// Landing page Id associated with the Quick app
        /// </summary>
        [DataMember()]
        public string LandingPageId { get; set; }

        /// <summary>
        /// User name of logged in user.
        /// </summary>
        [DataMember()]
        public ResourceIdentity LastModifiedBy { get; set; }

        /// <summary>
        /// Last Modified of Quick App
        /// </summary>
        [DataMember()]
        public DateTime LastModified { get; set; }

        /// <summary>
        /// Locked by 
        /// </summary>
        [DataMember()]
        public ResourceIdentity LockedBy { get; set; }

        /// <summary>
        /// Package Id of the QuickApp.
        /// </summary>
        [DataMember()]
        public string PackageId { get; set; }

        /// <summary>
        /// Resource permission type for Lock and Unlock.
        /// </summary>
        [DataMember()]
        public PermissionType ResourcePermissionType { get; set; }

        /// <summary>
        /// AI Agent Provider associated with the Quick App.
        /// </summary>
        [DataMember()]
        public AIProviderIdentity AIAgentProvider { get; set; }

        /// <summary>
        /// Initializes element members with default values
        /// </summary>
        private void Initialize()
        {
            // ProcessIdentity and ResourcePermissionType are not set here, so they start null and
            // at the enum's zero value.
            this.Id = String.Empty;
            this.Name = String.Empty;
            this.Version = 0.0;
            this.Description = String.Empty;
            // AssociatedProcess is a ProcessWithData, not a Process, so CopyFromQuickApp cannot
            // take QuickApp's value directly.
            this.AssociatedProcess = new ProcessWithData();
            this.DesignSettings = new QuickAppDesignSettings();
            this.CategoryIdentity = new CategoryIdentity();
            // The three id strings start empty, not null, matching QuickApp.
            this.WorkQueueQueryId = String.Empty;
            this.JobQueryId = String.Empty;
            this.LandingPageId = String.Empty;
            this.LastModifiedBy = null;
            // Local construction time, overwritten by CopyFromQuickApp or by a transmitted value.
            this.LastModified = DateTime.Now;
            this.LockedBy = new ResourceIdentity();
            this.PackageId = String.Empty;
            this.AIAgentProvider = null;
        }

        /// <summary>
        /// Increments the version with next major or minor version
        /// </summary>
        /// <param name="nextMajorVersion">Flag indicates whether to get next major version or not</param>
        public void IncrementVersion(bool nextMajorVersion)
        {
            // Same arithmetic as QuickApp.IncrementVersion. The major step drops the minor part,
            // so 2.37 becomes 3.
            if (nextMajorVersion)
            {
                // Get the next major version.
                this.Version = Math.Floor(this.Version) + 1;

                return;
            }

            // Get the next minor version.
            this.Version = this.Version + 0.01;
            // Rounding to two places strips the binary error left by adding 0.01, so 1.10 steps to
            // 1.11. A step from 1.99 gives 2.0.
            this.Version = Math.Round(this.Version, 2);
        }

        /// <summary>
        /// Copy the quick app properties from agility quick app object
        /// </summary>
        /// <param name="quickApp">Quick App object</param>
        public void CopyFromQuickApp(QuickApp quickApp)
        {
            // A null source is ignored without error and leaves this object unchanged.
            if (quickApp != null)
            {
                // QuickApp's AssociatedProcess, AssociatedItems, ExpectedSolutionDuration and
                // AppType are not carried over. AssociatedProcess keeps its current value.
                this.CategoryIdentity = quickApp.CategoryIdentity;
                this.Description = quickApp.Description;
                // Reference members are assigned, not cloned. This object and quickApp then share
                // DesignSettings, LastModifiedBy and LockedBy, so a change through one shows in
                // the other.
                this.DesignSettings = quickApp.DesignSettings;
                this.Id = quickApp.Id;
                this.Name = quickApp.Name;
                this.Version = quickApp.Version;
                this.JobQueryId = quickApp.JobQueryId;
                this.LandingPageId = quickApp.LandingPageId;
                this.LastModified = quickApp.LastModified;
                this.LastModifiedBy = quickApp.LastModifiedBy;
                this.LockedBy = quickApp.LockedBy;
                this.ProcessIdentity = quickApp.ProcessIdentity;
                this.WorkQueueQueryId = quickApp.WorkQueueQueryId;
                this.PackageId = quickApp.PackageId;
                this.ResourcePermissionType = quickApp.ResourcePermissionType;
                this.AIAgentProvider = quickApp.AIAgentProvider;
            }
        }

        /// <summary>
        /// Initializes object after deserializing, because members are only assigned if a 
        /// value has been transmitted.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            // Restores the defaults above before members are read, since the constructor is not
            // run on deserialization.
            this.Initialize();
        }
    }
}

using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Processes;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.QuickApps
{
    /// <summary>
    ///  This class holds the information regarding the Quick app.
    /// </summary>
    [DataContract()]
    public class QuickApp
    {
        /// <summary>
        /// Backing store for ExpectedSolutionDuration. Initialize does not touch it, so it is zero
        /// on a new or deserialized object unless set.
        /// </summary>
        private TimeSpan expectedDuration;

        /// <summary>
        /// The constructor.
        /// </summary>
        public QuickApp()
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
        public Process AssociatedProcess { get; set; }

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
        /// AI Agent Provider associated with the Quick App.
        /// </summary>
        [DataMember()]
        public AIProviderIdentity AIAgentProvider { get; set; }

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
        /// Estimated time required to process the capture job.
        /// </summary>
        [XmlElement("ExpectedSolutionDuration")]
        public long ExpectedSolutionDuration 
        { 
            // This property has no DataMember attribute, so the data contract does not exchange
            // it; the XmlElement name applies only under XmlSerializer. The value is in ticks of
            // 100 ns, e.g. 36,000,000,000 is one hour.
            get 
            {
                return this.expectedDuration.Ticks; 
            } 
            set 
            {
                // Any long is accepted, including negative tick counts, which give a negative
                // duration.
                this.expectedDuration = new TimeSpan(value);
            }
        }

        /// <summary>
        /// Process associated items of the Quick app.
        /// </summary>
        [DataMember()]
        public AllowedProcessCollection AssociatedItems { get; set; }

        /// <summary>
        /// Quick App type.
        /// </summary>
        [DataMember()]
        public QuickAppType AppType { get; set; }

        /// <summary>
        /// Resource permission type for Lock and Unlock.
        /// </summary>
        [DataMember()]
        public PermissionType ResourcePermissionType { get; set; }

        /// <summary>
        /// Initializes element members with default values
        /// </summary>
        private void Initialize()
        {
            // ProcessIdentity and ResourcePermissionType are not set here, so they stay null and
            // at the enum's zero value, while AssociatedProcess is created.
            this.Id = String.Empty;
            this.Name = String.Empty;
            this.Version = 0.0;
            this.Description = String.Empty;
            this.AssociatedProcess = new Process();
            this.DesignSettings = new QuickAppDesignSettings();
            this.CategoryIdentity = new CategoryIdentity();
            this.WorkQueueQueryId = String.Empty;
            this.JobQueryId = String.Empty;
            this.LandingPageId = String.Empty;
            // AIAgentProvider and LastModifiedBy start null, unlike most references here, so
            // callers have to handle null for these two.
            this.AIAgentProvider = null;
            this.LastModifiedBy = null;
            // Local time of construction. A transmitted LastModified replaces it.
            this.LastModified = DateTime.Now;
            this.LockedBy = new ResourceIdentity();
            this.AssociatedItems = new AllowedProcessCollection();
            this.PackageId = String.Empty;
            this.AppType = QuickAppType.QuickWorkflow;
        }

        /// <summary>
        /// Increments the version with next major or minor version
        /// </summary>
        /// <param name="nextMajorVersion">Flag indicates whether to get next major version or not</param>
        public void IncrementVersion(bool nextMajorVersion)
        {
            // The major step drops the minor part: 2.37 becomes 3, and 3.0 becomes 4.
            if (nextMajorVersion)
            {
                // Get the next major version.
                this.Version = Math.Floor(this.Version) + 1;

                return;
            }

            // Get the next minor version.
            this.Version = this.Version + 0.01;
            // Adding 0.01 to a double can leave a value a tiny amount off the intended hundredth;
            // rounding to two places stores 1.10 + 0.01 as 1.11. Minor steps carry over, so 1.99
            // becomes 2.0.
            this.Version = Math.Round(this.Version, 2);
        }

        /// <summary>
        /// Initializes object after deserializing, because members are only assigned if a 
        /// value has been transmitted.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            // Resets defaults before members are read. Nested objects created here are replaced by
            // any transmitted ones.
            this.Initialize();
        }
    }
}

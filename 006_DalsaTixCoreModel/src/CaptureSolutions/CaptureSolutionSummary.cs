namespace DalsaTix.Core.Model.CaptureSolutions
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    using Assets;
    using Capture;
    using Categories;
    using Enumerations;
    using Forms;
    using Processes;
    using Resources;

    /// <summary>
    /// This provides CaptureSolutionSummary data contract.
    /// </summary>
    [DataContract]
    public class CaptureSolutionSummary
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureSolutionSummary"/> class.
        /// </summary>
        public CaptureSolutionSummary()
        {
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        [DataMember]
        public CaptureSolutionIdentity Id
        {
            // A composite identity carrying id, name and version, not a plain string as on
            // CaptureSolution.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Description.
        /// </summary>
        [DataMember]
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the LastModifiedBy.
        /// </summary>
        [DataMember]
        public ResourceIdentity LastModifiedBy
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the LastModified.
        /// </summary>
        [DataMember]
        public DateTime LastModified
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets ScanCNJ form FormIdentity.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "ok")]
        public FormIdentity ScanCNJForm
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the LockedBy.
        /// </summary>
        [DataMember]
        public ResourceIdentity LockedBy
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets ScanCNJ form link.
        /// </summary>
        [DataMember]        
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "ok")]
        public string ScanCNJFormLink
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets ProcessIdentity.
        /// </summary>
        [DataMember]
        public ProcessIdentity ProcessIdentity
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets ClassificationGroupIdentity.
        /// </summary>
        [DataMember]
        public ClassificationGroupIdentity ClassificationGroupIdentity
        {
            get;
            set;
        }

        /// <summary>
        /// Not set in Initialize, so it holds the enum's zero value unless assigned or read from
        /// the payload.
        /// </summary>
        [DataMember]
        public PermissionType ResourcePermissionType
        {
            get;
            set;
        }

        [DataMember]
        public string PackageId
        {
            get;
            set;
        }

        /// <summary>
        /// Serialized under the name Category, while CaptureSolution carries its CategoryIdentity
        /// under the name CategoryIdentity.
        /// </summary>
        [DataMember]
        public CategoryIdentity Category
        {
            get;
            set;

        }

        [DataMember]
        public AssetIdentity Image
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes the class.
        /// </summary>
        private void Initialize()
        {
            // Unlike CaptureSolution, LastModifiedBy starts as an empty ResourceIdentity rather
            // than null. Every reference member here is therefore non-null by default.
            this.Id = new CaptureSolutionIdentity();
            this.Description = string.Empty;
            this.LastModifiedBy = new ResourceIdentity();
            // Uses local time. A payload without LastModified yields the moment of
            // deserialization.
            this.LastModified = DateTime.Now;
            this.ScanCNJForm = new FormIdentity();
            this.LockedBy = new ResourceIdentity();
            this.ScanCNJFormLink = string.Empty;
            this.ProcessIdentity = new Processes.ProcessIdentity();
            this.ClassificationGroupIdentity = new ClassificationGroupIdentity();
            this.PackageId = string.Empty;
            this.Category = new CategoryIdentity();
            this.Image = new AssetIdentity();
        }

        /// <summary>
        /// OnDeserializing method.
        /// </summary>
        /// <param name="context">StreamingContext context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Runs because DataContractSerializer does not call the constructor. Members absent
            // from the payload keep the defaults set above.
            this.Initialize();
        }
    }
}

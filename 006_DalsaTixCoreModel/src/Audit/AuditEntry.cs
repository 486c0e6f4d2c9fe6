using System;
using System.Runtime.Serialization;
using DalsaTix.Common.Audit;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Audit
{
    /// <summary>
    /// Data contract for one audit log record. The resource, target resource and target process are
    /// always non-null after construction and deserialization, so the flattened Id and Name
    /// properties can be read or written without null checks.
    /// </summary>
    [DataContract]
    public class AuditEntry
    {
        /// <summary>
        /// These initializers run only through the constructors; DataContractSerializer skips them,
        /// which is why OnDeserializing calls Initialize.
        /// </summary>
        private AuditEntryType auditType = AuditEntryType.None;
        private ResourceIdentity resource = new ResourceIdentity();
        private ResourceIdentity targetResource = new ResourceIdentity();
        private ProcessIdentity targetProcess = new ProcessIdentity();

        public AuditEntry(AuditEntryType auditType, ResourceIdentity resource)
        {
            Initialize();
            this.AuditType = auditType;
            Resource = resource;
        }

        public AuditEntry()
        {
            Initialize();
        }

        #region Public Properties

        /// <summary>
        /// Recreated on read if a caller assigns null, so TargetProcessId never dereferences null.
        /// </summary>
        [DataMember]
        public ProcessIdentity TargetProcess
        {
            get
            {
                if (targetProcess == null)
                {
                    targetProcess = new ProcessIdentity();
                }
                return targetProcess;
            }
            set { targetProcess = value; }
        }

        /// <summary>
        /// Recreated on read if a caller assigns null, so TargetResourceId never dereferences null.
        /// </summary>
        [DataMember]
        public ResourceIdentity TargetResource
        {
            get
            {
                if (targetResource == null)
                {
                    targetResource = new ResourceIdentity();
                }
                return targetResource;
            }
            set { targetResource = value; }
        }

        /// <summary>
        /// Property to get/set the audit type
        /// </summary>
        [DataMember]
        public AuditEntryType AuditType
        {
            get { return auditType; }
            set { auditType = value; }
        }

        /// <summary>
        /// Property to get/set the AuditEntry resource
        /// </summary>
        [DataMember]
        public ResourceIdentity Resource
        {
            // Unlike the target properties, a null value is replaced in the setter, so
            // ResourceId and ResourceName can read the field without null checks.
            get
            {
                return resource;
            }
            set { resource = value ?? new ResourceIdentity(); }
        }

        /// <summary>
        /// Property to get/set the AuditEntry resourceId
        /// </summary>
        [DataMember]
        public string ResourceId
        {
            get
            {
                // Shares the Resource object, so serializing both Resource and ResourceId carries
                // the id twice; whichever member is set later during deserialization wins.
                return resource.Id;
            }
            set { resource.Id = value; }
        }

        /// <summary>
        /// Property to get/set the AuditEntry resourceName
        /// </summary>
        [DataMember]
        public string ResourceName
        {
            get
            {
                return resource.Name;
            }
            set { resource.Name = value; }
        }

        /// <summary>
        /// Property to get/set the targetResourceId for Authentication related audit entries
        /// </summary>
        [DataMember]
        public string TargetResourceId
        {
            // Goes through the property, not the field, so a null target resource is replaced
            // before the Id is touched.
            get { return TargetResource.Id; }
            set { TargetResource.Id = value; }
        }

        /// <summary>
        /// Property to get/set the targetProcessId for Authentication related audit entries
        /// </summary>
        [DataMember]
        public string TargetProcessId
        {
            get { return TargetProcess.Id; }
            set { TargetProcess.Id = value; }
        }

        /// <summary>
        /// Property to get/set the AuditEntry recordedAt
        /// </summary>
        [DataMember]
        public DateTime AuditTime { get; set; }

        /// <summary>
        /// Property to get/set the AuditEntry details
        /// </summary>
        [DataMember]
        public string AuditDescription { get; set; }

        /// <summary>
        /// Property to get/set the AuditEntry details description
        /// </summary>
        [DataMember]
        public string AuditEntryDescription { get; set; }

        /// <summary>
        /// Property to get/set the AuditEntry Category
        /// </summary>
        [DataMember]
        public int Category { get; set; }

        /// <summary>
        /// Property to get/set the AuditEntry Category description
        /// </summary>
        [DataMember]
        public string CategoryDescription { get; set; }

        /// <summary>
        /// Property to get/set the AuditEntry Level
        /// </summary>
        [DataMember]
        public int Level { get; set; }

        /// <summary>
        /// Property to get/set the AuditEntry Level description
        /// </summary>
        [DataMember]
        public string LevelDescription { get; set; }

        /// <summary>
        /// Property to get/set the source IP address
        /// </summary>
        [DataMember]
        public string SourceIP { get; set; }

        /// <summary>
        /// Property to get/set the User Session count
        /// </summary>
        [DataMember]
        public Nullable<int> UserSessionCount { get; set; }

        /// <summary>
        /// Property to get/ set the target categoy id for Authentication related entries
        /// </summary>
        [DataMember]
        public string TargetCategoryId { get; set; }

        [DataMember]
        public Nullable<int> UserSessionCountPerCategory { get; set; }

        /// <summary>
        /// Property to get/set the license volume used
        /// </summary>
        [DataMember]
        public Nullable<int> LicenseVolumeUsed { get; set; }

        /// <summary>
        /// Property to get/set the job Id for Authentication related entries
        /// </summary>
        [DataMember]
        public string TargetJobId { get; set; }

        #endregion

        #region private methods

        /// <summary>
        /// Shared by both constructors and the deserialization hook so every entry starts from the
        /// same defaults.
        /// </summary>
        private void Initialize()
        {
            this.AuditType = AuditEntryType.None;
            Resource = new ResourceIdentity();
            TargetProcess = new ProcessIdentity();
            TargetResource = new ResourceIdentity();
            UserSessionCount = null;
        }

        /// <summary>
        /// DataContractSerializer does not run constructors, so without this hook the identity
        /// fields would stay null until their members are read, and ResourceId would throw if set
        /// first.
        /// </summary>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
        #endregion
    }
}

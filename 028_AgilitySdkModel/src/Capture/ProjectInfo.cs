namespace Agility.Sdk.Model.Capture {
    using DalsaTix.Core.Model.Capture.Projects;
    using Interfaces.CoreModelConversion;
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The project information
    /// </summary>
    [DataContract(Name = "ProjectInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProjectInfo: IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Projects.ProjectInfo> {
        

        /// <summary>
        /// Identity, Category and RequiredLicenses are created here so that Name and both
        /// conversions can dereference them. The DateTime defaults are DateTime.MinValue.
        /// LastModifiedUser and LockedBy stay null on purpose, because the conversions check them.
        /// </summary>
        public ProjectInfo() {
            this.Identity = new ProjectIdentity();
            this.Category = new Categories.CategoryIdentity();
            this.LastModifiedProjectFile = default(DateTime);
            this.LastModifiedProjectFolderZip = default(DateTime);
            this.RequiredLicenses = new LicenseIdentityCollection();
        }

        /// <summary>
        ///  Gets or sets the project identity.
        /// </summary>
        [DataMember(Name =  "Identity", Order = 1, IsRequired = false)]
        public ProjectIdentity Identity {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the project.
        /// </summary>
        public string Name {
            // Name has no storage of its own. It lives in Identity.Name, so it is serialized only
            // as part of Identity.
            get { return this.Identity.Name; }
            set { this.Identity.Name = value; }
        }

        /// <summary>
        /// Gets or sets the category the project belongs to.
        /// </summary>
        [DataMember(Name = "Category", Order = 2, IsRequired = false)]
        public Categories.CategoryIdentity Category {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the description of the project.
        /// </summary>
        [DataMember(Name = "Description", Order = 3, IsRequired = false)]
        public string Description {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the last time the project file was modified.
        /// </summary>
        [DataMember(Name = "LastModifiedProjectFile", Order = 4, IsRequired = false)]
        public DateTime LastModifiedProjectFile {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the last time the zip version of the project folder was modified.
        /// </summary>
        [DataMember(Name = "LastModifiedProjectFolderZip", Order = 5, IsRequired = false)]
        public DateTime LastModifiedProjectFolderZip {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the last user that modified this project.
        /// </summary>
        [DataMember(Name = "LastModifiedUser", Order = 6, IsRequired = false)]
        public Resources.ResourceIdentity LastModifiedUser {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the user that has the project locked.
        /// </summary>
        [DataMember(Name = "LockedBy", Order = 7, IsRequired = false)]
        public Resources.ResourceIdentity LockedBy {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [online learning enabled].
        /// </summary>
        /// <value><c>true</c> if [online learning enabled]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "IsOnlineLearningEnabled", Order = 8, IsRequired = false)]
        public bool IsOnlineLearningEnabled {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is separation enabled.
        /// </summary>
        /// <value><c>true</c> if this instance is separation enabled; otherwise, <c>false</c>.</value>
        [DataMember(Name = "IsSeparationEnabled", Order = 9, IsRequired = false)]
        public bool IsSeparationEnabled {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the type this project is.
        /// </summary>
        [DataMember(Name = "ProjectType", Order = 10, IsRequired = false)]
        public Int16 ProjectType {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the status of the project.
        /// </summary>
        [DataMember(Name = "Status", Order = 11, IsRequired = false)]
        public Int16 Status {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the identifier of the online learning folder.
        /// </summary>
        [DataMember(Name = "OnlineLearningFolderId", Order = 12, IsRequired = false)]
        public string OnlineLearningFolderId {
            get;
            set;
        }

        /// <summary>
        /// Gets a value indicating if this is a SimpleCapture project.
        /// </summary>
        [DataMember(Name = "IsSimpleProject", Order = 13, IsRequired = false)]
        public bool IsSimpleProject {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the used license features.
        /// </summary>
        /// <value>The used license features.</value>
        [DataMember(Name = "UsedLicenseFeatures", Order = 14, IsRequired = false)]
        public Int16 UsedLicenseFeatures {
            get;
            set;
        }

        /// <summary>
        /// Gets the name of the configuration set to use when accessing this file.
        /// </summary>
        [DataMember(Name = "ConfigurationSet", Order = 15, IsRequired = false)]
        public string ConfigurationSet {
            get;
            set;
        }

        /// <summary>
        /// Gets a value indicating that this project info is read only
        /// </summary>
        [DataMember(Name = "IsReadOnly", Order = 16, IsRequired = false)]
        public bool IsReadOnly {
            get;
            set;
        }

        /// <summary>
        /// Gets a value indicating if document type need to be upgraded.
        /// </summary>
        [DataMember(Name = "DoUpgrade", Order = 17, IsRequired = false)]
        public bool DoUpgrade {
            get;
            set;
        }

        /// <summary>
        ///  Gets or sets the custom version.
        /// </summary>
        [DataMember(Name = "CustomVersion", Order = 18, IsRequired = false)]
        public Double CustomVersion {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating that this project is limited to only Online Learning.
        /// </summary>
        [DataMember(Name = "IsLimitedToOnlineLearning", Order = 19, IsRequired = false)]
        public bool IsLimitedToOnlineLearning {
            get;
            set;
        }

        /// <summary>
        /// Gets the state a value indicating that this project is a CaptureSolution project.
        /// </summary>
        [DataMember(Name = "IsCaptureSolutionProject", Order = 20, IsRequired = false)]
        public bool IsCaptureSolutionProject {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the quick classification base document type id.
        /// </summary>
        [DataMember(Name = "QuickClassificationBaseDocTypeId", Order = 21, IsRequired = false)]
        public string QuickClassificationBaseDocTypeId {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the source control status of this project.
        /// </summary>
        [DataMember(Name = "SourceControlStatus", Order = 22, IsRequired = false)]
        public Int16 SourceControlStatus {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the required licenses to use this project.
        /// </summary>
        [DataMember(Name = "RequiredLicenses", Order = 23, IsRequired = false)]
        public LicenseIdentityCollection RequiredLicenses {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the GenerativeAI classification type.
        /// </summary>
        [DataMember(Name = "GenerativeAIClassificationType", Order = 24, IsRequired = false)]
        public Int16 GenerativeAIClassificationType {
            get;
            set;
        }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Builds the core model. Identity and Category must be non-null because they are converted
        /// without checks. The Int16 fields are cast straight to server enums, so a value outside
        /// an enum's defined members passes through unchanged and is not checked.
        /// </summary>
        public DalsaTix.Core.Model.Capture.Projects.ProjectInfo ConvertToCoreModel() {

            var coreProjectInfo = new DalsaTix.Core.Model.Capture.Projects.ProjectInfo {
                Identity = this.Identity.ConvertToCoreModel(),
                Name = this.Name,
                Category = this.Category.ConvertToCoreModel(),
                Description = this.Description,
                IsOnlineLearningEnabled = this.IsOnlineLearningEnabled,
                IsSeparationEnabled = this.IsSeparationEnabled,
                LastModifiedProjectFile = this.LastModifiedProjectFile,
                LastModifiedProjectFolderZip = this.LastModifiedProjectFolderZip,
                ProjectType = (DalsaTix.Core.Model.Capture.Projects.ProjectType)this.ProjectType,
                Status = (DalsaTix.Core.Model.Enumerations.CaptureItemStatus)this.Status,
                OnlineLearningFolderId = this.OnlineLearningFolderId,
                IsSimpleProject = this.IsSimpleProject,
                UsedLicenseFeatures = (DalsaTix.Core.Model.Enumerations.ProjectLicenseFeatures)this.UsedLicenseFeatures,
                ConfigurationSet = this.ConfigurationSet,
                IsReadOnly = this.IsReadOnly,
                DoUpgrade = this.DoUpgrade,
                CustomVersion = this.CustomVersion,
                IsLimitedToOnlineLearning = this.IsLimitedToOnlineLearning,
                IsCaptureSolutionProject = this.IsCaptureSolutionProject,
                QuickClassificationBaseDocTypeId = this.QuickClassificationBaseDocTypeId,
                SourceControlStatus = (DalsaTix.Core.Model.Enumerations.SourceControlItemStatus)this.SourceControlStatus,
                GenerativeAIClassificationType = (DalsaTix.Core.Model.Enumerations.GenerativeAIClassificationType)this.GenerativeAIClassificationType
            };

            // The result is appended to the list that the core ProjectInfo exposes, not assigned
            // to it. This relies on the core object's RequiredLicenses being non-null after
            // construction.
            if (this.RequiredLicenses != null) {
                coreProjectInfo.RequiredLicenses.AddRange(this.RequiredLicenses.ConvertToCoreModel());
            }

            // The two resource identities are optional. Null stays null on the core side.
            if (this.LastModifiedUser != null)
            {
                coreProjectInfo.LastModifiedUser = this.LastModifiedUser.ConvertToCoreModel();
            }

            if (this.LockedBy != null)
            {
                coreProjectInfo.LockedBy = this.LockedBy.ConvertToCoreModel();
            }

            return coreProjectInfo;
        }

        /// <summary>
        /// Order matters here. The Identity and Name copies write into this.Identity, which must be
        /// non-null before these lines run. A null core Identity is passed on to ProjectIdentity's
        /// own null validation.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Projects.ProjectInfo coreModelObject) {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (this.Identity == null) {
                this.Identity = new ProjectIdentity();
            }
            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            this.Name = coreModelObject.Name;
            // Status is assigned twice in this method, with the same value both times.
            this.Status = (Int16)coreModelObject.Status;

            // Category is recreated when a deserialized instance arrived without one.
            if (this.Category == null) {
                this.Category = new Categories.CategoryIdentity();
            }

            this.Category.ConvertFromCoreModel(coreModelObject.Category);
            this.Description = coreModelObject.Description;
            this.IsOnlineLearningEnabled = coreModelObject.IsOnlineLearningEnabled;
            this.IsSeparationEnabled = coreModelObject.IsSeparationEnabled;
            this.LastModifiedProjectFile = coreModelObject.LastModifiedProjectFile;
            this.LastModifiedProjectFolderZip = coreModelObject.LastModifiedProjectFolderZip;
            // The resource identities are replaced only when the core model has them. An existing
            // value stays in place when the core value is null.
            if (coreModelObject.LastModifiedUser != null)
            {
                this.LastModifiedUser = new Resources.ResourceIdentity();
                this.LastModifiedUser.ConvertFromCoreModel(coreModelObject.LastModifiedUser);
            }

            if (coreModelObject.LockedBy != null)
            {
                this.LockedBy = new Resources.ResourceIdentity();
                this.LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
            }

            // Core enums are narrowed to Int16 for the wire. Enum values above 32767 would wrap.
            this.ProjectType = (Int16)coreModelObject.ProjectType;
            this.Status = (Int16)coreModelObject.Status;
            this.IsSimpleProject = coreModelObject.IsSimpleProject;
            this.OnlineLearningFolderId = coreModelObject.OnlineLearningFolderId;
            this.UsedLicenseFeatures = (Int16)coreModelObject.UsedLicenseFeatures;
            this.ConfigurationSet = coreModelObject.ConfigurationSet;
            this.IsReadOnly = coreModelObject.IsReadOnly;
            this.DoUpgrade = coreModelObject.DoUpgrade;
            this.CustomVersion = coreModelObject.CustomVersion;
            this.IsLimitedToOnlineLearning = coreModelObject.IsLimitedToOnlineLearning;
            this.IsCaptureSolutionProject = coreModelObject.IsCaptureSolutionProject;
            this.QuickClassificationBaseDocTypeId = coreModelObject.QuickClassificationBaseDocTypeId;
            this.SourceControlStatus = (Int16)coreModelObject.SourceControlStatus;
            this.GenerativeAIClassificationType = (Int16)coreModelObject.GenerativeAIClassificationType;

            // RequiredLicenses always ends non-null, even when the core list is null, so callers
            // can enumerate it without a check.
            if (this.RequiredLicenses == null) {
                this.RequiredLicenses = new LicenseIdentityCollection();
            }

            if (coreModelObject.RequiredLicenses != null) {
                this.RequiredLicenses.ConvertFromCoreModel(coreModelObject.RequiredLicenses);
            }
        }
    }

}

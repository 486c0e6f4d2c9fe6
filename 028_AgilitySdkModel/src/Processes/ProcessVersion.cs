namespace Agility.Sdk.Model.Processes
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.ProcessVersion"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ProcessVersion", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessVersion : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessVersion>
    {
        /// <summary>
        /// Gets or sets the max released version.
        /// </summary>
        [DataMember(Name = "MaxReleasedVersion", Order = 1, IsRequired = false)]
        public double MaxReleasedVersion { get; set; }

        /// <summary>
        /// Gets or sets the max saved version.
        /// </summary>
        [DataMember(Name = "MaxSavedVersion", Order = 2, IsRequired = false)]
        public double MaxSavedVersion { get; set; }

        /// <summary>
        /// Gets or sets the latest version.
        /// </summary>
        [DataMember(Name = "LatestVersion", Order = 3, IsRequired = false)]
        public double LatestVersion { get; set; }

        /// <summary>
        /// Gets or sets the process name.
        /// </summary>
        [DataMember(Name = "ProcessName", Order = 4, IsRequired = false)]
        public string ProcessName { get; set; }

        /// <summary>
        /// Gets or sets the last modified by name.
        /// </summary>
        [DataMember(Name = "LastModifiedByName", Order = 5, IsRequired = false)]
        public string LastModifiedByName { get; set; }

        /// <summary>
        /// Gets or sets the last modified date.
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 6, IsRequired = false)]
        public System.DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the business process settings xml string.
        /// </summary>
        [DataMember(Name = "BusinessProcessSettingsXmlString", Order = 7, IsRequired = false)]
        public string BusinessProcessSettingsXmlString { get; set; }

        /// <summary>
        /// Gets or sets the process type.
        /// </summary>
        [DataMember(Name = "ProcessType", Order = 8, IsRequired = false)]
        public Int16 ProcessType { get; set; }

        /// <summary>
        /// Gets or sets the comments.
        /// </summary>
        [DataMember(Name = "Comments", Order = 9, IsRequired = false)]
        public string Comments { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Processes.ProcessVersion ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Processes.ProcessVersion();
            coreModelObject.MaxReleasedVersion = this.MaxReleasedVersion;
            coreModelObject.MaxSavedVersion = this.MaxSavedVersion;
            coreModelObject.LatestVersion = this.LatestVersion;
            coreModelObject.ProcessName = this.ProcessName;
            coreModelObject.LastModifiedByName = this.LastModifiedByName;
            coreModelObject.LastModifiedDate = this.LastModifiedDate;
            coreModelObject.BusinessProcessSettingsXmlString = this.BusinessProcessSettingsXmlString;
            coreModelObject.ProcessType = (DalsaTix.Core.Model.Enumerations.ProcessType)this.ProcessType;
            coreModelObject.Comments = this.Comments;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessVersion coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.MaxReleasedVersion = coreModelObject.MaxReleasedVersion;
            this.MaxSavedVersion = coreModelObject.MaxSavedVersion;
            this.LatestVersion = coreModelObject.LatestVersion;
            this.ProcessName = coreModelObject.ProcessName;
            this.LastModifiedByName = coreModelObject.LastModifiedByName;
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            this.BusinessProcessSettingsXmlString = coreModelObject.BusinessProcessSettingsXmlString;
            this.ProcessType = (Int16)coreModelObject.ProcessType;
            this.Comments = coreModelObject.Comments;
        }
    }
}

namespace Agility.Sdk.Model.Integration.CCM
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Integration.CCM.CCMDistributeActivityConfiguration"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CCMDistributeActivityConfiguration", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMDistributeActivityConfiguration : Agility.Sdk.Model.Activities.ActivitySettings, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.ActivitySettings>
    {
        /// <summary>
        /// Gets or sets the distribution type.
        /// </summary>
        [DataMember(Name = "DistributionType", Order = 1, IsRequired = false)]
        public Int16 DistributionType { get; set; }

        /// <summary>
        /// Gets or sets the package id.
        /// </summary>
        [DataMember(Name = "PackageId", Order = 2, IsRequired = false)]
        public string PackageId { get; set; }

        /// <summary>
        /// Gets or sets the sign doc distribution settings.
        /// </summary>
        [DataMember(Name = "SignDocDistributionSettings", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Integration.CCM.SignDocDistributionSettings SignDocDistributionSettings { get; set; }

        /// <summary>
        /// Gets or sets the organisational meta data.
        /// </summary>
        [DataMember(Name = "OrganisationalMetaData", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Integration.CCM.OrganisationalMetaDataCollection OrganisationalMetaData { get; set; }

        /// <summary>
        /// Gets or sets the tracking id.
        /// </summary>
        [DataMember(Name = "TrackingId", Order = 5, IsRequired = false)]
        public string TrackingId { get; set; }

        /// <summary>
        /// Gets or sets the cCMserver.
        /// </summary>
        [DataMember(Name = "CCMServer", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Integration.IntegrationSiteIdentity CCMServer { get; set; }

        /// <summary>
        /// Gets or sets the output management configuration.
        /// </summary>
        [DataMember(Name = "OutputManagementConfiguration", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Integration.CCM.CCMOutputManagementConfiguration OutputManagementConfiguration { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public override DalsaTix.Core.Model.Activities.ActivitySettings ConvertToCoreModel()
        {
            // The subtype's own core object goes through the base hook, which returns the same instance.
            var coreModelObject = (DalsaTix.Core.Model.Integration.CCM.CCMDistributeActivityConfiguration)base.ConvertToCoreModel(new DalsaTix.Core.Model.Integration.CCM.CCMDistributeActivityConfiguration());
            coreModelObject.DistributionType = (DalsaTix.Core.Model.Enumerations.CCMDistributionType)this.DistributionType;
            coreModelObject.PackageId = this.PackageId;
            if (this.SignDocDistributionSettings != null)
            {
                coreModelObject.SignDocDistributionSettings = this.SignDocDistributionSettings.ConvertToCoreModel();
            }
            if (this.OrganisationalMetaData != null)
            {
                coreModelObject.OrganisationalMetaData = new DalsaTix.Core.Model.Integration.CCM.OrganisationalMetaDataCollection();
                this.OrganisationalMetaData.ConvertCollectionToCoreModel(coreModelObject.OrganisationalMetaData);
            }
            coreModelObject.TrackingId = this.TrackingId;
            if (this.CCMServer != null)
            {
                coreModelObject.CCMServer = this.CCMServer.ConvertToCoreModel();
            }
            if (this.OutputManagementConfiguration != null)
            {
                coreModelObject.OutputManagementConfiguration = this.OutputManagementConfiguration.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.ActivitySettings activitySettings)
        {
            base.ConvertFromCoreModel(activitySettings);
            // The core settings are expected to be this subtype, since only it carries the members below.
            var coreModelObject = (DalsaTix.Core.Model.Integration.CCM.CCMDistributeActivityConfiguration)activitySettings;
            this.DistributionType = (Int16)coreModelObject.DistributionType;
            this.PackageId = coreModelObject.PackageId;
            if (coreModelObject.SignDocDistributionSettings != null)
            {
                this.SignDocDistributionSettings = new Agility.Sdk.Model.Integration.CCM.SignDocDistributionSettings();
                this.SignDocDistributionSettings.ConvertFromCoreModel(coreModelObject.SignDocDistributionSettings);
            }
            if (coreModelObject.OrganisationalMetaData != null)
            {
                this.OrganisationalMetaData = new Agility.Sdk.Model.Integration.CCM.OrganisationalMetaDataCollection();
                this.OrganisationalMetaData.ConvertFromCoreModel(coreModelObject.OrganisationalMetaData);
            }
            this.TrackingId = coreModelObject.TrackingId;
            if (coreModelObject.CCMServer != null)
            {
                this.CCMServer = new Agility.Sdk.Model.Integration.IntegrationSiteIdentity();
                this.CCMServer.ConvertFromCoreModel(coreModelObject.CCMServer);
            }
            if (coreModelObject.OutputManagementConfiguration != null)
            {
                this.OutputManagementConfiguration = new Agility.Sdk.Model.Integration.CCM.CCMOutputManagementConfiguration();
                this.OutputManagementConfiguration.ConvertFromCoreModel(coreModelObject.OutputManagementConfiguration);
            }
        }
    }
}

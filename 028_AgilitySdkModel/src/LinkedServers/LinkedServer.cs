namespace Agility.Sdk.Model.LinkedServers
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.LinkedServers.LinkedServer"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "LinkedServer", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LinkedServer : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.LinkedServers.LinkedServer>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.LinkedServers.LinkedServerIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the target url.
        /// </summary>
        [DataMember(Name = "TargetUrl", Order = 2, IsRequired = false)]
        public string TargetUrl { get; set; }

        /// <summary>
        /// Gets or sets the current server password changed.
        /// </summary>
        [DataMember(Name = "CurrentServerPasswordChanged", Order = 3, IsRequired = false)]
        public bool CurrentServerPasswordChanged { get; set; }

        /// <summary>
        /// Gets or sets the target server password changed.
        /// </summary>
        [DataMember(Name = "TargetServerPasswordChanged", Order = 4, IsRequired = false)]
        public bool TargetServerPasswordChanged { get; set; }

        /// <summary>
        /// Gets or sets the send reporting data.
        /// </summary>
        [DataMember(Name = "SendReportingData", Order = 5, IsRequired = false)]
        public bool SendReportingData { get; set; }

        /// <summary>
        /// Gets or sets the credential settings of the current and target servers.
        /// </summary>
        [DataMember(Name = "Settings", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.LinkedServers.LinkedServerSettings Settings { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.LinkedServers.LinkedServer ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.LinkedServers.LinkedServer();
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            coreModelObject.TargetUrl = this.TargetUrl;
            coreModelObject.CurrentServerPasswordChanged = this.CurrentServerPasswordChanged;
            coreModelObject.TargetServerPasswordChanged = this.TargetServerPasswordChanged;
            coreModelObject.SendReportingData = this.SendReportingData;
            if (this.Settings != null)
            {
                coreModelObject.Settings = this.Settings.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.LinkedServers.LinkedServer coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.LinkedServers.LinkedServerIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            this.TargetUrl = coreModelObject.TargetUrl;
            this.CurrentServerPasswordChanged = coreModelObject.CurrentServerPasswordChanged;
            this.TargetServerPasswordChanged = coreModelObject.TargetServerPasswordChanged;
            this.SendReportingData = coreModelObject.SendReportingData;
            if (coreModelObject.Settings != null)
            {
                this.Settings = new Agility.Sdk.Model.LinkedServers.LinkedServerSettings();
                this.Settings.ConvertFromCoreModel(coreModelObject.Settings);
            }
        }
    }
}

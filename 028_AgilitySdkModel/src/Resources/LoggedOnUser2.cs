namespace Agility.Sdk.Model.Resources
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Resources.LoggedOnUser2"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "LoggedOnUser2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LoggedOnUser2 : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Resources.LoggedOnUser2>
    {
        /// <summary>
        /// Gets or sets the resource.
        /// </summary>
        [DataMember(Name = "Resource", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity Resource { get; set; }

        /// <summary>
        /// Gets or sets the user id.
        /// </summary>
        [DataMember(Name = "UserId", Order = 2, IsRequired = false)]
        public string UserId { get; set; }

        /// <summary>
        /// Gets or sets the log on protocols.
        /// </summary>
        [DataMember(Name = "LogOnProtocols", Order = 3, IsRequired = false)]
        public string LogOnProtocols { get; set; }

        /// <summary>
        /// Gets or sets the last access time.
        /// </summary>
        [DataMember(Name = "LastAccessTime", Order = 4, IsRequired = false)]
        public System.DateTime LastAccessTime { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Resources.LoggedOnUser2 ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Resources.LoggedOnUser2();
            if (this.Resource != null)
            {
                coreModelObject.Resource = this.Resource.ConvertToCoreModel();
            }
            coreModelObject.UserId = this.UserId;
            coreModelObject.LogOnProtocols = this.LogOnProtocols;
            coreModelObject.LastAccessTime = this.LastAccessTime;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.LoggedOnUser2 coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Resource != null)
            {
                this.Resource = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.Resource.ConvertFromCoreModel(coreModelObject.Resource);
            }
            this.UserId = coreModelObject.UserId;
            this.LogOnProtocols = coreModelObject.LogOnProtocols;
            this.LastAccessTime = coreModelObject.LastAccessTime;
        }
    }
}

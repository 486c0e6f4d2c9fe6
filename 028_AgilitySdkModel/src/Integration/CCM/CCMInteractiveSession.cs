namespace Agility.Sdk.Model.Integration.CCM
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Integration.CCM.CCMInteractiveSession"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CCMInteractiveSession", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMInteractiveSession : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.CCM.CCMInteractiveSession>
    {
        /// <summary>
        /// Gets or sets the url.
        /// </summary>
        [DataMember(Name = "Url", Order = 1, IsRequired = false)]
        public string Url { get; set; }

        /// <summary>
        /// Gets or sets the session id.
        /// </summary>
        [DataMember(Name = "SessionId", Order = 2, IsRequired = false)]
        public string SessionId { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Integration.CCM.CCMInteractiveSession ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Integration.CCM.CCMInteractiveSession();
            coreModelObject.Url = this.Url;
            coreModelObject.SessionId = this.SessionId;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.CCM.CCMInteractiveSession coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Url = coreModelObject.Url;
            this.SessionId = coreModelObject.SessionId;
        }
    }
}

/*
 * Extends the SDK ResourceIdentity with an email address and a user id. It copies these fields one
 * by one to and from the core ResourceIdentity, and declares a collection of these identities for
 * data-contract serialization.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.ServiceModel;
using DataModel = DalsaTix.Core.Model.Resources;

namespace Agility.Sdk.Model.Resources
{
    /// <summary>
    /// Agility resource identity extended with email address and user id
    /// </summary>
    [XmlInclude(typeof(ResourceIdentity))]
    [KnownType(typeof(ResourceIdentity))]
    [DataContract(Name = "ResourceIdentity2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ResourceIdentity2 : ResourceIdentity, IExtensibleDataObject, ICoreModelConvertible<DataModel.ResourceIdentity>
    {
        /// <summary> Email address of resource </summary> 
        [DataMember(Name="EmailAddress", Order = 1, IsRequired = false)]
        public string EmailAddress { get; set; }

        [DataMember(Name = "UserId", Order = 2, IsRequired = false)]
        public string UserId { get; set; }


        public DataModel.ResourceIdentity ConvertToCoreModel()
        {
            // The SDK keeps ResourceType as a number. It is cast to int and then to the core enum,
            // so the number carries over unchanged: for example, 3 becomes the core member whose
            // value is 3.
            return new DataModel.ResourceIdentity
            {
                Id = this.Id,
                Name = this.Name,
                ResourceType = (DalsaTix.Core.Model.Enumerations.ResourceType)(int)this.ResourceType,
                EmailAddress = this.EmailAddress,
                UserId = this.UserId
            };
        }

        /// <summary>
        /// Overwrites all five fields, even with null, so this instance ends up as a copy of the
        /// core identity.
        /// </summary>
        public void ConvertFromCoreModel(DataModel.ResourceIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            // Casting the core enum back to Int16 reverses the outbound conversion, so a code
            // survives a round trip.
            this.ResourceType = (Int16)coreModelObject.ResourceType;
            this.EmailAddress = coreModelObject.EmailAddress;
            this.UserId = coreModelObject.UserId;
        }
    }

    /// <summary>
    /// ResourceIdentity2 Collection
    /// </summary>
    [CollectionDataContract(Name = "ResourceIdentity2Collection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ResourceIdentity2Collection : BaseCollection<ResourceIdentity2, DataModel.ResourceIdentity> { }
}

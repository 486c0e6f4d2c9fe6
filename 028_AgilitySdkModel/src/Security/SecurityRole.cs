/*
 * Carries a security role across the SDK service contract and converts it to and from the core
 * model's SecurityRole. Name, Description and LastModifiedDate are copied directly, while the
 * identity, the last modifying user and the two collections go through their own conversion
 * methods. A nested member that is null on the source is skipped rather than converted. The
 * DataMember Order values fix the order in which members are serialized.
 */
namespace Agility.Sdk.Model.Security
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Security.SecurityRole"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "SecurityRole", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SecurityRole : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Security.SecurityRole>
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Security.SecurityRoleIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember(Name = "Description", Order = 3, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the resources.
        /// </summary>
        [DataMember(Name = "Resources", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentityCollection Resources { get; set; }

        /// <summary>
        /// Gets or sets the tokens.
        /// </summary>
        [DataMember(Name = "Tokens", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Security.SecurityTokenCollection Tokens { get; set; }

        /// <summary>
        /// Gets or sets the last modified date.
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 6, IsRequired = false)]
        public System.DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the last modified user.
        /// </summary>
        [DataMember(Name = "LastModifiedUser", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity LastModifiedUser { get; set; }

        /// <summary>
        /// Holds members found in serialized data that this contract does not declare, so
        /// DataContractSerializer can write them back out on a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Security.SecurityRole ConvertToCoreModel()
        {
            // Each call builds a new core object; members whose SDK value is null are never
            // assigned on it.
            var coreModelObject = new DalsaTix.Core.Model.Security.SecurityRole();
            coreModelObject.Name = this.Name;
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            coreModelObject.Description = this.Description;
            if (this.Resources != null)
            {
                // The core collection is created empty first because ConvertCollectionToCoreModel
                // fills the collection it is given and returns nothing.
                coreModelObject.Resources = new DalsaTix.Core.Model.Resources.ResourceIdentityCollection();
                this.Resources.ConvertCollectionToCoreModel(coreModelObject.Resources);
            }
            if (this.Tokens != null)
            {
                coreModelObject.Tokens = new DalsaTix.Core.Model.Security.SecurityTokenCollection();
                this.Tokens.ConvertCollectionToCoreModel(coreModelObject.Tokens);
            }
            // DateTime is a value type, so it is copied without a null check; an unset date
            // travels as DateTime.MinValue.
            coreModelObject.LastModifiedDate = this.LastModifiedDate;
            if (this.LastModifiedUser != null)
            {
                coreModelObject.LastModifiedUser = this.LastModifiedUser.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Security.SecurityRole coreModelObject)
        {
            // The source is checked before any member of this object is changed.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
            // A null core Identity leaves this.Identity as it was rather than clearing it. For
            // example, refilling an object that already holds an identity from a core role with
            // none keeps the old identity. The same holds for Resources, Tokens and
            // LastModifiedUser below.
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Security.SecurityRoleIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            this.Description = coreModelObject.Description;
            if (coreModelObject.Resources != null)
            {
                // A new SDK collection replaces any earlier one, so items from a previous fill are
                // not mixed with the new ones.
                this.Resources = new Agility.Sdk.Model.Resources.ResourceIdentityCollection();
                this.Resources.ConvertFromCoreModel(coreModelObject.Resources);
            }
            if (coreModelObject.Tokens != null)
            {
                this.Tokens = new Agility.Sdk.Model.Security.SecurityTokenCollection();
                this.Tokens.ConvertFromCoreModel(coreModelObject.Tokens);
            }
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            if (coreModelObject.LastModifiedUser != null)
            {
                // The user is created empty and then filled, matching how Identity is handled
                // above.
                this.LastModifiedUser = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.LastModifiedUser.ConvertFromCoreModel(coreModelObject.LastModifiedUser);
            }
        }
    }
}

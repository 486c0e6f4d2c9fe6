/*
 * Pairs an email domain's id and domain name with the core EmailDomain type so the value can
 * travel in the SDK data contract. ConvertToCoreModel builds a new core object from the two
 * strings. ConvertFromCoreModel validates its argument and copies the strings back. ExtensionData
 * takes no part in either direction.
 */
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Tenants
{
    /// <summary>
    /// Represents an email domain
    /// </summary>
    [DataContract(Name = "EmailDomain", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EmailDomain :
        IExtensibleDataObject,
        ICoreModelConvertible<DalsaTix.Core.Model.Tenants.EmailDomain>
    {
        #region Constructors

        /// <summary>
        /// Parameterless constructor for serialization
        /// </summary>
        public EmailDomain()
        { }

        #endregion

        #region Properties

        /// <summary>
        /// Unique Id of the email domain.
        /// </summary>
        [DataMember(Name = "Id", Order = 0, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Name of the email domain
        /// </summary>
        [DataMember(Name = "DomainName", Order = 1, IsRequired = false)]
        public string DomainName { get; set; }

        /// <summary>
        /// See <see cref="System.Runtime.Serialization.IExtensibleDataObject.ExtensionData" />
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        /// <summary>
        /// Both strings are copied as they are, so a null Id or DomainName stays null in the core
        /// object.
        /// </summary>
        public DalsaTix.Core.Model.Tenants.EmailDomain ConvertToCoreModel()
        {
            var coreModelObject =
                new DalsaTix.Core.Model.Tenants.EmailDomain
                {
                    Id = this.Id,
                    DomainName = this.DomainName
                };

            return coreModelObject;
        }

        /// <summary>
        /// Overwrites both properties on this instance, including with null values taken from the
        /// core object.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Tenants.EmailDomain coreModelObject)
        {
            // The argument is validated before its Id and DomainName are read.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", (object)coreModelObject);

            this.Id = coreModelObject.Id;
            this.DomainName = coreModelObject.DomainName;
        }
    }
}

/*
 * Identifies an AI provider by Id and Name and copies both strings to and from the core model; a
 * collection type holds several identities for list conversions. Neither field is checked or
 * altered on the way.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Integration.GenerativeAI
{
    [DataContract(Name = "AIProviderIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AIProviderIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderIdentity>
    {
        /// <summary>
        /// Copied as a plain string in both directions, and null is passed through as null.
        /// </summary>
        [DataMember(Name = "Id", Order = 0, IsRequired = false)]
        public string Id { get; set; }

        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts an sdk object to a core model object
        /// </summary>
        /// <returns>Core Model object</returns>
        public DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderIdentity ConvertToCoreModel()
        {
            // Builds a new core identity on every call, and null strings are copied as null.
            return new DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderIdentity()
            {
                Id = this.Id,
                Name = this.Name,
            };
        }

        /// <summary>
        /// Converts a core model object to an sdk object
        /// </summary>
        /// <param name="coreModelObject">Core Model Object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderIdentity coreModelObject)
        {
            // Throws on null; both fields are then overwritten, including with null values.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
        }
    }

    /// <summary>
    /// Pairs the SDK identity type with its core type so that BaseCollection can convert lists of
    /// identities.
    /// </summary>
    [CollectionDataContract(Name = "AIProviderIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AIProviderIdentityCollection : BaseCollection<AIProviderIdentity, DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderIdentity>
    {
    }
}

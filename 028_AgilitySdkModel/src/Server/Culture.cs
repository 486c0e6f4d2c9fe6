/*
 * Holds a culture's name and display name for the service contract, and copies both strings to and
 * from the core Culture; CultureCollection groups these objects for transfer through
 * BaseCollection.
 */
namespace Agility.Sdk.Model.Server
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Core = DalsaTix.Core;

    /// <summary>
    /// The culture object
    /// </summary>
    [DataContract(Name = "Culture", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Culture : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.Culture>
    {
        /// <summary>
        /// Gets or sets the name of the culture
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the display name of the culture
        /// </summary>
        [DataMember(Name = "DisplayName", Order = 2, IsRequired = false)]
        public string DisplayName { get; set; }

        /// <inheritdoc/>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <inheritdoc />
        public DalsaTix.Core.Model.Server.Culture ConvertToCoreModel()
        {
            // The strings are assigned, not parsed or validated, so a null or empty Name reaches
            // the core object unchanged.
            return new DalsaTix.Core.Model.Server.Culture
            {
                Name = this.Name,
                DisplayName = this.DisplayName
            };
        }

        /// <inheritdoc />
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.Culture coreModelObject)
        {
            // ArgumentValidator checks the argument before either property is overwritten.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);
            this.Name = coreModelObject.Name;
            this.DisplayName = coreModelObject.DisplayName;
        }
    }

    /// <summary>
    /// The collection contract gives lists of cultures their own wire name; element handling comes
    /// from BaseCollection, which is given both the contract type and the core Culture type.
    /// </summary>
    [CollectionDataContract(Name = "CultureCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CultureCollection : BaseCollection<Culture, DalsaTix.Core.Model.Server.Culture>
    {
    }
}

namespace Agility.Sdk.Model.DataAccess
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Interfaces.CoreModelConversion;
    using Core = DalsaTix.Core;

    /// <summary>
    /// DO represents a data access service object
    /// </summary>
    [DataContract(Name = "DASObject", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "DAS", Justification = "DAS is a technology platform")]
    public class DASObject : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.DAS.DASObject>
    {
        /// <summary>
        /// Gets or sets name.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets extension data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Convert to core model object method
        /// </summary>
        /// <returns>Returns Core model object.</returns>
        public DalsaTix.Core.Model.DAS.DASObject ConvertToCoreModel()
        {
            // Only Name crosses to the core model; ExtensionData, which holds unknown members kept
            // from deserialization, is not carried over.
            return new DalsaTix.Core.Model.DAS.DASObject()
            {
                Name = this.Name
            };
        }

        /// <summary>
        /// Convert from core model object method
        /// </summary>
        /// <param name="coreModelObject">core model object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.DAS.DASObject coreModelObject)
        {
            // Throws for a null argument, so Name is never cleared by a missing core object.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // ExtensionData is left untouched here, so round-tripping through the core model keeps
            // any unknown members already held by this instance.
            this.Name = coreModelObject.Name;
        }
    }
}

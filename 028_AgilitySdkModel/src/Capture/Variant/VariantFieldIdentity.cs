namespace Agility.Sdk.Model.Capture.Variant
{
   using System.Runtime.Serialization;
   using Interfaces.CoreModelConversion;
   using Server;

   /// <summary>
   /// Defines a data model to contain the identity of a variant field.
   /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VariantFieldIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Variant.VariantFieldIdentity>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VariantFieldIdentity"/> class.
        /// </summary>
        public VariantFieldIdentity()
        {
            // This identity carries only Name and has no Id member. Deserialization skips this
            // constructor, so an omitted Name arrives as null rather than empty.
            this.Name = string.Empty;
        }
        
        /// <summary>
        /// Gets or sets the name.  The name as defined by the Variant schema.
        /// </summary>
        /// <value>The name.</value>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// IExtensibleDataObject member.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>The core model object</returns>
        public DalsaTix.Core.Model.Capture.Variant.VariantFieldIdentity ConvertToCoreModel()
        {
            var coreVariantFieldIdentity = new DalsaTix.Core.Model.Capture.Variant.VariantFieldIdentity();

            // Only Name is passed to the core object. ExtensionData stays on this instance.
            coreVariantFieldIdentity.Name = this.Name;
            return coreVariantFieldIdentity;
        }

        /// <summary>
        /// Convert from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Variant.VariantFieldIdentity coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A null Name on the core object is copied as null.
            this.Name = coreModelObject.Name;
        }
    }
}

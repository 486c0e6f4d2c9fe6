/*
 * Pairs a field identity with a collection of field alternatives for a data contract and converts
 * both to and from the core capture model. The constructor creates both members so conversions can
 * run on an instance built in code. ConvertToCoreModel builds a new core object, while
 * ConvertFromCoreModel writes into the members this instance already holds.
 */
namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using CoreModel = DalsaTix.Core.Model.Capture;
    /// <summary>
    /// The FieldAlternatives class provides way to set FieldAlternatives.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "FieldAlternatives")]
    public class FieldAlternatives : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.FieldAlternatives>
    {
        /// <summary>
        /// Data contract deserialization does not run constructors, so these defaults cover only
        /// instances created in code.
        /// </summary>
        public FieldAlternatives()
        {
            DocumentFieldAlternatives = new FieldAlternativeCollection();

            this.FieldIdentity = new FieldIdentity();
        }

        [DataMember]
        public FieldIdentity FieldIdentity { get; set; }

        [DataMember]
        public FieldAlternativeCollection DocumentFieldAlternatives { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public CoreModel.FieldAlternatives ConvertToCoreModel()
        {
            var documentFieldAlternatives = new CoreModel.FieldAlternatives();
            documentFieldAlternatives.FieldIdentity = this.FieldIdentity.ConvertToCoreModel();
            // The collection converts its items, and each result is added one by one in the order
            // they are yielded.
            foreach (var item in DocumentFieldAlternatives.ConvertToCoreModel())
            {
                documentFieldAlternatives.DocumentFieldAlternatives.Add(item);
            }

            return documentFieldAlternatives;
        }

        public void ConvertFromCoreModel(CoreModel.FieldAlternatives coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Both calls reuse the existing member objects rather than replacing them, so
            // references to them held elsewhere see the new values.
            this.FieldIdentity.ConvertFromCoreModel(coreModelObject.FieldIdentity);
            DocumentFieldAlternatives.ConvertFromCoreModel(coreModelObject.DocumentFieldAlternatives);
        }
    }
}

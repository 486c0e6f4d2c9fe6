/*
 * Holds one alternative entry (page index, confidence and text) for a data contract and copies it
 * to and from the core capture model. ConvertToCoreModel builds a new core object from the current
 * values. ConvertFromCoreModel overwrites this instance in place.
 */
namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    using CoreModel = DalsaTix.Core.Model.Capture;

    /// <summary>
    /// The FieldAlternative class provides way to set FieldAlternative.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "FieldAlternative")]
    public class FieldAlternative : IExtensibleDataObject, ICoreModelConvertible<CoreModel.FieldAlternative>
    {
        /// <summary>
        /// With IsRequired false, a message may leave this member out, and it then keeps its
        /// default value; Order places the three members as 1, 2 and 3.
        /// </summary>
        [DataMember(IsRequired = false, Order = 1)]
        public int PageIndex { get; set; }

        [DataMember(IsRequired = false, Order = 2)]
        public double Confidence { get; set; }

        [DataMember(IsRequired = false, Order = 3)]
        public string Text { get; set; }

        /// <summary>
        /// Keeps members this contract does not declare, so they survive a deserialize and
        /// serialize round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        public CoreModel.FieldAlternative ConvertToCoreModel()
        {
            return new CoreModel.FieldAlternative() { Confidence = Confidence, PageIndex = this.PageIndex, Text = Text };
        }

        public void ConvertFromCoreModel(CoreModel.FieldAlternative coreModelObject)
        {
            // The source is checked for null before any property is assigned.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            Confidence = coreModelObject.Confidence;
            this.PageIndex = coreModelObject.PageIndex;
            Text = coreModelObject.Text;
        }
    }
}

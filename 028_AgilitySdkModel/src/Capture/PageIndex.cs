/*
 * Carries a page's Index on the SDK data contract and copies it to and from the core PageIndex.
 */
namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The position of a page in its document; the SDK form of
    /// <see cref="DalsaTix.Core.Model.Capture.PageIndex"/>.
    /// </summary>
    [DataContract(Name = "PageIndex", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PageIndex : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.PageIndex>
    {
        /// <summary>
        /// Optional on the wire: if the member is absent, deserialization leaves Index at its
        /// default of 0.
        /// </summary>
        [DataMember(Name = "Index", Order = 1, IsRequired = false)]
        public int Index { get; set; }

        /// <summary>
        /// Holds unknown members read during deserialization so that they are written back out on
        /// the next serialization.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.Capture.PageIndex ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Capture.PageIndex { Index = this.Index };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.PageIndex coreModelObject)
        {
            // Runs before the copy, so Index is overwritten only after the argument passes the
            // null check.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Index = coreModelObject.Index;
        }
    }
}

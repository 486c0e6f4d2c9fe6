/*
 * Carries a document type's identity, together with the identities of its classification group and
 * document group, across the SDK contract, and copies them to and from the core summary. Each of
 * the three members is converted by its own identity type, so this class only handles nulls and
 * creates the nested objects. ConvertFromCoreModel overwrites all three members, so one instance
 * can be refilled from several core summaries in turn.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.DocumentTypeSummary"/>: a document type with the
    /// classification group and document group it belongs to.
    /// </summary>
    [DataContract(Name = "DocumentTypeSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentTypeSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.DocumentTypeSummary>
    {
        /// <summary>
        /// Orders 1 to 3 fix the element order in the serialized form, so changing them changes the
        /// wire contract.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public DocumentTypeIdentity Identity { get; set; }

        [DataMember(Name = "ClassificationGroup", Order = 2, IsRequired = false)]
        public ClassificationGroupIdentity ClassificationGroup { get; set; }

        [DataMember(Name = "DocumentGroup", Order = 3, IsRequired = false)]
        public DocumentGroupIdentity DocumentGroup { get; set; }

        /// <summary>
        /// The data contract serializer fills this with elements it does not recognise and writes
        /// them back out when this object is serialized again.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Null members stay null in the core summary.
        /// </summary>
        public DalsaTix.Core.Model.Capture.DocumentTypeSummary ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.DocumentTypeSummary();
            coreModelObject.Identity = this.Identity == null ? null : this.Identity.ConvertToCoreModel();
            coreModelObject.ClassificationGroup = this.ClassificationGroup == null ? null : this.ClassificationGroup.ConvertToCoreModel();
            coreModelObject.DocumentGroup = this.DocumentGroup == null ? null : this.DocumentGroup.ConvertToCoreModel();
            return coreModelObject;
        }

        /// <summary>
        /// Null core members leave the matching SDK member null.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.DocumentTypeSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The member is cleared before the check so that, when this instance is reused and the
            // core Identity is null, a value from an earlier call does not survive. The two group
            // members below follow the same pattern.
            this.Identity = null;
            if (coreModelObject.Identity != null)
            {
                this.Identity = new DocumentTypeIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }

            this.ClassificationGroup = null;
            if (coreModelObject.ClassificationGroup != null)
            {
                this.ClassificationGroup = new ClassificationGroupIdentity();
                this.ClassificationGroup.ConvertFromCoreModel(coreModelObject.ClassificationGroup);
            }

            this.DocumentGroup = null;
            if (coreModelObject.DocumentGroup != null)
            {
                this.DocumentGroup = new DocumentGroupIdentity();
                this.DocumentGroup.ConvertFromCoreModel(coreModelObject.DocumentGroup);
            }
        }
    }
}

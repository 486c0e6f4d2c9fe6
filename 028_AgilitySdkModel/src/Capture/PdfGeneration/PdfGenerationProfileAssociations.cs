/*
 * Converts a PDF generation profile's list of associated processes between the SDK form and the
 * core model form. ConvertToCoreModel builds a new core object and, if the list is present, fills
 * a new core collection from it. ConvertFromCoreModel rejects a null argument and then copies the
 * list back onto this object.
 */
namespace Agility.Sdk.Model.Capture.PdfGeneration
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfileAssociations"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "PdfGenerationProfileAssociations", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PdfGenerationProfileAssociations : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfileAssociations>
    {
        /// <summary>
        /// Gets or sets the associated processes.
        /// </summary>
        [DataMember(Name = "AssociatedProcesses", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessIdentityCollection AssociatedProcesses { get; set; }

        /// <summary>
        /// Keeps any data members received that this contract does not declare, so they survive a
        /// round trip through serialization.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfileAssociations ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfileAssociations();
            if (this.AssociatedProcesses != null)
            {
                // The core collection is created first because ConvertCollectionToCoreModel fills
                // a target that the caller passes in. When the list is null, the core list is left
                // null.
                coreModelObject.AssociatedProcesses = new DalsaTix.Core.Model.Processes.ProcessIdentityCollection();
                this.AssociatedProcesses.ConvertCollectionToCoreModel(coreModelObject.AssociatedProcesses);
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfileAssociations coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A null core list leaves the current AssociatedProcesses as it is; it is not cleared.
            if (coreModelObject.AssociatedProcesses != null)
            {
                // Starts from a new collection, so entries from an earlier list are not mixed into
                // the result.
                this.AssociatedProcesses = new Agility.Sdk.Model.Processes.ProcessIdentityCollection();
                this.AssociatedProcesses.ConvertFromCoreModel(coreModelObject.AssociatedProcesses);
            }
        }
    }
}

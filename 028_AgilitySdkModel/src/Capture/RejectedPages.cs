namespace Agility.Sdk.Model.Capture
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.RejectedPages"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "RejectedPages", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RejectedPages : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.RejectedPages>
    {
        /// <summary>
        /// Gets or sets the has rejected page.
        /// </summary>
        [DataMember(Name = "HasRejectedPage", Order = 1, IsRequired = false)]
        public bool HasRejectedPage { get; set; }

        /// <summary>
        /// Gets or sets the page indexes.
        /// </summary>
        [DataMember(Name = "PageIndexes", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Capture.PageIndexCollection PageIndexes { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.RejectedPages ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.RejectedPages();
            coreModelObject.HasRejectedPage = this.HasRejectedPage;
            if (this.PageIndexes != null)
            {
                coreModelObject.PageIndexes = new DalsaTix.Core.Model.Capture.PageIndexCollection();
                this.PageIndexes.ConvertCollectionToCoreModel(coreModelObject.PageIndexes);
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.RejectedPages coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.HasRejectedPage = coreModelObject.HasRejectedPage;
            if (coreModelObject.PageIndexes != null)
            {
                this.PageIndexes = new Agility.Sdk.Model.Capture.PageIndexCollection();
                this.PageIndexes.ConvertFromCoreModel(coreModelObject.PageIndexes);
            }
        }
    }
}

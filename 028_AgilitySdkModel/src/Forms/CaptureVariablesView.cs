/*
 * Converts a capture variables view between its SDK data-contract shape and the core model,
 * carrying two nullable collections, Columns and Actions. ConvertToCoreModel builds a new core
 * view, while ConvertFromCoreModel fills the current instance. In each direction a fresh target
 * collection is allocated and handed to the source collection's conversion method, and a null
 * collection is skipped.
 */
namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.CaptureVariablesView"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CaptureVariablesView", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaptureVariablesView : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.CaptureVariablesView>
    {
        /// <summary>
        /// Gets or sets the columns.
        /// </summary>
        [DataMember(Name = "Columns", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Forms.FormColumnCollection Columns { get; set; }

        /// <summary>
        /// Gets or sets the actions.
        /// </summary>
        [DataMember(Name = "Actions", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection Actions { get; set; }

        /// <summary>
        /// Holds members the data-contract serializer read but this contract does not declare, so
        /// they survive a serialize round trip; neither conversion copies it.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.CaptureVariablesView ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.CaptureVariablesView();
            // A null Columns leaves the core view's Columns as its constructor set it.
            if (this.Columns != null)
            {
                coreModelObject.Columns = new DalsaTix.Core.Model.Forms.FormColumnCollection();
                // The core collection is allocated first because the conversion call fills the
                // collection it is handed.
                this.Columns.ConvertCollectionToCoreModel(coreModelObject.Columns);
            }
            if (this.Actions != null)
            {
                coreModelObject.Actions = new DalsaTix.Core.Model.Forms.Events.FormActionSummaryCollection();
                this.Actions.ConvertCollectionToCoreModel(coreModelObject.Actions);
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.CaptureVariablesView coreModelObject)
        {
            // The source is checked before any member of this instance is touched.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A null core collection does not clear the matching SDK property, so a value set
            // earlier on this instance stays.
            if (coreModelObject.Columns != null)
            {
                this.Columns = new Agility.Sdk.Model.Forms.FormColumnCollection();
                this.Columns.ConvertFromCoreModel(coreModelObject.Columns);
            }
            if (coreModelObject.Actions != null)
            {
                this.Actions = new Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection();
                this.Actions.ConvertFromCoreModel(coreModelObject.Actions);
            }
        }
    }
}

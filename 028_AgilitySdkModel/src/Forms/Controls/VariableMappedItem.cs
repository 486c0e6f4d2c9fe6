namespace Agility.Sdk.Model.Forms.Controls
{
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Variables;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using System.Runtime.Serialization;

    /// <summary>
    /// Variable mapped item allows mapping of runtime variable with mapped item
    /// </summary>
    [DataContract(Name = "VariableMappedItem", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VariableMappedItem : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.VariableMappedItem>
    {
        /// <summary>
        /// Order fixes the element sequence in the contract, so new members need higher Order
        /// values to keep serialized data readable.
        /// </summary>
        [DataMember(Name = "Identity", Order = 0, IsRequired = false)]
        public VariableIdentity Identity { get; set; }

        [DataMember(Name = "MappedItem", Order = 1, IsRequired = false)]
        public MappedItem MappedItem { get; set; }

        /// <summary>
        /// Gets or sets the extension data object for this class.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Convert SDK object to Core object.
        /// </summary>
        /// <returns>The object of core class after conversion(i.e.<see cref="DalsaTix.Core.Model.Forms.Controls.VariableMappedItem"/>)</returns>
        public DalsaTix.Core.Model.Forms.Controls.VariableMappedItem ConvertToCoreModel()
        {
            // Both members must be set before converting; a null Identity or MappedItem throws
            // here, since neither is checked.
            return new DalsaTix.Core.Model.Forms.Controls.VariableMappedItem()
            {
                Identity = Identity.ConvertToCoreModel(),
                MappedItem = MappedItem.ConvertToCoreModel()
            };
        }

        /// <summary>
        /// Convert Core object to SDK object.
        /// </summary>
        /// <param name="coreModelObject">The object of core class(i.e.<see cref="DalsaTix.Core.Model.Forms.Controls.VariableMappedItem"/>)</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.VariableMappedItem coreModelObject)
        {
            // A null core object leaves this instance untouched instead of throwing, unlike the
            // other converters in this model.
            if (coreModelObject != null)
            {
                // Fresh instances are created so values from an earlier conversion are not mixed
                // with the new ones.
                this.Identity = new VariableIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);

                this.MappedItem = new MappedItem();
                this.MappedItem.ConvertFromCoreModel(coreModelObject.MappedItem);
            }
        }
    }

    /// <summary>
    /// This is collection class for Variable Mapped Item
    /// </summary>
    [CollectionDataContract(Name = "VariableMappedItemCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VariableMappedItemCollection : BaseCollection<VariableMappedItem, DalsaTix.Core.Model.Forms.Controls.VariableMappedItem>
    {
        public VariableMappedItemCollection()
        {
        }
    }
}

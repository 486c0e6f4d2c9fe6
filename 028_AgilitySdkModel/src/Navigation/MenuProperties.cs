namespace Agility.Sdk.Model.Navigation
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The item size of a navigation menu; the SDK form of <see cref="DalsaTix.Core.Model.Navigation.menuproperties"/>.
    /// </summary>
    [DataContract(Name = "MenuProperties", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MenuProperties : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Navigation.menuproperties>
    {
        /// <summary>
        /// Gets or sets the width of a menu item.
        /// </summary>
        [DataMember(Name = "ItemWidth", Order = 1, IsRequired = false)]
        public int ItemWidth { get; set; }

        /// <summary>
        /// Gets or sets the height of a menu item.
        /// </summary>
        [DataMember(Name = "ItemHeight", Order = 2, IsRequired = false)]
        public int ItemHeight { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Navigation.menuproperties ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Navigation.menuproperties();
            coreModelObject.itemwidth = this.ItemWidth;
            coreModelObject.itemheight = this.ItemHeight;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Navigation.menuproperties coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ItemWidth = coreModelObject.itemwidth;
            this.ItemHeight = coreModelObject.itemheight;
        }
    }
}

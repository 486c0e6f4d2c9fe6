namespace Agility.Sdk.Model.Forms.Controls
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Controls.ToolBarButton"/>.
    /// </summary>
    [DataContract(Name = "ToolBarButton", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ToolBarButton : ToolBarControlItem, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolBarButton"/> class with its control type, as the core item sets it.
        /// </summary>
        public ToolBarButton()
        {
            this.ControlType = (short)DalsaTix.Core.Model.Enumerations.FormControlType.ToolBarButton;
            this.ChildItems = new ToolBarMenuItemCollection();
        }

        /// <summary>
        /// Gets or sets the menu items under the button.
        /// </summary>
        [DataMember(Name = "ChildItems", Order = 0, IsRequired = false)]
        public ToolBarMenuItemCollection ChildItems { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Controls.ToolBarButton();
            this.ConvertToCoreModel(coreModelObject);
            if (this.ChildItems != null)
            {
                coreModelObject.ChildItems = new DalsaTix.Core.Model.Forms.Controls.ToolBarMenuItemCollection();
                this.ChildItems.ConvertToCoreModel().ForEach(x => coreModelObject.ChildItems.Add((DalsaTix.Core.Model.Forms.Controls.ToolBarMenuItem)x));
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            base.ConvertFromCoreModel(coreModelObject);
            var coreButton = (DalsaTix.Core.Model.Forms.Controls.ToolBarButton)coreModelObject;
            if (coreButton.ChildItems != null)
            {
                this.ChildItems = new ToolBarMenuItemCollection();
                this.ChildItems.ConvertFromCoreModel(coreButton.ChildItems);
            }
        }
    }

    /// <summary>
    /// A collection of <see cref="ToolBarButton"/>.
    /// </summary>
    [CollectionDataContract(Name = "ToolBarButtonCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ToolBarButtonCollection : BaseCollection<ToolBarButton, DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
    }

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Controls.ToolBarMenuItem"/>.
    /// </summary>
    [DataContract(Name = "ToolBarMenuItem", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ToolBarMenuItem : ToolBarControlItem, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolBarMenuItem"/> class with its control type, as the core item sets it.
        /// </summary>
        public ToolBarMenuItem()
        {
            this.ControlType = (short)DalsaTix.Core.Model.Enumerations.FormControlType.ToolBarMenuItem;
        }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Controls.ToolBarMenuItem();
            this.ConvertToCoreModel(coreModelObject);
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            base.ConvertFromCoreModel(coreModelObject);
        }
    }

    /// <summary>
    /// A collection of <see cref="ToolBarMenuItem"/>.
    /// </summary>
    [CollectionDataContract(Name = "ToolBarMenuItemCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ToolBarMenuItemCollection : BaseCollection<ToolBarMenuItem, DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
    }
}

namespace Agility.Sdk.Model.Server
{
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Represents a Node Color Object
    /// </summary>
    [DataContract(Namespace = "http://www.services.example/agility/services/sdk", Name = "NodeColor")]
    public class NodeColor : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.NodeColor>
    {
        /// <summary>
        /// Gets or sets the node color group.
        /// </summary>
        /// <value>
        /// The node color group.
        /// </value>
        [DataMember(Name = "NodeColorGroup", IsRequired = false, Order = 1)]
        public short NodeColorGroup { get; set; }

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        /// <value>
        /// The color.
        /// </value>
        [DataMember(Name = "Color", IsRequired = false, Order = 2)]
        public string Color { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>
        /// The extension data.
        /// </value>
        /// <returns>A reference to an object that stores any extra data that may be added.</returns>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>
        /// The converted core model object.
        /// </returns>
        public DalsaTix.Core.Model.Server.NodeColor ConvertToCoreModel()
        {
            // The cast from short to the enum does not check that the value is a defined member.
            // Any short passes through unchanged and comes back by the reverse cast.
            return new DalsaTix.Core.Model.Server.NodeColor()
                       {
                           Color = this.Color,
                           NodeColorGroup = (DalsaTix.Core.Model.Enumerations.NodeColorGroup)this.NodeColorGroup
                       };
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        /// <exception cref="T:System.ArgumentNullException">If argument is null.</exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.NodeColor coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Color = coreModelObject.Color;
            // The cast to short is unchecked by default. An enum value that does not fit in a
            // short would wrap instead of throwing.
            this.NodeColorGroup = (short)coreModelObject.NodeColorGroup;
        }
    }
}

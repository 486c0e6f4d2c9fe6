namespace Agility.Sdk.Model.MessageFlows
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using CoreMessageFlows = DalsaTix.Core.Model.MessageFlows;

    /// <summary>
    /// Identifies a message flow; the SDK form of <see cref="CoreMessageFlows.MessageFlowIdentity"/>.
    /// </summary>
    [DataContract(Name = "MessageFlowIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MessageFlowIdentity : IExtensibleDataObject, ICoreModelConvertible<CoreMessageFlows.MessageFlowIdentity>
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public CoreMessageFlows.MessageFlowIdentity ConvertToCoreModel()
        {
            var coreModelObject = new CoreMessageFlows.MessageFlowIdentity();
            coreModelObject.Id = this.Id;
            coreModelObject.Name = this.Name;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(CoreMessageFlows.MessageFlowIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
        }
    }

    /// <summary>
    /// A message flow between two pools of a process; the SDK form of <see cref="CoreMessageFlows.MessageFlow"/>.
    /// </summary>
    [DataContract(Name = "MessageFlow", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MessageFlow : IExtensibleDataObject, ICoreModelConvertible<CoreMessageFlows.MessageFlow>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public MessageFlowIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the id of the origin.
        /// </summary>
        [DataMember(Name = "OriginId", Order = 2, IsRequired = false)]
        public string OriginId { get; set; }

        /// <summary>
        /// Gets or sets the id of the destination.
        /// </summary>
        [DataMember(Name = "DestinationId", Order = 3, IsRequired = false)]
        public string DestinationId { get; set; }

        /// <summary>
        /// Gets or sets the position, the value of the core flow direction.
        /// </summary>
        [DataMember(Name = "Position", Order = 4, IsRequired = false)]
        public short Position { get; set; }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        [DataMember(Name = "Text", Order = 5, IsRequired = false)]
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the X position of the origin.
        /// </summary>
        [DataMember(Name = "OriginX", Order = 6, IsRequired = false)]
        public double OriginX { get; set; }

        /// <summary>
        /// Gets or sets the Y position of the origin.
        /// </summary>
        [DataMember(Name = "OriginY", Order = 7, IsRequired = false)]
        public double OriginY { get; set; }

        /// <summary>
        /// Gets or sets the X position of the destination.
        /// </summary>
        [DataMember(Name = "DestinationX", Order = 8, IsRequired = false)]
        public double DestinationX { get; set; }

        /// <summary>
        /// Gets or sets the Y position of the destination.
        /// </summary>
        [DataMember(Name = "DestinationY", Order = 9, IsRequired = false)]
        public double DestinationY { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public CoreMessageFlows.MessageFlow ConvertToCoreModel()
        {
            var coreModelObject = new CoreMessageFlows.MessageFlow();
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }

            coreModelObject.OriginId = this.OriginId;
            coreModelObject.DestinationId = this.DestinationId;
            coreModelObject.Position = (DalsaTix.Core.Model.Enumerations.MessageFlowDirection)this.Position;
            coreModelObject.Text = this.Text;
            coreModelObject.OriginX = this.OriginX;
            coreModelObject.OriginY = this.OriginY;
            coreModelObject.DestinationX = this.DestinationX;
            coreModelObject.DestinationY = this.DestinationY;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(CoreMessageFlows.MessageFlow coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Identity = null;
            if (coreModelObject.Identity != null)
            {
                this.Identity = new MessageFlowIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }

            this.OriginId = coreModelObject.OriginId;
            this.DestinationId = coreModelObject.DestinationId;
            this.Position = (short)coreModelObject.Position;
            this.Text = coreModelObject.Text;
            this.OriginX = coreModelObject.OriginX;
            this.OriginY = coreModelObject.OriginY;
            this.DestinationX = coreModelObject.DestinationX;
            this.DestinationY = coreModelObject.DestinationY;
        }
    }

    /// <summary>
    /// The message flows of a process.
    /// </summary>
    [CollectionDataContract(Name = "MessageFlowCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MessageFlowCollection : BaseCollection<MessageFlow, CoreMessageFlows.MessageFlow>
    {
    }
}

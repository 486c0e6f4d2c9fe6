using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture.Import
{

	using Agility.Common.Validation;
	using Model.Interfaces.CoreModelConversion;
	using Model.Tenants;

	using obj = DalsaTix.Core.Model.Capture.Import;

    /// <summary>
    /// This class represents the MessageConnectorPool
    /// </summary>
	[DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MessageConnectorPool : IExtensibleDataObject, ICoreModelConvertible<obj.MessageConnectorPool>
    {
        #region Constructor

        /// <summary>
        /// Identity and the connector collection are created here because ConvertToCoreModel uses
        /// both without null checks. DataCenterIdentity stays null until it is set.
        /// </summary>
        public MessageConnectorPool()
        {
			this.Identity = new MessageConnectorPoolIdentity();
			this.MessageConnectorCollection = new ImportMessageConnectorCollection();
        }

        /// <summary>
        /// Deserialization skips the constructor, so the same defaults are created here.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
			this.Identity = new MessageConnectorPoolIdentity();
			this.MessageConnectorCollection = new ImportMessageConnectorCollection();
        }
        #endregion

        /// <summary>
        /// Gets or sets the Identity property
        /// </summary>
		[DataMember(Name = "Identity", Order = 0, IsRequired = false)]
		public MessageConnectorPoolIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the MessageConnectorCollection property
        /// </summary>
		[DataMember(Name = "MessageConnectorCollection", Order = 1, IsRequired = false)]
		public ImportMessageConnectorCollection MessageConnectorCollection { get; set; }

		/// <summary>
		/// Gets or sets the identifier for the datacenter that this message connector pool will use.
		/// </summary>
		[DataMember(Name = "DataCenterIdentity", Order = 2, IsRequired = false)]
		public DataCenterIdentity DataCenterIdentity { get; set; }

        /// <summary>
        /// Gets or sets the message connector pool status.
        /// </summary>
		[DataMember(Name = "Status", Order = 3, IsRequired = false)]
		public short Status { get; set; }

        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

		#region ICoreModelConvertible<DalsaTix.Core.Model.Capture.Import.MessageConnectorPool> Members

        /// <summary>
        /// Converts this object to an equivalent core model object
        /// </summary>
        public obj.MessageConnectorPool ConvertToCoreModel()
        {
            // This local reuses the alias name obj, and from here on obj refers to the new pool
            // instance.
            obj.MessageConnectorPool obj = new obj.MessageConnectorPool();

			// Requires Identity and MessageConnectorCollection to be non-null. A null in either
			// throws here.
			obj.Identity = this.Identity.ConvertToCoreModel();
			DalsaTix.Core.Model.BaseCollection<obj.ImportMessageConnector> connectors = this.MessageConnectorCollection.ConvertToCoreModel();
			foreach (obj.ImportMessageConnector connector in connectors)
				obj.MessageConnectorCollection.Add(connector);
			// DataCenterIdentity is optional, and when it is null the core default is kept.
			if(this.DataCenterIdentity != null)
				obj.DataCenterIdentity = this.DataCenterIdentity.ConvertToCoreModel();
			// The short status is cast to the enum with no range check, so undefined values pass
			// through.
			obj.Status = (DalsaTix.Core.Model.Enumerations.MessageConnectorPoolStatus)this.Status;

            return obj;
        }

        /// <summary>
        /// Converts from an equivilant core model object
        /// </summary>
        public void ConvertFromCoreModel(obj.MessageConnectorPool coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			// Converts into the existing Identity. A null core Identity is passed on unchecked.
			this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
			// A null core collection leaves the current connectors untouched.
			if(coreModelObject.MessageConnectorCollection != null)
				this.MessageConnectorCollection.ConvertFromCoreModel(coreModelObject.MessageConnectorCollection);
			if(coreModelObject.DataCenterIdentity != null)
			{
				this.DataCenterIdentity = new DataCenterIdentity();
				this.DataCenterIdentity.ConvertFromCoreModel(coreModelObject.DataCenterIdentity);
			}
			this.Status = (short)coreModelObject.Status;
        }
        #endregion
    }
}

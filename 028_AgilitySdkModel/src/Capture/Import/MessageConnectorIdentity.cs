using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture.Import
{
    using Agility.Common.Validation;

    using Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// This class represents the MessageConnectorIdentity
    /// </summary>
	[DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MessageConnectorIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Import.MessageConnectorIdentity>
    {
        #region Constructor

        /// <summary>
        /// Id and Name start null. Both are strings and are copied verbatim in each direction.
        /// </summary>
        public MessageConnectorIdentity()
        {
        }
        #endregion

		/// <summary>
        /// Gets or sets the id of the message connector
        /// </summary>
        [DataMember(Name = "Id", Order = 0, IsRequired = false)]
		public string Id { get; set; }

		/// <summary>
        /// Gets or sets the name of the message connector
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
		public string Name { get; set; }

        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

		#region ICoreModelConvertible<DalsaTix.Core.Model.Capture.Import.MessageConnectorIdentity> Members

        /// <summary>
        /// Converts this object to an equivalent core model object
        /// </summary>
        public DalsaTix.Core.Model.Capture.Import.MessageConnectorIdentity ConvertToCoreModel()
		{
            // This is a plain copy with no checks, so a null Id or Name is passed to the core
            // model unchanged.
            return new DalsaTix.Core.Model.Capture.Import.MessageConnectorIdentity()
            {
                Id = this.Id,
                Name = this.Name
            };
		}

        /// <summary>
        /// Converts from an equivilant core model object
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Import.MessageConnectorIdentity coreModelObject)
        {
            // Throws on null before either member is overwritten.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
        }
        #endregion
    }
}

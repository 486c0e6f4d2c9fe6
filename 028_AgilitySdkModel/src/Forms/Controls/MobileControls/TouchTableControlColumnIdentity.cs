using System.Linq;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Forms.Controls.MobileControls
{
    /// <summary>
    /// The mobile table control column identity
    /// </summary>
    [DataContract(Name = "TouchTableControlColumnIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TouchTableControlColumnIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchTableControlColumnIdentity>
    {
        #region properties

        /// <summary>
        /// The extension data object value.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        [DataMember]
        public string Id { get; set; }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="TouchTableControlColumnIdentity"/> class.
        /// </summary>
        public TouchTableControlColumnIdentity()
        {
            // Every new instance gets a fresh generated id, so deserialized or converted instances
            // overwrite it afterwards.
            Id = GuidGenerator.GenerateGuid();
        }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets or sets the extension object data
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData
        {
            get
            {
                // Holds members not known to this contract so they survive a round trip through an
                // older or newer client.
                return extensionDataObjectvalue;
            }

            set
            {
                extensionDataObjectvalue = value;
            }
        }
        #endregion

        /// <summary>
        /// Converts to core models.
        /// </summary>
        /// <returns>TouchTableControlColumnIdentity.</returns>
        public DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchTableControlColumnIdentity ConvertToCoreModel()
        {
            var columnIdentity = new DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchTableControlColumnIdentity();
            // Only the id is carried across; the core object's own constructor defaults apply to
            // everything else.
            columnIdentity.Id = Id;
            return columnIdentity;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchTableControlColumnIdentity coreModelObject)
        {
            // A null core object is rejected before the id is read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            Id = coreModelObject.Id;
        }
    }
}

using System.Diagnostics.CodeAnalysis;

namespace Agility.Sdk.Model.Integration.CCM
{
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;

    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    using Core = DalsaTix.Core.Model.Integration.CCM;

    /// <summary>
    /// Defines a list of letter senders
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMSender : ICoreModelConvertible<Core.CCMSender>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CCMSender" /> class.
        /// </summary>
        public CCMSender()
        {
            this.ContactItems = new CCMContactItemCollection();
        }

        /// <summary>
        /// Gets or sets the contact items.
        /// </summary>
        [DataMember(Name = "ContactItems", Order = 0, IsRequired = false)]
        public CCMContactItemCollection ContactItems { get; set; }

        /// <summary>
        /// Converts the object to a DTO into a core object.
        /// </summary>
        /// <returns>
        /// The converted object.
        /// </returns>
        public Core.CCMSender ConvertToCoreModel()
        {
            // A sender carries only contact items, so ContactItems is the only member to convert.
            Core.CCMSender ccmSender = new Core.CCMSender();

            // A null ContactItems is tolerated. The core sender then keeps whatever ContactItems
            // its constructor gives it.
            if (this.ContactItems != null)
            {
                // Fills the ContactItems collection of the core sender in place, so that
                // collection must already exist.
                this.ContactItems.ConvertCollectionToCoreModel(ccmSender.ContactItems);
            }

            return ccmSender;
        }

        /// <summary>
        /// ConvertFromCoreModel model from a core object.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(Core.CCMSender coreModelObject)
        {
            /// Validate arguments
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.ContactItems = new CCMContactItemCollection();
            this.ContactItems.ConvertFromCoreModel(coreModelObject.ContactItems);
        }
    }
}

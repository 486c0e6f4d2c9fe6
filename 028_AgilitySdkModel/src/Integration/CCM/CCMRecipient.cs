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
    /// Defines a list of letter recipents
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMRecipient : ICoreModelConvertible<Core.CCMRecipient>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CCMRecipient" /> class.
        /// </summary>
        public CCMRecipient()
        {
            // ContactItems is created up front so a fresh recipient converts with an empty contact
            // list.
            this.ContactItems = new CCMContactItemCollection();
        }

        /// <summary>
        /// Gets or sets the RecipientType <see cref="string"/> value that represents the CCM RecipientType.
        /// </summary>
        [DataMember(Name = "RecipientType", Order = 0, IsRequired = false)]
        public string RecipientType { get; set; }

        /// <summary>
        /// Gets or sets the contact items.
        /// </summary>
        [DataMember(Name = "ContactItems", Order = 1, IsRequired = false)]
        public CCMContactItemCollection ContactItems { get; set; }

        /// <summary>
        /// Converts the object to a DTO into a core object.
        /// </summary>
        /// <returns>
        /// The converted object.
        /// </returns>
        public Core.CCMRecipient ConvertToCoreModel()
        {
            Core.CCMRecipient ccmRecipient = new Core.CCMRecipient();

            ccmRecipient.RecipientType = this.RecipientType;
            // A null ContactItems is tolerated. The core recipient then keeps whatever
            // ContactItems its constructor gives it.
            if (this.ContactItems != null)
            {
                // Fills the ContactItems collection of the core recipient in place, so that
                // collection must already exist.
                this.ContactItems.ConvertCollectionToCoreModel(ccmRecipient.ContactItems);
            }

            return ccmRecipient;
        }

        /// <summary>
        /// ConvertFromCoreModel model from a core object.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(Core.CCMRecipient coreModelObject)
        {
            /// Validate arguments
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.RecipientType = coreModelObject.RecipientType;
            if (coreModelObject.ContactItems != null)
            {
                this.ContactItems = new CCMContactItemCollection();
                this.ContactItems.ConvertFromCoreModel(coreModelObject.ContactItems);
            }
        }
    }
}

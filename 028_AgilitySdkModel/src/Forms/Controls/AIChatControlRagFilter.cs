namespace Agility.Sdk.Model.Forms.Controls
{
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using System.Runtime.Serialization;

    /// <summary>
    /// Contains RAG filter settings.
    /// </summary>
    [DataContract(Name = "AIChatControlRagFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AIChatControlRagFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.AIChatControlRagFilter>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AIChatControlRagFilter"/> class.
        /// </summary>
        public AIChatControlRagFilter()
        {
            // Identifier is created up front because ConvertFromCoreModel fills it in place
            // instead of allocating it.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the RAG index field identifier.
        /// </summary>
        [DataMember(Name = "IndexFieldId", Order = 0, IsRequired = false)]
        public string IndexFieldId { get; set; }

        /// <summary>
        /// Gets or sets the ai chat control filter identity.
        /// </summary>
        [DataMember(Name = "Identifier", Order = 1, IsRequired = false)]
        public MappedItem Identifier { get; set; }

        /// <summary>
        /// Gets or sets the index field operator.
        /// </summary>
        [DataMember(Name = "IndexFieldOperator", Order = 2, IsRequired = false)]
        public short IndexFieldOperator { get; set; }

        /// <summary>
        /// Gets or sets the extension data object for this class.
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Performs a conversion creating a CoreModel object from this class type.
        /// </summary>
        /// <returns>The core object after conversion.</returns>
        public DalsaTix.Core.Model.Forms.Controls.AIChatControlRagFilter ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Controls.AIChatControlRagFilter coreObject = new DalsaTix.Core.Model.Forms.Controls.AIChatControlRagFilter();

            coreObject.IndexFieldId = this.IndexFieldId;
            if (this.Identifier != null)
            {
                coreObject.Identifier = this.Identifier.ConvertToCoreModel();
            }

            // The short is cast straight to the core enum without a range check; any value, known
            // or not, passes through, and the reverse cast keeps it.
            coreObject.IndexFieldOperator = (DalsaTix.Core.Model.Enumerations.IndexFieldOperatorType)this.IndexFieldOperator;

            return coreObject;
        }

        /// <summary>
        /// Converts the given core model object in to current SDK object.
        /// </summary>
        /// <param name="coreModelObject">The core object to be converted.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.AIChatControlRagFilter coreModelObject)
        {
            // Validate
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Convert
            this.IndexFieldId = coreModelObject.IndexFieldId;
            // If Identifier was set to null after construction, this call throws whenever the core
            // filter has an identifier.
            if (coreModelObject.Identifier != null)
            {
                this.Identifier.ConvertFromCoreModel(coreModelObject.Identifier);
            }

            // An enum value outside the short range would overflow this unchecked cast silently.
            this.IndexFieldOperator = (short)coreModelObject.IndexFieldOperator;
        }

        /// <summary>
        /// Performs class initialization.
        /// </summary>
        private void Initialize()
        {
            this.Identifier = new MappedItem();
        }
    }
}

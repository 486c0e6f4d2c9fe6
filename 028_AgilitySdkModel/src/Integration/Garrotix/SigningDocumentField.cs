namespace Agility.Sdk.Model.Integration.Garrotix
{
    using System.CodeDom.Compiler;
    using DalsaTix.Core.Model.Interfaces;
    using Agility.Sdk.Model.Interfaces;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Garrotix Signing Document Field
    /// </summary>
    [DataContract(Name = "SigningDocumentField", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SigningDocumentField : IExtensibleDataObject, Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Integration.Garrotix.SigningDocumentField>
    {

        #region Constructors and Destructor
        /// <summary>
        /// Initializes a new instance of the <see cref="SigningDocumentField"/> class.
        /// </summary>
        public SigningDocumentField()
        {

        }
        #endregion Constructors and Destructor

        #region Public Properties
        /// <summary>
        /// Gets and sets the Id property.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets and sets the Name property.
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets and sets the Value.
        /// </summary>
        [DataMember(Name = "Value", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Common.PropertyValueSource Value { get; set; }

        /// <summary>
        /// Gets and sets the SignerId.
        /// </summary>
        [DataMember(Name = "SignerId", Order = 4, IsRequired = false)]
        public string SignerId { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion Public Properties

        #region Public Methods
        /// <summary>
        /// Converts this SDK model type to a Core Model type.
        /// </summary>
        /// <returns>Core Model</returns>
        public DalsaTix.Core.Model.Integration.Garrotix.SigningDocumentField ConvertToCoreModel()
        {
            // Id, Name and SignerId are copied as plain strings. Null stays null and no format is
            // checked.
            DalsaTix.Core.Model.Integration.Garrotix.SigningDocumentField coreModelObject = new DalsaTix.Core.Model.Integration.Garrotix.SigningDocumentField();
            coreModelObject.Name = this.Name;
            coreModelObject.Id = this.Id;
            coreModelObject.SignerId = this.SignerId;
            // A field without a Value is sent with the core default value.
            if (null != this.Value)
            {
                coreModelObject.Value = this.Value.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Converts a Core Model type to an SDK type.
        /// </summary>
        /// <param name="coreModelObject">Core Model</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Needed", MessageId = "0")]
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.Garrotix.SigningDocumentField coreModelObject)
        {
            // Precondition: coreModelObject is not null. There is no argument check.
            this.Name = coreModelObject.Name;
            this.Id = coreModelObject.Id;
            this.SignerId = coreModelObject.SignerId;
            // A null core value keeps the current SDK Value rather than clearing it.
            if (null != coreModelObject.Value)
            {
                this.Value = new Agility.Sdk.Model.Common.PropertyValueSource();
                this.Value.ConvertFromCoreModel(coreModelObject.Value);
            }
        } 
        #endregion Public Methods
        }

    /// <summary>
    /// This collection type is used for both text and checkbox fields.
    /// </summary>
    [CollectionDataContract(Name = "SigningDocumentFieldCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SigningDocumentFieldCollection : BaseCollection<SigningDocumentField, DalsaTix.Core.Model.Integration.Garrotix.SigningDocumentField>
    {
    }
}

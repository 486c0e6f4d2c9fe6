namespace Agility.Sdk.Model.Integration.Garrotix
{
    using System.CodeDom.Compiler;
    using DalsaTix.Core.Model.Interfaces;
    using Agility.Sdk.Model.Interfaces;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Garrotix Signing Document
    /// </summary>
    [DataContract(Name = "SigningDocument", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SigningDocument : IExtensibleDataObject, Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Integration.Garrotix.SigningDocument>
    {
        #region Constructors and Destructor
        /// <summary>
        /// Initializes a new instance of the <see cref="SigningDocument"/> class.
        /// </summary>
        public SigningDocument()
        {
            // Both field lists start non-null, because ConvertFromCoreModel calls them without
            // checks.
            TextFields = new SigningDocumentFieldCollection();
            CheckboxFields = new SigningDocumentFieldCollection();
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
        /// Gets and sets the Text Fields.
        /// </summary>
        [DataMember(Name = "TextFields", Order = 3, IsRequired = false)]
        public SigningDocumentFieldCollection TextFields { get; set; }

        /// <summary>
        /// Gets and sets the Checkbox Fields.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Naming",
            "CA1702:CompoundWordsShouldBeCasedCorrectly",
            Justification = "Needed",
            MessageId = "Checkbox")]
        [DataMember(Name = "CheckboxFields", Order = 4, IsRequired = false)]
        public SigningDocumentFieldCollection CheckboxFields { get; set; }

        /// <summary>
        /// Gets and sets the Input Document.
        /// </summary>
        [DataMember(Name = "InputDocument", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Variables.VariableIdentity InputDocument { get; set; }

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
        public DalsaTix.Core.Model.Integration.Garrotix.SigningDocument ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Integration.Garrotix.SigningDocument coreModelObject = new DalsaTix.Core.Model.Integration.Garrotix.SigningDocument();
            coreModelObject.Name = this.Name;
            coreModelObject.Id = this.Id;
            // The fields are written into the collections that the new core object already owns.
            // A null collection, which deserialization leaves when the member is absent, is skipped.
            if (null != this.TextFields)
            {
                this.TextFields.ConvertCollectionToCoreModel(coreModelObject.TextFields);
            }
            if (null != this.CheckboxFields)
            {
                this.CheckboxFields.ConvertCollectionToCoreModel(coreModelObject.CheckboxFields);
            }
            // InputDocument is optional and only converted when set.
            if (null != this.InputDocument)
            {
                coreModelObject.InputDocument = this.InputDocument.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Converts a Core Model type to an SDK type.
        /// </summary>
        /// <param name="coreModelObject">Core Model</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Needed", MessageId = "0")]
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.Garrotix.SigningDocument coreModelObject)
        {
            // Precondition: coreModelObject is not null. There is no argument check.
            this.Name = coreModelObject.Name;
            this.Id = coreModelObject.Id;
            // Core fields are added to the existing SDK collections, which are not recreated here
            // as they are in SignDocTemplateSettings2.
            this.TextFields.ConvertFromCoreModel(coreModelObject.TextFields);
            this.CheckboxFields.ConvertFromCoreModel(coreModelObject.CheckboxFields);
            // A null core document leaves the current InputDocument unchanged.
            if (null != coreModelObject.InputDocument)
            {
                this.InputDocument = new Agility.Sdk.Model.Variables.VariableIdentity();
                this.InputDocument.ConvertFromCoreModel(coreModelObject.InputDocument);
            }
        } 
        #endregion Public Methods
        }

    /// <summary>
    /// SigningDocument Collection
    /// </summary>
    [CollectionDataContract(Name = "SigningDocumentCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SigningDocumentCollection : BaseCollection<SigningDocument, DalsaTix.Core.Model.Integration.Garrotix.SigningDocument>
    {
    }
}

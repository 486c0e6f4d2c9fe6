namespace Agility.Sdk.Model.Integration.PerceptiveContent
{
    using System.Runtime.Serialization;


    using Agility.Common.Validation;

    using Agility.Sdk.Model.Integration;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;


    /// <summary>
    /// The SDK find documents input
    /// </summary>
    [DataContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "FindDocumentsInput")]
    public class FindDocumentsInput : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.PerceptiveContent.FindDocumentsInput>
    {
        #region Data Members

        /// <summary>
        /// Gets or sets the view identity.
        /// </summary>
        /// <value>The view identity.</value>
        [DataMember(Name = "ViewIdentity", Order = 1, IsRequired = false)]
        public ViewIdentity ViewIdentity { get; set; }

        /// <summary>
        /// Gets or sets the document type id.
        /// </summary>
        /// <value>The document type id.</value>
        [DataMember(Name = "DocumentTypeId", Order = 2, IsRequired = false)]
        public string DocumentTypeId { get; set; }

        /// <summary>
        /// Gets or sets the query.
        /// </summary>
        /// <value>The query.</value>
        [DataMember(Name = "Query", Order = 3, IsRequired = false)]
        public string Query { get; set; }

        /// <summary>
        /// Gets or sets the fields.
        /// </summary>
        /// <value>The fields.</value>
        [DataMember(Name = "Fields", Order = 4, IsRequired = false)]
        public IntegrationDataCollection Fields { get; set; }

        #endregion

        #region IExtensibleDataObject
        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        /// <summary>
        /// The convert to coremodel.
        /// </summary>
        /// <returns>The core model.</returns>
        public DalsaTix.Core.Model.Integration.PerceptiveContent.FindDocumentsInput ConvertToCoreModel()
        {
            // The server-side object is created first because Fields is filled into its existing
            // collection.
            var findDocumentsInput = new DalsaTix.Core.Model.Integration.PerceptiveContent.FindDocumentsInput();

            // A null ViewIdentity leaves the server-side one as constructed instead of converting
            // an empty object.
            if (this.ViewIdentity != null)
            {
                findDocumentsInput.ViewIdentity = this.ViewIdentity.ConvertToCoreModel();
            }

            findDocumentsInput.DocumentTypeId = this.DocumentTypeId;

            findDocumentsInput.Query = this.Query;

            // Fields is skipped when null; otherwise items go into the target's own collection,
            // which must already exist.
            if (this.Fields != null)
            {
                this.Fields.ConvertCollectionToCoreModel(findDocumentsInput.Fields);
            }

            return findDocumentsInput;
        }


        /// <summary>
        /// The convert from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        /// <exception cref="ArgumentNullException">Null argument exception</exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.PerceptiveContent.FindDocumentsInput coreModelObject)
        {
            // Throws on null before any property is changed.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // When the source has no view, ViewIdentity here is left as it was, not cleared to
            // null.
            if (coreModelObject.ViewIdentity != null)
            {
                this.ViewIdentity = new ViewIdentity();
                this.ViewIdentity.ConvertFromCoreModel(coreModelObject.ViewIdentity);
            }

            this.DocumentTypeId = coreModelObject.DocumentTypeId;

            this.Query = coreModelObject.Query;

            // Fields is always replaced with a new collection, unlike ViewIdentity; the source's
            // Fields is passed on without a null check here.
            this.Fields = new IntegrationDataCollection();
            this.Fields.ConvertFromCoreModel(coreModelObject.Fields);
        }
    }
}

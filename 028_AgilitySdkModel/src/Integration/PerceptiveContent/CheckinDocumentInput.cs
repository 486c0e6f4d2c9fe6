namespace Agility.Sdk.Model.Integration.PerceptiveContent
{
    using System.Runtime.Serialization;


    using Agility.Common.Validation;

    using Agility.Sdk.Model.Integration;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;


    /// <summary>
    /// The SDK checkin document input
    /// </summary>
    [DataContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "CheckinDocumentInput")]
    public class CheckinDocumentInput : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.PerceptiveContent.CheckinDocumentInput>
    {
        #region Data Members

        /// <summary>
        /// Gets or sets the document id.
        /// </summary>
        /// <value>The document id.</value>
        [DataMember(Name = "DocumentId", Order = 1, IsRequired = false)]
        public string DocumentId { get; set; }

        /// <summary>
        /// Gets or sets the comments.
        /// </summary>
        /// <value>The comments.</value>
        [DataMember(Name = "Comments", Order = 2, IsRequired = false)]
        public string Comments { get; set; }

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
        public DalsaTix.Core.Model.Integration.PerceptiveContent.CheckinDocumentInput ConvertToCoreModel()
        {
            // Produces a new server-side input holding the same two strings. A null DocumentId is
            // passed through, and it is not checked at this point.
            return new DalsaTix.Core.Model.Integration.PerceptiveContent.CheckinDocumentInput    
            {
                DocumentId = this.DocumentId,
                Comments = this.Comments,
            };
        }


        /// <summary>
        /// The convert from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        /// <exception cref="ArgumentNullException">Null argument exception</exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.PerceptiveContent.CheckinDocumentInput coreModelObject)
        {
            // Validation happens first, so a null argument throws without changing DocumentId or
            // Comments.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Copies as is, with no trimming or null handling; whatever the server side holds ends
            // up on the wire.
            DocumentId = coreModelObject.DocumentId;

            Comments = coreModelObject.Comments;
        }
    }
}

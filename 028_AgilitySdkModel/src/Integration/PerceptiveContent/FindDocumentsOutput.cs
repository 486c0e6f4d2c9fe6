namespace Agility.Sdk.Model.Integration.PerceptiveContent
{
    using System.Runtime.Serialization;


    using Agility.Common.Validation;

    using Agility.Sdk.Model.Integration;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Server;


    /// <summary>
    /// The SDK find documents output
    /// </summary>
    [DataContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "FindDocumentsOutput")]
    public class FindDocumentsOutput : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.PerceptiveContent.FindDocumentsOutput>
    {
        #region Data Members

        /// <summary>
        /// Gets or sets the document ids.
        /// </summary>
        /// <value>The document ids.</value>
        [DataMember(Name = "DocumentIds", Order = 1, IsRequired = false)]
        public StringCollection DocumentIds { get; set; }

        /// <summary>
        /// Gets or sets the number of documents.
        /// </summary>
        /// <value>The number of documents.</value>
        [DataMember(Name = "NumberOfDocuments", Order = 2, IsRequired = false)]
        public int NumberOfDocuments { get; set; }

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
        public DalsaTix.Core.Model.Integration.PerceptiveContent.FindDocumentsOutput ConvertToCoreModel()
        {
            // The result starts with no ids; DocumentIds is set only when this side has a list.
            var findDocumentsOutput = new DalsaTix.Core.Model.Integration.PerceptiveContent.FindDocumentsOutput();

            // A null DocumentIds leaves the server-side list as constructed rather than making an
            // empty one, so null and empty stay distinct.
            if (this.DocumentIds != null)
            {
                findDocumentsOutput.DocumentIds = new DalsaTix.Core.Model.StringCollection();

                // Ids are copied one by one into a new collection, so the two sides never share a
                // list; order and duplicates are kept.
                foreach (var documentId in this.DocumentIds)
                {
                    findDocumentsOutput.DocumentIds.Add(documentId);
                }
            }

            // The count is copied separately and not taken from the list, so it need not equal the
            // number of ids.
            findDocumentsOutput.NumberOfDocuments = this.NumberOfDocuments;

            return findDocumentsOutput;
        }


        /// <summary>
        /// The convert from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        /// <exception cref="ArgumentNullException">Null argument exception</exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.PerceptiveContent.FindDocumentsOutput coreModelObject)
        {
            // Throws on null before DocumentIds is replaced.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Always replaces any existing list, so earlier ids are dropped rather than merged.
            this.DocumentIds = new StringCollection();
            // Unlike the other direction there is no null check here; the source's DocumentIds
            // must be set or the loop cannot run.
            foreach (var docId in coreModelObject.DocumentIds)
            {
                this.DocumentIds.Add(docId);
            }

            // Copied as is; it may differ from DocumentIds.Count.
            this.NumberOfDocuments = coreModelObject.NumberOfDocuments;
        }
    }
}

/*
 * Describes a request to update an existing document, identified by PerceptiveContentDocumentId.
 * It carries new source content, location, name, type, property collections and a ChangeLocation
 * flag. The constructor gives each instance an empty SourceDocument and empty property
 * collections, so code that builds one directly can add items without null checks.
 * ConvertToCoreModel builds a new core object and assigns it newly built property collections
 * copied item by item, unlike the add request. ConvertFromCoreModel rebuilds nested SDK objects
 * only where the core object has them.
 */
using System;
using System.Runtime.Serialization;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Integration.PerceptiveContent
{
    [DataContract(Name = "UpdateDocumentInput", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class UpdateDocumentInput : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.PerceptiveContent.UpdateDocumentInput>
    {
        /// <summary>
        /// DataContractSerializer creates instances without running constructors. After
        /// deserialization these members are null when the message omits them, which is why both
        /// conversion methods still test for null.
        /// </summary>
        public UpdateDocumentInput()
        {
            this.SourceDocument = new SourceDocument();
            this.DocumentProperties = new IntegrationDataCollection();
            this.CustomProperties = new IntegrationDataCollection();
        }

        [DataMember(Name = "PerceptiveContentDocumentId", Order = 1, IsRequired = false)]
        public string PerceptiveContentDocumentId { get; set; }

        [DataMember(Name = "DocumentSourceLocation", Order = 2, IsRequired = false)]
        public short DocumentSourceLocation { get; set; }

        [DataMember(Name = "SourceDocument", Order = 3, IsRequired = false)]
        public SourceDocument SourceDocument { get; set; }

        [DataMember(Name = "DrawerName", Order = 4, IsRequired = false)]
        public string DrawerName { get; set; }

        [DataMember(Name = "FolderId", Order = 5, IsRequired = false)]
        public string FolderId { get; set; }

        [DataMember(Name = "DocumentName", Order = 6, IsRequired = false)]
        public string DocumentName { get; set; }

        [DataMember(Name = "DocumentType", Order = 7, IsRequired = false)]
        public string DocumentType { get; set; }

        [DataMember(Name = "CustomProperties", Order = 8, IsRequired = false)]
        public IntegrationDataCollection CustomProperties { get; set; }

        [DataMember(Name = "DocumentProperties", Order = 9, IsRequired = false)]
        public IntegrationDataCollection DocumentProperties { get; set; }

        [DataMember(Name = "ChangeLocation", Order = 10, IsRequired = false)]
        public bool ChangeLocation { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        #region IConvertible

        public DalsaTix.Core.Model.Integration.PerceptiveContent.UpdateDocumentInput ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Integration.PerceptiveContent.UpdateDocumentInput();

            coreModelObject.PerceptiveContentDocumentId = this.PerceptiveContentDocumentId;
            // Assigned without a cast, while ConvertFromCoreModel casts the core value back to a
            // short.
            coreModelObject.DocumentSourceLocation = this.DocumentSourceLocation;

            if (this.SourceDocument != null)
                coreModelObject.SourceDocument = this.SourceDocument.ConvertToCoreModel();

            coreModelObject.DrawerName = this.DrawerName;
            coreModelObject.FolderId = this.FolderId;
            coreModelObject.DocumentName = this.DocumentName;
            coreModelObject.DocumentType = this.DocumentType;

            // Converts the SDK collection, then copies each resulting item into a new core
            // IntegrationDataCollection that replaces whatever the core constructor set. With the
            // default empty SDK collection, this yields an empty but non-null core collection.
            if (this.CustomProperties != null)
            {
                var cloned = CustomProperties.ConvertToCoreModel();
                coreModelObject.CustomProperties = new DalsaTix.Core.Model.Integration.IntegrationDataCollection();
                foreach (var item in cloned)
                    coreModelObject.CustomProperties.Add(item);
            }

            if (this.DocumentProperties != null)
            {
                var cloned = DocumentProperties.ConvertToCoreModel();
                coreModelObject.DocumentProperties = new DalsaTix.Core.Model.Integration.IntegrationDataCollection();
                foreach (var item in cloned)
                    coreModelObject.DocumentProperties.Add(item);
            }

            coreModelObject.ChangeLocation = this.ChangeLocation;

            return coreModelObject;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.PerceptiveContent.UpdateDocumentInput coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.PerceptiveContentDocumentId = coreModelObject.PerceptiveContentDocumentId;
            this.DocumentSourceLocation = (short)coreModelObject.DocumentSourceLocation;

            // When the core object has no SourceDocument, this instance keeps its empty one from
            // the constructor, or an earlier value, instead of becoming null.
            if (coreModelObject.SourceDocument != null)
            {
                this.SourceDocument = new SourceDocument();
                this.SourceDocument.ConvertFromCoreModel(coreModelObject.SourceDocument);
            }

            this.DrawerName = coreModelObject.DrawerName;
            this.FolderId = coreModelObject.FolderId;
            this.DocumentName = coreModelObject.DocumentName;
            this.DocumentType = coreModelObject.DocumentType;

            // The property collections follow the same rule. A null core collection leaves the
            // current one in place; otherwise a fresh collection replaces it, so items from an
            // earlier conversion are not merged in.
            if (coreModelObject.CustomProperties != null)
            {
                this.CustomProperties = new IntegrationDataCollection();
                this.CustomProperties.ConvertFromCoreModel(coreModelObject.CustomProperties);
            }

            if (coreModelObject.DocumentProperties != null)
            {
                this.DocumentProperties = new IntegrationDataCollection();
                this.DocumentProperties.ConvertFromCoreModel(coreModelObject.DocumentProperties);
            }

            this.ChangeLocation = coreModelObject.ChangeLocation;
        }
        #endregion

    }
}

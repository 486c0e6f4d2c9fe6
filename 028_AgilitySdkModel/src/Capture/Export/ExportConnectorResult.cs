/*
 * Reports the outcome of an export connector run: a flag plus collections of the documents that
 * were and were not processed. Converting to the core model copies the flag, then converts each
 * non-null collection and copies its items into a fresh core collection. Converting back creates
 * new SDK collections and fills them through the collections' own core model conversion. A null
 * collection on the source side is skipped, so the target keeps whatever it held.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture.Export
{
    [DataContract(Name = "ExportConnectorResult", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ExportConnectorResult : ICoreModelConvertible<DalsaTix.Core.Model.Capture.Export.ExportConnectorResult>
    {
        #region Public Members

        /// <summary>
        /// Members are written in Order 1, 2, 3. None is required, so an absent collection element
        /// leaves that property null.
        /// </summary>
        [DataMember(Name = "IsDocumentProcessed", Order = 1, IsRequired = false)]
        public bool IsDocumentProcessed
        {
            get;
            set;
        }

        [DataMember(Name = "DocumentsNotProcessedCollection", Order = 2, IsRequired = false)]
        public DocumentsNotProcessedCollection DocumentsNotProcessedCollection
        {
            get;
            set;
        }

        [DataMember(Name = "DocumentProcessedCollection", Order = 3, IsRequired = false)]
        public DocumentProcessedCollection DocumentProcessedCollection
        {
            get;
            set;
        }

        #endregion

        #region Private Methods
        public DalsaTix.Core.Model.Capture.Export.ExportConnectorResult ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Capture.Export.ExportConnectorResult exportConnectorResult = new DalsaTix.Core.Model.Capture.Export.ExportConnectorResult();

            // The flag is copied whether or not either collection is present.
            exportConnectorResult.IsDocumentProcessed = this.IsDocumentProcessed;

            // A null collection is skipped, and the core property is left as the new core object
            // set it.
            if (this.DocumentsNotProcessedCollection != null)
            {
                // The converted items are enumerated and added one at a time, so the core object
                // gets its own collection instance holding the same item objects.
                var docNotProcessedCollection = this.DocumentsNotProcessedCollection.ConvertToCoreModel();
                exportConnectorResult.DocumentsNotProcessedCollection = new DalsaTix.Core.Model.Capture.Export.DocumentsNotProcessedCollection();
                foreach (DalsaTix.Core.Model.Capture.Export.DocumentsNotProcessed documentNotProcessed in docNotProcessedCollection)
                {
                    exportConnectorResult.DocumentsNotProcessedCollection.Add(documentNotProcessed);
                }
            }

            if (this.DocumentProcessedCollection != null)
            {
                var docProcessedCollection = this.DocumentProcessedCollection.ConvertToCoreModel();
                exportConnectorResult.DocumentProcessedCollection = new DalsaTix.Core.Model.Capture.Export.DocumentProcessedCollection();
                foreach (DalsaTix.Core.Model.Capture.Export.DocumentProcessed documentProcessed in docProcessedCollection)
                {
                    exportConnectorResult.DocumentProcessedCollection.Add(documentProcessed);
                }
            }

            return exportConnectorResult;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Export.ExportConnectorResult coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.IsDocumentProcessed = coreModelObject.IsDocumentProcessed;

            // A null core collection leaves this property unchanged. The cast reaches the
            // collection's core model conversion, which fills the newly created empty collection.
            if (coreModelObject.DocumentsNotProcessedCollection != null)
            {
                this.DocumentsNotProcessedCollection = new DocumentsNotProcessedCollection();
                ((ICoreModelConvertible<DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.Capture.Export.DocumentsNotProcessed>>)
                this.DocumentsNotProcessedCollection).ConvertFromCoreModel(coreModelObject.DocumentsNotProcessedCollection);
            }

            if (coreModelObject.DocumentProcessedCollection != null)
            {
                this.DocumentProcessedCollection = new DocumentProcessedCollection();
                ((ICoreModelConvertible<DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.Capture.Export.DocumentProcessed>>)
                this.DocumentProcessedCollection).ConvertFromCoreModel(coreModelObject.DocumentProcessedCollection);
            }
        }
        #endregion
    }
}

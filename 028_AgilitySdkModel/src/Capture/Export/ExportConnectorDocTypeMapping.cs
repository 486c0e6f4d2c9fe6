/*
 * Links one document type to its export connector mappings and converts the pair to and from the
 * core model type, handing each part to its own converter. The constructor starts both parts
 * non-null, but the data contract serializer does not run constructors, so deserialized instances
 * can hold null parts. Both conversion methods therefore check each part for null and skip it when
 * it is null.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture.Export
{
    [DataContract(Name = "ExportConnectorDocTypeMapping", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ExportConnectorDocTypeMapping : ICoreModelConvertible<DalsaTix.Core.Model.Capture.Export.ExportConnectorDocTypeMapping>
    {

        /// <summary>
        /// Code that builds the object directly gets an empty identity and an empty mapping
        /// collection to fill in.
        /// </summary>
        public ExportConnectorDocTypeMapping()
        {
            this.DocumentTypeIdentity = new DocumentTypeIdentity();
            this.ConnectorMappings = new ExportConnectorMappingCollection();
        }

        [DataMember(Name = "DocumentTypeIdentity", Order = 1, IsRequired = false)]
        public DocumentTypeIdentity DocumentTypeIdentity
        {
            get;set;
        }

        [DataMember(Name = "ConnectorMappings", Order = 2, IsRequired = false)]
        public ExportConnectorMappingCollection ConnectorMappings
        {
            get;set;
        }

        #region Private Methods
        public DalsaTix.Core.Model.Capture.Export.ExportConnectorDocTypeMapping ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Capture.Export.ExportConnectorDocTypeMapping exportDocTypeMapping = new DalsaTix.Core.Model.Capture.Export.ExportConnectorDocTypeMapping();


            if (this.DocumentTypeIdentity != null)
            {

                exportDocTypeMapping.DocumentTypeIdentity = this.DocumentTypeIdentity.ConvertToCoreModel();
            }

            // The converted mappings are copied item by item into a fresh concrete core
            // collection, so the core object holds its own collection instance.
            if (this.ConnectorMappings != null)
            {
                var exportConnMappings = this.ConnectorMappings.ConvertToCoreModel();
                exportDocTypeMapping.ConnectorMappings = new DalsaTix.Core.Model.Capture.Export.ExportConnectorMappingCollection();
                foreach (DalsaTix.Core.Model.Capture.Export.ExportConnectorMapping coreExportConnMapping in exportConnMappings)
                {
                    exportDocTypeMapping.ConnectorMappings.Add(coreExportConnMapping);
                }
            }

            return exportDocTypeMapping;

        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Export.ExportConnectorDocTypeMapping coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject.DocumentTypeIdentity != null)
            {
                this.DocumentTypeIdentity = new DocumentTypeIdentity();
                this.DocumentTypeIdentity.ConvertFromCoreModel(coreModelObject.DocumentTypeIdentity);
            }

            // When the core side has no mappings, the current collection, possibly the empty one
            // from the constructor, is kept. Otherwise it is replaced and filled through the
            // collection's core model conversion interface, which the cast reaches.
            if (coreModelObject.ConnectorMappings != null)
            {
                this.ConnectorMappings = new ExportConnectorMappingCollection();
                ((ICoreModelConvertible<DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.Capture.Export.ExportConnectorMapping>>)
                this.ConnectorMappings).ConvertFromCoreModel(coreModelObject.ConnectorMappings);
            }

        }
        #endregion
    }
}

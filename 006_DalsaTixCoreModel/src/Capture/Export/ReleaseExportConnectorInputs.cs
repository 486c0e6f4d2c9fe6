/*
 * Bundles what one release of a document to an export connector needs: settings, process,
 * document, connector, job, field collections and export options. Only members marked DataMember
 * take part in data contract serialization. Options without it, such as ExportPageImage, SessionId
 * and MappingOrder, keep their values only within the process.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Processes;
using Galtarix.CEBPM.ThinClient.DocumentServices;

namespace DalsaTix.Core.Model.Capture.Export
{
    [DataContract]
    public class ReleaseExportConnectorInputs
    {
        public ReleaseExportConnectorInputs()
        { }
        [DataMember]
        public ConnectorJob ConnectorJob { get; set; }
        [DataMember]
        public Document Document { get; set; }
        [DataMember]
        public ExportConnector ConnectorInfo { get; set; }
        [DataMember]
        public CommonInfo CommonInfo { get; set; }
        [DataMember]
        public RuntimeFieldDataCollection TableFields { get; set; }
        [DataMember]
        public string Settings { get; set; }
        /// <summary>
        /// Rendition options without DataMember; the parameterless constructor leaves them at false
        /// and zero.
        /// </summary>
        public bool TakePageImageFromRendition { get; set; }
        public short PageRenditionNumber { get; set; }
        public int UniqueDocumentId { get; set; }
        [DataMember]
        public ProcessIdentity ProcessID { get; set; }
        public bool ExportSourceDocument { get; set; }
        public bool ExportPageImage { get; set; }
        public string SessionId { get; set; }
        public bool MarkCompleted { get; set; }
        public int MappingOrder { get; set; }
        [DataMember]
        public RuntimeFieldDataCollection BatchFields { get; set; }
        public short IncludeAnnotations { get; set; }
        /// <summary>
        /// Sets ExportPageImage to true and ExportSourceDocument to false, whereas the
        /// parameterless constructor leaves both false. ConnectorJob and the other options are not
        /// set here.
        /// </summary>
        public ReleaseExportConnectorInputs(string settings, ProcessIdentity processIdentity, Document doc, ExportConnector connectorInfo, 
            CommonInfo commonInfo, RuntimeFieldDataCollection tableFields, int uniqueDocumentId, int mappingOrder, 
            RuntimeFieldDataCollection batchFields)
        {
            Settings = settings;
            Document = doc;
            ConnectorInfo = connectorInfo;
            CommonInfo = commonInfo;
            TableFields = tableFields;
            ProcessID = processIdentity;
            UniqueDocumentId = uniqueDocumentId;
            ExportSourceDocument = false;
            ExportPageImage = true;
            MappingOrder = mappingOrder;
            BatchFields = batchFields;
        }
    }
}

using System.ServiceModel;

namespace Galtarix.CEBPM.DocumentConversionService.Interfaces
{
    /// <summary>
    /// The document conversion service that the host process offers on a named pipe.
    /// </summary>
    [ServiceContract]
    public interface IDocConvService
    {
        /// <summary>Converts a document to PDF or HTML.</summary>
        [OperationContract]
        [FaultContract(typeof(DocumentConversionServiceFault))]
        SingleFileResult Convert(ConvertDocumentTask task);

        /// <summary>Unpacks an archive, a PDF portfolio or an e-mail.</summary>
        [OperationContract]
        [FaultContract(typeof(DocumentConversionServiceFault))]
        MultiFileResult Extract(ExtractArchiveTask task);

        /// <summary>Joins PDF documents into one.</summary>
        [OperationContract]
        [FaultContract(typeof(DocumentConversionServiceFault))]
        SingleFileResult ConcatPdfs(ConcatPdfsTask task);

        /// <summary>Stops the converter and lets the host process exit.</summary>
        [OperationContract]
        void ExitHostProcess();
    }
}
